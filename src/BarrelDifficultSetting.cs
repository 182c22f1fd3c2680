/*
 * Serializable struct pairing a starting float, a list of allowed Difficulty values and integer
 * minimum and maximum amounts.
 */
using System.Collections.Generic;
using System;

[Serializable]
public struct BarrelDifficultSetting
{
    public float StartPoints;
    public List<Difficulty> AvailableDifficulties;
    public int MinAmount;
    public int MaxAmount;
}
