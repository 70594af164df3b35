using UnityEngine;

public static class MathHelper
{
    /// <summary>
    /// Linear map of currentTwo from range two onto range one: minTwo gives minOne, maxTwo gives
    /// maxOne. Not clamped; equal minTwo and maxTwo divide by zero.
    /// </summary>
    public static float ConvertRangeTwoToRangeOne(float minOne, float maxOne, float minTwo, float maxTwo, float currentTwo)
    {
        return (currentTwo - minTwo) * (maxOne - minOne) / (maxTwo - minTwo) + minOne;
    }

    /// <summary>
    /// Decays from maxOne at minTwo to minOne at maxTwo, falling fastest at the start and
    /// flattening towards the end. Exponent 1 is a straight line; higher exponents fall faster early on.
    /// </summary>
    public static float ConvertRangeTwoToRangeOneExponentialDecay(float minOne, float maxOne, float minTwo, float maxTwo, float currentTwo, float exponent)
    {
        // Share of range two still to go, kept within 0..1 so Pow stays defined.
        float remaining = Mathf.Clamp(1.0f - (currentTwo - minTwo) / (maxTwo - minTwo), 0.0f, 1.0f);
        return minOne + (maxOne - minOne) * Mathf.Pow(remaining, exponent);
    }

    /// <summary>
    /// Random point within radius of (x, z), returned as (x, z). The distance from the centre is
    /// uniform, so points are denser near the centre.
    /// </summary>
    public static Vector2 GetRandomPointOnCircleConcentrated(float radius, float x, float z)
    {
        float angle = Random.value * 2.0f * Mathf.PI;
        float distance = radius * Random.value;
        return new Vector2(x + Mathf.Cos(angle) * distance, z + Mathf.Sin(angle) * distance);
    }
}
