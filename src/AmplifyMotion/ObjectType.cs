/*
 * Declares five named object kinds; None is first, so it equals zero.
 */
using UnityEngine;

namespace AmplifyMotion
{
	public enum ObjectType
	{
		None,
		Solid,
		Skinned,
		Cloth,
		Particle
	}
}
