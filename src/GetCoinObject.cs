using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "+1" that rises from a taken coin, then goes back to the player's pool.
/// </summary>
public class GetCoinObject : MonoBehaviour
{
    public Text text;

    public void Init()
    {
        text.text = "+1";
        transform.DOMove(transform.position + new Vector3(0, 1f), 0.5f).OnComplete(() => GameManager.instant.player.PushCoinTxt(this));
    }
}
