/*
 * Player save record that GameDataManager stores as JSON in PlayerPrefs. The parameterless
 * constructor gives a first-play state; the copy constructor builds a new record from another one,
 * which is how GameDataManager starts from the configured default.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class UserInfo : DataBase
{
    public int coin;
    public bool isRemovedAd;
    public int maxLevel;
    public int gameCnt;
    public bool isReview;
    public int playerSpriteIndex;
    public List<int> havingBallList;
    public int[] highScore;
    public int leftFeverTime;
    public bool isPlayedTutorial;
    public bool isPlayServiceFailed;
    public bool isBgmOn;
    public bool isSfxOn;
    public DateTime outDateTime;
    public bool isFocusOuted;
    public int gameEndCount;
    public DateTime coinAdPopupTime;
    public DateTime resetMpCoinTime;

    public UserInfo()
    {
        coin = 0;
        isRemovedAd = false;
        maxLevel = 1;
        playerSpriteIndex = 0;
        isReview = false;
        havingBallList = new List<int>();
        // The list never starts empty: it holds the single entry 0.
        havingBallList.Add(0);
        // highScore always has two slots, both starting at zero.
        highScore = new int[2];
        highScore[0] = 0;
        highScore[1] = 0;
        leftFeverTime = 3;
        isPlayedTutorial = false;
        isPlayServiceFailed = false;
        isBgmOn = true;
        isSfxOn = true;
        // The three DateTime fields start at the local time the record is created, not at a fixed
        // past time.
        outDateTime = DateTime.Now;
        isFocusOuted = false;
        gameEndCount = 0;
        coinAdPopupTime = DateTime.Now;
        resetMpCoinTime = DateTime.Now;
    }

    /// <summary>
    /// Copies field by field, and the list and array are new objects, so changing the copy leaves
    /// the source alone.
    /// </summary>
    public UserInfo(UserInfo userInfo)
    {
        coin = userInfo.coin;
        isRemovedAd = userInfo.isRemovedAd;
        maxLevel = userInfo.maxLevel;
        playerSpriteIndex = userInfo.playerSpriteIndex;
        // gameCnt is copied here, while the parameterless constructor leaves it at the default 0.
        gameCnt = userInfo.gameCnt;
        isReview = userInfo.isReview;
        // Only the first two high scores are copied, so the source needs at least two; a null
        // source, array or list throws.
        highScore = new int[2];
        highScore[0] = userInfo.highScore[0];
        highScore[1] = userInfo.highScore[1];
        leftFeverTime = userInfo.leftFeverTime;
        havingBallList = new List<int>();
        for (int i = 0; i < userInfo.havingBallList.Count; i++)
        {
            havingBallList.Add(userInfo.havingBallList[i]);
        }
        isPlayedTutorial = userInfo.isPlayedTutorial;
        isPlayServiceFailed = userInfo.isPlayServiceFailed;
        isBgmOn = userInfo.isBgmOn;
        isSfxOn = userInfo.isSfxOn;
        outDateTime = userInfo.outDateTime;
        isFocusOuted = userInfo.isFocusOuted;
        gameEndCount = userInfo.gameEndCount;
        coinAdPopupTime = userInfo.coinAdPopupTime;
        resetMpCoinTime = userInfo.resetMpCoinTime;
    }
}
