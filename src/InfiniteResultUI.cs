using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The endless mode's result panel; GameOver fills its texts.
/// </summary>
public class InfiniteResultUI : MonoBehaviour
{
    public Text score;
    public Text highScore;
    public Text level;
}
