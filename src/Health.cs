/*
 * Scales an enemy's health with level. Up to level 200 it grows linearly plus a 1.05 compound
 * factor; above 200 the compound part keeps level 200's value and grows by a further 1.002 per
 * level.
 */
using System;
using UnityEngine;

public class Health
{
    const float multiplier1 = 1.05f;
    const float multiplier2 = 1.002f;

    public Health(int basehp, int level)
    {
        if (level > 1)
        {
            // Example: base 10 at level 3 gives 10 * (2 + 1.1025) = 31.025.
            initialHp = basehp * ((level - 1) + Math.Pow(multiplier1, level - 1));
        }
        else
        {
            initialHp = basehp;
        }

        if (level > 200)
        {
            initialHp = basehp * (199f + Math.Pow(multiplier1, 199) * Math.Pow(multiplier2, ((level - 1) - 200) + 1));
        }

        currentHp = initialHp;
    }

    public double initialHp { get; private set; }
    public double currentHp { get; private set; }

    public void SetHealth(double amount)
    {
        currentHp = amount;
    }

    public bool IsZero()
    {
        return currentHp <= 0;
    }
}
