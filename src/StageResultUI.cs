using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The stage mode's result panel; GameOver fills its score, best and level.
/// </summary>
public class StageResultUI : MonoBehaviour
{
    public Text score;
    public Text highScore;
    public Text level;
    public Text stageTxt;

    /// <summary>
    /// Shows the stage the run ended on.
    /// </summary>
    public void Init()
    {
        stageTxt.text = "Stage " + GameManager.instant.level;
    }
}
