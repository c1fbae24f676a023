/*
 * Stand-in for the Old TV filter's tube effect: a script with nothing in it.
 */
public class OLDTVTube : FilterBehavior
{
}
