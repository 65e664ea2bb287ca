/*
 * Adds a float extension method that tests whether two values are within a tolerance, bounds
 * included.
 */
using UnityEngine;

namespace HelperExtensions
{
	public static class ExtMethods
	{
		public static bool IsWithinTolerance(this float value, float other, float tolerance)
		{
			// Inclusive, so 1.0 and 1.1 with a tolerance of 0.1 pass (floating-point rounding
			// aside).
			return Mathf.Abs(value - other) <= tolerance;
		}
	}
}
