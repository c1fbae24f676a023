/*
 * Stand-in for Amplify Motion's camera effect: a script with nothing in it.
 */
using UnityEngine;

public class AmplifyMotionEffect : MonoBehaviour
{
}
