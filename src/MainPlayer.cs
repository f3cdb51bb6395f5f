/*
 * Drives the bouncing ball on the main menu. Init dresses it in the user's chosen skin and back
 * light, places it at (0, 2) and pushes it sideways. Each collision with an untagged object throws
 * it upward again while keeping its horizontal direction. Also declares the
 * SCENE_KIND-to-Transform dictionary that SceneManager uses.
 */
using System;
using UnityEngine;
using YCLib.Sdb;

public class MainPlayer : MonoBehaviour
{
    public Rigidbody2D myRigid;
    public SpriteRenderer player;
    public SpriteRenderer backLight;

    #region PreInit

    public void PreInit()
    {

    }
    public void Init()
    {
        PlayerSpriteData playerSpriteData = SdbManager.GetSdbOrNull<PlayerSpriteData>();
        // The saved sprite index selects a PlayerSprite entry. Its skinID and colorIndex then
        // choose the body sprite and the back light sprite.
        PlayerSprite playerSprite = playerSpriteData.playerSpriteDatas[GameDataManager.userInfoCache.playerSpriteIndex];
        transform.position = new Vector3(0, 2);
        
        myRigid.AddForce(new Vector2(700f, 0f));
        player.sprite = playerSpriteData.playerSprites[playerSprite.skinID];
        backLight.sprite = playerSpriteData.colorDatas[playerSprite.colorIndex].backLightSprites;

    }
    #endregion

    #region Function
    private void Update()
    {
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("Untagged"))
        {
            // Normalizing keeps only the sign of the horizontal speed. For example, velocity (-3,
            // 5) gives (-1, 0) and a force of (-1000, 3000). A zero x gives a zero vector and a
            // straight-up force of (0, 3000).
            Vector2 velocityVector2 = new Vector2(myRigid.velocity.x, 0).normalized;
            myRigid.velocity = Vector2.zero;
            myRigid.AddForce(new Vector2(velocityVector2.x * 1000, 3000));
        }


    }
    #endregion
}

[Serializable]
public class SceneDictionary : SerializableDictionary<SCENE_KIND, Transform> { }
