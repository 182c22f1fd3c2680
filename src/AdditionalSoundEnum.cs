/*
 * Enum naming seven sound cues, with values zero through six in declaration order.
 */
using UnityEngine;

public enum AdditionalSoundEnum
{
    ButtonClick,
    BoatExplosion,
    AnchorPicked,
    BarrelExplosion,
    BarrelTap,
    ShieldPicked,
    Police
}
