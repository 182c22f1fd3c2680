/*
 * Serializable struct holding three integers, one each for one, two or three anchors.
 */
using System;

[Serializable]
public struct AnchorSetting
{
    public int OneAnchorChange;
    public int TwoAnchorsChange;
    public int ThreeAnchorsChange;
}
