/*
 * Holds a shared constant for a full turn in radians, used for random directions.
 */
using UnityEngine;

public static class Maths
{
	public static readonly float TwoPI = Mathf.PI * 2.0f;
}
