// Stand-in for Unity's Random: static class with real math, members the project calls.
using System;

namespace UnityEngine;

public static class Random
{
    private static uint s0, s1, s2, s3;
    private static int currentSeed;

    static Random() { InitState(Environment.TickCount ^ Guid.NewGuid().GetHashCode()); }

    public static void InitState(int seed)
    {
        currentSeed = seed;
        s0 = (uint)seed;
        s1 = s0 * 1812433253U + 1U;
        s2 = s1 * 1812433253U + 1U;
        s3 = s2 * 1812433253U + 1U;
    }

    public static int seed { get => currentSeed; set => InitState(value); }

    private static uint NextUInt()
    {
        uint t = s0 ^ (s0 << 11);
        s0 = s1; s1 = s2; s2 = s3;
        s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
        return s3;
    }

    public static float value => (NextUInt() & 0x7FFFFFU) * (1.0F / 8388607.0F);

    public static float Range(float minInclusive, float maxInclusive)
    {
        float t = value;
        return minInclusive * (1F - t) + maxInclusive * t;
    }

    public static int Range(int minInclusive, int maxExclusive)
    {
        if (minInclusive < maxExclusive) return (int)((uint)minInclusive + NextUInt() % (uint)((long)maxExclusive - minInclusive));
        if (minInclusive > maxExclusive) return (int)((uint)minInclusive - NextUInt() % (uint)((long)minInclusive - maxExclusive));
        return minInclusive;
    }
}
