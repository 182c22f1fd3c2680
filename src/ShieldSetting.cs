/*
 * Serializable struct pairing a trail Difficulty with an integer chance value.
 */
using System;

[Serializable]
public struct ShieldSetting
{
    public Difficulty TrailDifficulty;
    public int Chance;
}
