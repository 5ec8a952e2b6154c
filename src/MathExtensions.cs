/*
 * Int and bool extension helpers for clamping, inclusive range checks and turning a flag into a
 * float.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Engine.Core;
using Engine.Messaging;
using Object = UnityEngine.Object;

public static class MathExtensions
{
    public static int Clamp(this int number, int min, int max)
    {
        // Example: 15.Clamp(0,10) gives Min 10, then Max 10; -3 gives Max(-3,0) = 0; with min
        // above max the result is min.
        return Math.Max(Math.Min(number, max), min);
    }

    public static bool IsInRange(this int number, int min, int max)
    {
        return number >= min && number <= max;
    }

    public static float AsFloat01(this bool expr)
    {
        return expr.AsFloat( 0, 1 );
    }

    public static float AsFloat(this bool expr, float falseValue, float trueValue)
    {
        return expr ? trueValue : falseValue;
    }
}
