/*
 * Stand-in for the Old TV filter's screen effect: the four values that addforce sets. Nothing is
 * rendered.
 */
public class OLDTVScreen : FilterBehavior
{
	public float screenSaturation;
	public float noiseMagnetude;
	public float staticVertical;
	public float staticMagnetude;
}
