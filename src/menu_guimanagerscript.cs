/*
 * Runs the main menu. Start writes the demo-mode flight preferences and locks level buttons in
 * demo mode, decides whether the full-version button stays, then reads the stored settings and
 * refreshes every option button from them. Clicks arrive in ClickButton as a string ID. Each
 * branch either loads a scene or changes one PlayerPrefs key and then calls the matching update_
 * method, so the button's label or visibility always comes from the stored value. The fields only
 * cache PlayerPrefs values, and other scenes read the same keys. UI objects are looked up by name
 * with GameObject.Find, which only finds active objects, so they must exist and be active when a
 * method runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class menu_guimanagerscript : MonoBehaviour
{

    /// <summary>
    /// The help button swaps these two sprites into the object named "Image".
    /// </summary>
    public Sprite logoimage;
    public Sprite helpscreenimage;

    /// <summary>
    /// In demo mode these replace the sprites of the four locked level buttons, and clicks on those
    /// buttons are ignored.
    /// </summary>
    public Sprite button_forest_fullversiononly;
    public Sprite button_rocks_fullversiononly;
    public Sprite button_carpark_fullversiononly;
    public Sprite button_factory_fullversiononly;

    /// <summary>
    /// Shown on a level button once it is clicked, just before its scene loads.
    /// </summary>
    public Sprite loadingbild = new Sprite();
    /// <summary>
    /// Set in the inspector. When true, Start overwrites the flight tuning and locks the levels and
    /// the settings button.
    /// </summary>
    public bool demoversion;

    /// <summary>
    /// Current quality level, 0 to 5. It is both the Unity quality index and the suffix of the
    /// button_quality objects.
    /// </summary>
    private int kvalitet;
    /// <summary>
    /// Count of demo desert runs, stored under "demonumrunrecharged".
    /// </summary>
    private int demonumrun;
    /// <summary>
    /// Input mode stored under "keyboardinput": 0 is USB controller, 1 is touchscreen and 2 is
    /// keyboard.
    /// </summary>
    private int keyb_input;
    private int throttle_zero;
    private int mode_touch;
    /// <summary>
    /// Toggled by the help button to choose between the help sprite and the logo sprite.
    /// </summary>
    private bool helpscreen;
    private int i;
    /// <summary>
    /// Read by the lowrez and highrez branches, which only act when it is above 100.
    /// </summary>
    int counter;

    /// <summary>
    /// Sets the input label and uses CanvasGroup alpha to show the controller-only buttons for mode
    /// 0 and the touch-mode button for mode 1. Alpha only hides a button visually, so ClickButton
    /// checks "keyboardinput" again before acting. A stored value other than 0, 1 or 2 leaves the
    /// UI unchanged.
    /// </summary>
    void update_inputbutton()
    {

        keyb_input = PlayerPrefs.GetInt("keyboardinput", 0);
        if (keyb_input == 0)
        {
            GameObject.Find("button_inputselect").transform.FindChild("Text").GetComponent<Text>().text = "Input:\r\nUSB Controller";

            GameObject.Find("button_setup").GetComponent<CanvasGroup>().alpha = 1f;
            GameObject.Find("button_throttlezeroselect").GetComponent<CanvasGroup>().alpha = 1f;
            GameObject.Find("button_deadzone").GetComponent<CanvasGroup>().alpha = 1f;
            GameObject.Find("button_mode_touch").GetComponent<CanvasGroup>().alpha = 0f;
        }
        if (keyb_input == 1)
        {
            GameObject.Find("button_inputselect").transform.FindChild("Text").GetComponent<Text>().text = "Input:\r\nTouchscreen controls";

            GameObject.Find("button_setup").GetComponent<CanvasGroup>().alpha = 0f;
            GameObject.Find("button_throttlezeroselect").GetComponent<CanvasGroup>().alpha = 0f;
            GameObject.Find("button_deadzone").GetComponent<CanvasGroup>().alpha = 0f;
            GameObject.Find("button_mode_touch").GetComponent<CanvasGroup>().alpha = 1f;



        }
        if (keyb_input == 2)
        {
            GameObject.Find("button_inputselect").transform.FindChild("Text").GetComponent<Text>().text = "Input: Keyboard\r\n(Not recommended)";

            GameObject.Find("button_setup").GetComponent<CanvasGroup>().alpha = 0f;
            GameObject.Find("button_throttlezeroselect").GetComponent<CanvasGroup>().alpha = 0f;
            GameObject.Find("button_deadzone").GetComponent<CanvasGroup>().alpha = 0f;
            GameObject.Find("button_mode_touch").GetComponent<CanvasGroup>().alpha = 0f;
        }
    }

    void update_mode_touch_button()
    {
        // The default of 2 must match the default used when ClickButton cycles the mode.
        mode_touch = PlayerPrefs.GetInt("mode_touch", 2);
        GameObject.Find("button_mode_touch").transform.FindChild("Text").GetComponent<Text>().text = "Mode " + mode_touch.ToString();
    }
    void update_throttlezerobutton()
    {
        // The default of 1 means zero at the bottom. Any other stored value shows the center
        // label.
        throttle_zero = PlayerPrefs.GetInt("throttlezero", 1);
        if (throttle_zero == 1)
        {
            GameObject.Find("button_throttlezeroselect").transform.FindChild("Text").GetComponent<Text>().text = "Throttle\r\nzero at\r\nbottom";
        }
        else
        {
            GameObject.Find("button_throttlezeroselect").transform.FindChild("Text").GetComponent<Text>().text = "Throttle\r\nzero at\r\ncenter";
        }
    }
    void update_deadzonebutton()
    {
        // The default of 1 means the dead zone is on. Any other value shows it as off.
        int dz = PlayerPrefs.GetInt("deadzone", 1);
        if (dz == 1)
        {
            GameObject.Find("button_deadzone").transform.FindChild("Text").GetComponent<Text>().text = "Dead\r\nzone\r\nis on";
        }
        else
        {
            GameObject.Find("button_deadzone").transform.FindChild("Text").GetComponent<Text>().text = "Dead\r\nzone\r\nis off";
        }
    }

    /// <summary>
    /// Dims all six quality buttons, fully shows the selected one, applies the level and saves it.
    /// kvalitet must be 0 to 5, otherwise the Find below returns null and the method throws before
    /// the quality is applied.
    /// </summary>
    void update_qualitybuttons()
    {
        GameObject.Find("button_quality0").GetComponent<CanvasGroup>().alpha = 0.4f;
        GameObject.Find("button_quality1").GetComponent<CanvasGroup>().alpha = 0.4f;
        GameObject.Find("button_quality2").GetComponent<CanvasGroup>().alpha = 0.4f;
        GameObject.Find("button_quality3").GetComponent<CanvasGroup>().alpha = 0.4f;
        GameObject.Find("button_quality4").GetComponent<CanvasGroup>().alpha = 0.4f;
        GameObject.Find("button_quality5").GetComponent<CanvasGroup>().alpha = 0.4f;

        // For example, with kvalitet 3 only button_quality3 ends at alpha 1.
        GameObject.Find("button_quality" + kvalitet).GetComponent<CanvasGroup>().alpha = 1f;
        // The true argument also applies the costly changes, such as anti-aliasing, right away.
        QualitySettings.SetQualityLevel(kvalitet, true);
        PlayerPrefs.SetInt("quality", kvalitet);
    }
    // Use this for initialization
    void Start()
    {

        Cursor.visible = true;

        // Once deactivated, these objects can no longer be found by GameObject.Find.
        GameObject.Find("highrez_text").SetActive(false);
        GameObject.Find("lowrez_text").SetActive(false);
        
       
        GameObject.Find("button_highrez").SetActive(false);
        GameObject.Find("button_lowrez").SetActive(false);
        


        // Demo mode rewrites the flight tuning on every menu start, so the demo always flies with
        // these fixed values. The "demoversion" key lets other scenes see the mode.
        if (demoversion)
        {    
            PlayerPrefs.SetInt("throttlerate", 6000);
            PlayerPrefs.SetInt("yawrate", 200);
            PlayerPrefs.SetInt("cyclicrate", 400);
            PlayerPrefs.SetInt("selflevelling", 20);
            PlayerPrefs.SetInt("cameraangle", 33600);
            PlayerPrefs.SetInt("cameraFOV", 6000);
            PlayerPrefs.SetInt("mass", 80);
            PlayerPrefs.SetInt("drag", 70);
            PlayerPrefs.SetInt("angulardrag", 600);
            PlayerPrefs.SetInt("gravity", 3000);
            PlayerPrefs.SetInt("videostatic", 0);

            PlayerPrefs.SetInt("motionblur", 0);
            
            PlayerPrefs.SetInt("autozoom", 1);
            PlayerPrefs.SetInt("expo", 1);
            PlayerPrefs.SetInt("groundsound", 0);
            PlayerPrefs.SetInt("demoversion", 1);


        }

       
            else
        {
           
            PlayerPrefs.SetInt("demoversion", 0);

        }

        // Locked levels get their "full version only" sprites. The settings button is faded and
        // relabeled, and ClickButton ignores it while demoversion is true.
        if (demoversion)
        {
          
            GameObject.Find("button_forest").GetComponent<Image>().sprite = button_forest_fullversiononly; 
            GameObject.Find("button_rocks").GetComponent<Image>().sprite = button_rocks_fullversiononly;
            GameObject.Find("button_garage").GetComponent<Image>().sprite = button_carpark_fullversiononly;
            GameObject.Find("button_factory").GetComponent<Image>().sprite = button_factory_fullversiononly;
           
            GameObject.Find("button_settings").transform.FindChild("Text").GetComponent<Text>().text = "Custom settings\r\nFull version only";
            GameObject.Find("button_settings").GetComponent<CanvasGroup>().alpha = 0.3f;
        }







        demonumrun = PlayerPrefs.GetInt("demonumrunrecharged", 0);
        bool show_demonumrun = false;
        // Random.value lies in 0 to 1, so after the 15th run the button appears on about 40% of
        // menu starts.
        if (demoversion == true)
        {
            if ((demonumrun >= 15) && (Random.value >= 0.6)) //after at least 15 demo runs, sometimes show the get the full version info
            {
                
                show_demonumrun = true;
            }
        }
       

        // Deactivated rather than faded, so it cannot be clicked or found again in this scene.
        if (show_demonumrun == false)
        {
            // demonumrun is not big enough, hide the get the full version buttons etc
           
            GameObject.Find("button_getthefullversion").SetActive(false);







        }



        // Cleared every time the menu starts.
        PlayerPrefs.SetInt("race", 0);
        // The volume is stored as a whole number from 0 to 100 and scaled to 0 to 1, so 75 becomes
        // 0.75.
        AudioListener.volume = (PlayerPrefs.GetInt("soundvolume", 100) / 100.0f);
        // With no stored quality, level 5 is selected.
        kvalitet = PlayerPrefs.GetInt("quality", 5);
        update_qualitybuttons();
        update_inputbutton();
        update_throttlezerobutton();
        update_deadzonebutton();
        update_mode_touch_button();
        GameObject.Find("Slidervolume").GetComponent<Slider>().value = PlayerPrefs.GetInt("soundvolume", 100);
    }

    /// <summary>
    /// Saves the slider value as a whole number. It does not change AudioListener.volume here;
    /// Start applies the stored value.
    /// </summary>
    public void setvolume()
    {
        PlayerPrefs.SetInt("soundvolume", (int)GameObject.Find("Slidervolume").GetComponent<Slider>().value);
    }
    // Update is called once per frame
    void Update()
    {


    }

    /// <summary>
    /// Each ID matches at most one of these separate if blocks. In demo mode the forest, rocks,
    /// garage, factory and settings IDs do nothing.
    /// </summary>
    public void ClickButton(string buttonID)
    {

        if (buttonID == "desert")
        {

             GameObject.Find("button_desert").GetComponent<Image>().sprite = loadingbild;

            if (demoversion)
            {
                // Counts demo runs for the full-version check in Start. A negative stored count is
                // reset first, so -3 becomes 0 and is then saved as 1.
                demonumrun = PlayerPrefs.GetInt("demonumrunrecharged", 0);

                if (demonumrun <= -1)
                {
                    demonumrun = 0;
                }
                demonumrun++;
                PlayerPrefs.SetInt("demonumrunrecharged", demonumrun);
                Debug.Log(demonumrun);

            }

            SceneManager.LoadScene(6);

        }
        if ((buttonID == "forest") && (demoversion == false))
        {

            GameObject.Find("button_forest").GetComponent<Image>().sprite = loadingbild;
            SceneManager.LoadScene(7); //START game level forest

        }

        if ((buttonID == "rocks") && (demoversion == false))
        {
             GameObject.Find("button_rocks").GetComponent<Image>().sprite = loadingbild;
            SceneManager.LoadScene(9); //START game level rocks

        }
        if ((buttonID == "garage") && (demoversion == false))
        {

             GameObject.Find("button_garage").GetComponent<Image>().sprite = loadingbild;
            SceneManager.LoadScene(8); //START game level garage

        }
        if ((buttonID == "factory") && (demoversion == false))
        {
            GameObject.Find("button_factory").GetComponent<Image>().sprite = loadingbild;
            SceneManager.LoadScene(10); //START game level factory

        }

        if (buttonID == "getthefullversion")
        {

            // Opens the full-version page in the system browser.
            Application.OpenURL("http://fpv-freerider.example/fpv-freerider-recharged");
        }

        if (buttonID == "inputselect")
        {
            // Cycles 0, 1, 2 and back to 0, then refreshes which option buttons are shown.
            keyb_input = PlayerPrefs.GetInt("keyboardinput", 0);
            keyb_input++;
            if (keyb_input > 2)
            {
                keyb_input = 0;
            }
            PlayerPrefs.SetInt("keyboardinput", keyb_input);
            update_inputbutton();
        }




        // These guards match update_inputbutton, because hidden buttons can still receive clicks.
        if ((buttonID == "setup") && (PlayerPrefs.GetInt("keyboardinput", 0) == 0))  //only work in case of usb radio controller input selected
        {

            SceneManager.LoadScene(1); //START radiocontroller setup
        }

        if ((buttonID == "throttlezeroselect") && (PlayerPrefs.GetInt("keyboardinput", 0) == 0))  //only work in case of usb radio controller input selected
        {
            // A stored 1 becomes 0. Any other value becomes 1.
            throttle_zero = PlayerPrefs.GetInt("throttlezero", 1);
            if (throttle_zero == 1)
            { throttle_zero = 0; }
            else
            { throttle_zero = 1; }
            PlayerPrefs.SetInt("throttlezero", throttle_zero);
            update_throttlezerobutton();
        }


        if ((buttonID == "deadzone") && (PlayerPrefs.GetInt("keyboardinput", 0) == 0))  //only work in case of usb radio controller input selected
        {
            // Flips the dead zone setting the same way: a stored 1 becomes 0, and anything else
            // becomes 1.
            int dz = PlayerPrefs.GetInt("deadzone", 1);
            if (dz == 1)
            { dz = 0; }
            else
            { dz = 1; }
            PlayerPrefs.SetInt("deadzone", dz);
            update_deadzonebutton();
        }


        if ((buttonID == "mode_touch") && (PlayerPrefs.GetInt("keyboardinput", 0) == 1))  //only work in case of touch screen input selected
        {
            // This local shadows the field. Using (m % 4) + 1 cycles 1, 2, 3, 4, 1, so a stored 4
            // gives 1 and the default 2 gives 3.
            int mode_touch = PlayerPrefs.GetInt("mode_touch", 2);

            mode_touch = (mode_touch % 4) + 1;
            PlayerPrefs.SetInt("mode_touch", mode_touch);
            update_mode_touch_button();
        }


        if ((buttonID == "settings") && (demoversion == false))
        {
            SceneManager.LoadScene(2);
        }






        // The click IDs use an underscore ("quality_3"), while update_qualitybuttons finds objects
        // named without one ("button_quality3").
        if ((buttonID == "quality_0") || (buttonID == "quality_1") || (buttonID == "quality_2") || (buttonID == "quality_3") || (buttonID == "quality_4") || (buttonID == "quality_5"))
        {
            if (buttonID == "quality_0") kvalitet = 0;
            if (buttonID == "quality_1") kvalitet = 1;
            if (buttonID == "quality_2") kvalitet = 2;
            if (buttonID == "quality_3") kvalitet = 3;
            if (buttonID == "quality_4") kvalitet = 4;
            if (buttonID == "quality_5") kvalitet = 5;


            update_qualitybuttons();



        }

        if (buttonID == "help")
        {

            // Each click alternates between the help sprite and the logo sprite.
            helpscreen = !helpscreen;
            if (helpscreen)
            {
                GameObject.Find("Image").GetComponent<Image>().sprite = helpscreenimage;
            }
            else
            { GameObject.Find("Image").GetComponent<Image>().sprite = logoimage; }

        }


        if (buttonID == "lowrez")
        {
          


            if (counter > 100)
            {
                // Halves the stored resolution, full screen. With the defaults, 1280x800 becomes
                // 640x400.
                Screen.SetResolution((PlayerPrefs.GetInt("resolutionx", 1280)/2), (PlayerPrefs.GetInt("resolutiony", 800)/2), true);
               
            }
        }

        if (buttonID == "highrez")
        {
         


            if (counter > 100)
            {
                // Uses the stored resolution at full size, falling back to 1280x800.
                Screen.SetResolution((PlayerPrefs.GetInt("resolutionx", 1280)), (PlayerPrefs.GetInt("resolutiony", 800)), true);
               
            }
        }

        if (buttonID == "quit")
        {
            // A stored stabilizer value of 2 is saved as 1 before quitting. Other values stay as
            // they are.
            int stabilizer = PlayerPrefs.GetInt("stabilizer", 0);
            if (stabilizer == 2)
            {
                PlayerPrefs.SetInt("stabilizer", 1);

            }

            Application.Quit();
        }

    }
}
