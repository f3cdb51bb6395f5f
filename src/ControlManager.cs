using UnityEngine;

/// <summary>
/// A tap launches the ball upward toward the tapped half of the screen. The first tap of a run
/// releases the frozen ball.
/// </summary>
public class ControlManager : MonoBehaviour
{
    public bool isPossibleTouch;

    public void Init()
    {
        isPossibleTouch = true;
    }

    void Update()
    {
        Player player = GameManager.instant.player;
        if (!Input.GetMouseButtonDown(0) || !isPossibleTouch || player.isDead)
        {
            return;
        }

        if (!player.myRigid.simulated)
        {
            player.SettingStart();
            if (GameManager.instant.tutorial.activeSelf)
            {
                GameManager.instant.tutorial.SetActive(false);
                GameDataManager.userInfoCache.isPlayedTutorial = true;
                GameDataManager.Instance.SaveUserCache();
                GameManager.instant.GetComponent<Animator>().speed = 1;
            }
        }

        float side = Input.mousePosition.x < Screen.width * 0.5f ? -1f : 1f;
        player.myVelocity = new Vector2(side * player.power * 0.5f, player.power);
        player.AddCombo();
    }
}
