using DG.Tweening;
using UnityEngine;

/// <summary>
/// Sits on the stage score's text.
/// </summary>
public class StageUI : MonoBehaviour
{
    /// <summary>
    /// A punch of the score: up to 1.3 and back in 0.2 s.
    /// </summary>
    public void ScoreAnim()
    {
        transform.DOKill();
        transform.localScale = Vector3.one;
        transform.DOScale(new Vector3(1.3f, 1.3f, 1), 0.1f).OnComplete(() => transform.DOScale(Vector3.one, 0.1f));
    }
}
