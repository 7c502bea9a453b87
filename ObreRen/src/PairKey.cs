/*
 * Holds a width and height pair that sorts by First, then by Second, so (800,600) comes before
 * (800,768) and (1024,768); ToString gives "800 x 600".
 */
using System;

internal sealed class PairKey : IComparable<PairKey>
{
    public PairKey(int x, int y)
    {
        First = x;
        Second = y;
    }

    public int First { get; set; }
    public int Second { get; set; }

    public override string ToString()
    {
        return First + " x " + Second;
    }

    public int CompareTo(PairKey other)
    {
        if (First < other.First)
            return -1;
        if (First > other.First)
            return 1;

        if (Second < other.Second)
            return -1;
        if (Second > other.Second)
            return 1;
        return 0;
    }
}
