using System;
using UnityEngine;

/// <summary>
/// One skin of PlayerSpriteData. index is its place in the list and in havingBallList.
/// </summary>
[Serializable]
public class PlayerSprite
{
    public int index;
    public string name;
    public int skinID;
    public COLOR_KIND colorIndex;
    public GRADE grade;
}

[Serializable]
public class ColorData
{
    public Color mainColor;
    public Sprite backLightSprites;
    public Gradient particleColor;
}
