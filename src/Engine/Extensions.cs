using UnityEngine;
using System;
using Random = UnityEngine.Random;

namespace Engine
{
	public static class Extensions
	{
		/// <summary>
		/// Uses ordinal comparison, so the result does not depend on culture. Two null strings
		/// compare equal.
		/// </summary>
		public static bool Compare(this string text, string otherText, bool caseSensitive = true)
		{
			if (caseSensitive)
				return string.Compare(text, otherText, StringComparison.Ordinal) == 0;

			return string.Compare(text, otherText, StringComparison.OrdinalIgnoreCase) == 0;
		}

		/// <summary>
		/// Determines if the values are within a small enough range to be considered equivelent.
		/// Useful to workarounds for various precision issues.
		/// </summary>
		/// <returns>True if in range, otherwise false.</returns>
		public static bool AlmostEquals(this Vector3 target, Vector3 second, float sqrMagnitudePrecision)
		{
			// Compares squared distance, so pass the tolerance squared. A distance of 0.1 needs a
			// value of 0.01, and the test is strict less-than.
			return (target - second).sqrMagnitude < sqrMagnitudePrecision;
		}

		/// <summary>
		/// Determines if the values are within a small enough range to be considered equivelent.
		/// Useful to workarounds for various precision issues.
		/// </summary>
		/// <returns>True if in range, otherwise false.</returns>
		public static bool AlmostEquals(this Vector2 target, Vector2 second, float sqrMagnitudePrecision)
		{
			return (target - second).sqrMagnitude < sqrMagnitudePrecision;
		}

		/// <summary>
		/// Determines if the values are within a small enough range to be considered equivelent.
		/// Useful to workarounds for various precision issues.
		/// </summary>
		/// <returns>True if in range, otherwise false.</returns>
		public static bool AlmostEquals(this Quaternion target, Quaternion second, float maxAngle)
		{
			// maxAngle is in degrees, the unit Quaternion.Angle returns.
			return Quaternion.Angle(target, second) < maxAngle;
		}

		/// <summary>
		/// Determines if the values are within a small enough range to be considered equivelent.
		/// Useful to workarounds for various precision issues.
		/// </summary>
		/// <returns>True if in range, otherwise false.</returns>
		public static bool AlmostEquals(this float target, float second, float floatDiff = float.Epsilon)
		{
			// The default float.Epsilon is the smallest positive float, so only an exact
			// difference of zero passes. Pass a larger tolerance for real use.
			return Mathf.Abs(target - second) < floatDiff;
		}
	}
}
