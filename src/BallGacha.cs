/*
 * Draws a random ball skin the player does not yet own, plays the reveal animation for its grade,
 * records the skin as owned and selected, and charges the gacha cost. PreInit must run before Init
 * so that the sprite table is cached. BallShop calls Init when it enters its gacha state. EndGacha
 * reports back to BallShop so that its back key can leave that state.
 */
using UnityEngine;
using UnityEngine.UI;

public class BallGacha : MonoBehaviour
{
    [SerializeField] private Animator myAnim;
    [SerializeField] private Image ballImage;
    [SerializeField] private Text nameTxt;
    public GameObject[] pang;
    private int animNum;

    private PlayerSpriteData playerSpriteData;

    public void PreInit()
    {
        playerSpriteData = YCLib.Sdb.SdbManager.GetSdbOrNull<PlayerSpriteData>();
    }

    public void Init()
    {
        // Copied so the removals below leave the data table's list unchanged.
        //변수 목록으로 복사
        var gachaPlayerList = new System.Collections.Generic.List<PlayerSprite>();
        for (var i = 0; i < playerSpriteData.playerSpriteDatas.Count; ++i)
        {
            gachaPlayerList.Add(playerSpriteData.playerSpriteDatas[i]);
        }

        //가차 공의 종류 축소
        var idx = 0;
        // The entry count is fixed before any removal, so the loop makes one step per original
        // entry. Example: entries with indexes 0, 1 and 2 and an owned list of {1}. Step one keeps
        // 0 and advances. Step two removes 1, which moves 2 into slot 1. Step three keeps 2.
        var removeBallCount = gachaPlayerList.Count;
        // Walks one step per entry. An owned entry is removed without advancing idx, so the next
        // entry moves into the same slot and is checked on the following step.
        for (var i = 0; i < removeBallCount; ++i)
        {
            var havingFound = false;
            foreach (var index in GameDataManager.userInfoCache.havingBallList)
            {
                if (gachaPlayerList[idx].index == index)
                {
                    gachaPlayerList.RemoveAt(idx);
                    havingFound = true;
                    break;
                }
            }
            if (!havingFound)
            {
                ++idx;
            }
        }

        for(var i = 0; i < 3; i++)
        {
            pang[i].SetActive(false);
        }

        // This needs at least one unowned entry; BallShop.ChangeState returns before reaching Init
        // when every skin is owned.
        var newPlayerSpriteData = gachaPlayerList[Random.Range(0, gachaPlayerList.Count)];

        nameTxt.text = newPlayerSpriteData.name;

        YCLib.Patterns.Singleton<SoundManager>.Instance.PlayEffect(EffectSound.Rolling);
        animNum = (int)newPlayerSpriteData.grade;
        myAnim.PlayInFixedTime("Gacha" + animNum, 0);
        ballImage.sprite = YCLib.Sdb.SdbManager.GetSdbOrNull<PlayerSpriteData>().playerSprites[newPlayerSpriteData.skinID];

        GameDataManager.userInfoCache.havingBallList.Add(newPlayerSpriteData.index);
        GameDataManager.userInfoCache.playerSpriteIndex = newPlayerSpriteData.index;
        // Passing the negative cost deducts the gacha price through the coin UI.
        CoinManager.instance.UpdateCoinUI(-YCLib.Sdb.SdbManager.GetSdbOrNull<CommonSetting>().gachaCost);
    }

    public void OnPangEffect()
    {
        // animNum holds the drawn entry's grade, so the effect shown matches the animation chosen
        // in Init.
        pang[animNum].SetActive(true);
        YCLib.Patterns.Singleton<SoundManager>.Instance.PlayEffect(EffectSound.GetBall);
    }

    public void EndGacha()
    {
        BallShop.instance.EndGacha();
    }
}
