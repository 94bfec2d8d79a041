using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using I2.Loc;
using QuataVik;

public static class ExtensionMethods
{
    /// <summary>
    /// One generator for every shuffle, so two shuffles in the same clock tick differ.
    /// </summary>
    private static System.Random rng = new System.Random();

    /// <summary>
    /// In-place Fisher–Yates shuffle; lists of zero or one item are left unchanged.
    /// </summary>
    public static void Shuffle<T>(this IList<T> list)
    {
        int n = list.Count;
        while (n > 1)
        {
            n--;
            int k = rng.Next(n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }
}
