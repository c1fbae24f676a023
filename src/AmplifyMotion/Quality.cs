/*
 * Declares four quality levels, numbered 0 to 3 in declaration order.
 */
using UnityEngine;

namespace AmplifyMotion
{
	public enum Quality
	{
		Mobile,
		Standard,
		Standard_SM3,
		SoftEdge_SM3
	}
}
