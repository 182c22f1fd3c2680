/*
 * Serializable record of one daily reward entry and whether it has been claimed.
 */
using System;

[Serializable]
public class DailyBonus
{
    public int number;
    public BonusType bonusType;
    public int anchorAmount;
    public int shipId;
    public bool isClaimed;
}
