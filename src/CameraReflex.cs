/*
 * Keeps a private OLDTVTube field; its Start does nothing.
 */
using UnityEngine;

public class CameraReflex : MonoBehaviour
	{
	private OLDTVTube _oldtvtube;

	void  Start ()
	{    
	}
   }
