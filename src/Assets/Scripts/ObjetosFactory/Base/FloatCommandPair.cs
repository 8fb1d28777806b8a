/*
 * Pairs a time with a command. Copy shares the same command, and Comparer orders pairs by time,
 * ascending.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class FloatCommandPair : Pair<float, Command>
{
    public FloatCommandPair(float first, Command second) : base(first, second) { }

    public FloatCommandPair Copy()
    {
        return new FloatCommandPair(first, second);
    }

    public class Comparer : IComparer<FloatCommandPair>
    {
        public int Compare(FloatCommandPair x, FloatCommandPair y)
        {
            return x.first.CompareTo(y.first);
        }
    }
}
