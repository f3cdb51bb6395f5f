/*
 * Applies the look of the PlayerSprite entry at a given index to the ball's visuals: the skin
 * sprite, the trail start color, an optional back light and a random-color death particle. When a
 * boom sprite is assigned, it is made fully transparent.
 */
using UnityEngine;
using YCLib.Sdb;


public class PlayerSpriteManager : MonoBehaviour
{
    public PlayerSpriteData data;
    public SpriteRenderer playerSR;
    public SpriteRenderer playerBL;
    public SpriteRenderer boomSR;
    public TrailRenderer trail;
    public ParticleSystem deathParticle;

    
    public void Init(int index)
    {
        PlayerSprite _playerSprite = data.playerSpriteDatas[index];
        playerSR.sprite = data.playerSprites[_playerSprite.skinID];
        trail.startColor = data.colorDatas[_playerSprite.colorIndex].mainColor;
        if (boomSR != null)
        {
            boomSR.color = new Color(0, 0, 0, 0);
        }
        if (playerBL != null)
        {
            playerBL.sprite = data.colorDatas[_playerSprite.colorIndex].backLightSprites;

        }
        var deathPartclMain = deathParticle.main;
        // The particle color is read from the shared PlayerSpriteData asset, not from the data
        // field used above.
        deathPartclMain.startColor = new ParticleSystem.MinMaxGradient(SdbManager.GetSdbOrNull<PlayerSpriteData>().
            colorDatas[_playerSprite.colorIndex].particleColor) { mode= ParticleSystemGradientMode.RandomColor };
    }
}
