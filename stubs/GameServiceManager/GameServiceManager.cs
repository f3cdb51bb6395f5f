// Stand-in for the ranking service, which cannot run here: each board's best is kept locally and
// showing a board logs it.
using System.Collections.Generic;
using UnityEngine;
using YCLib.Patterns;

public class GameServiceManager : Singleton<GameServiceManager>
{
    Dictionary<RANKING_TYPE, int> bestScores = new Dictionary<RANKING_TYPE, int>();

    public void ReportHighScore(RANKING_TYPE type, int score)
    {
        int best;
        if (!bestScores.TryGetValue(type, out best) || score > best)
        {
            bestScores[type] = score;
        }
    }

    public void ShowHighScoreRanking(RANKING_TYPE type)
    {
        int best;
        bestScores.TryGetValue(type, out best);
        Debug.Log("GameServiceManager: " + type + " ranking, best " + best);
    }
}
