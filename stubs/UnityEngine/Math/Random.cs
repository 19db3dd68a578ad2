// Stand-in for Unity's Random: one shared System.Random, which a seed restarts; members the project calls.
namespace UnityEngine;

public static class Random
{
    private static System.Random generator = new System.Random();

    /// <summary>Restarts the numbers from this seed, so the same seed gives the same numbers again.</summary>
    public static int seed { set => generator = new System.Random(value); }

    /// <summary>A number from 0 to 1.</summary>
    public static float value => (float)generator.NextDouble();

    public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

    public static int Range(int minInclusive, int maxExclusive) =>
        maxExclusive > minInclusive ? generator.Next(minInclusive, maxExclusive) : minInclusive;
}
