/*
 * Stand-in for Unity's UI: the values of Text, Image and Slider, and Button as a type.
 */
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = new Color(0, 0, 0, 1);
	}

	public class Image : Behaviour
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = new Color(1, 1, 1, 1);
	}

	public class Slider : Behaviour
	{
		public float value { get; set; }
	}

	public class Button : Behaviour { }
}
