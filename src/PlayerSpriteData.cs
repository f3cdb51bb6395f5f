/*
 * Asset listing the selectable player looks. Each PlayerSprite entry points by skinID into
 * playerSprites, and by colorIndex into colorDatas, a COLOR_KIND-keyed table of colors and back
 * light sprites.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "PlayerSprite", menuName = "JumpingBound/PlayerSprite", order = 1)]
public class PlayerSpriteData : ScriptableObject
{
    public List<PlayerSprite> playerSpriteDatas;
    public List<Sprite> playerSprites;
    public ColorDatas colorDatas;
}

[Serializable]
public class ColorDatas : SerializableDictionary<COLOR_KIND, ColorData> { }
