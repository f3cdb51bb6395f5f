using DG.Tweening;
using UnityEngine;

/// <summary>
/// The in-game camera. It follows the ball upward, never down, and keeps the lava rising behind
/// it, never more than lavaCamBetween below the camera.
/// </summary>
public class CameMove : MonoBehaviour
{
    public static int currentBackgroundIndex;

    public Transform lava;
    /// <summary>
    /// The lava's height relative to the camera at the start; negative, so it sits below.
    /// </summary>
    public float lavaCamBetween;
    public float lavaSpeed;
    public bool isLavaStop;
    public Vector3[] screenToWorldPoint;
    public Background[] backgrounds;

    bool isEnd;

    public void PreInit()
    {
        // World points of the screen's left and right edges, at the camera's start.
        screenToWorldPoint = new Vector3[2];
        screenToWorldPoint[0] = Camera.main.ScreenToWorldPoint(new Vector3(0, 0));
        screenToWorldPoint[1] = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0));
    }

    public void Init()
    {
        transform.DOKill();
        transform.position = new Vector3(0, 0, -10);
        lava.position = new Vector3(0, lavaCamBetween);
        // The lava waits until the ball is released.
        isLavaStop = true;
        isEnd = false;
        SetCurrentBackgroundIndex(GameManager.instant.addVal);
        InitBackgrounds();
    }

    void FixedUpdate()
    {
        Transform player = GameManager.instant.player.transform;
        if (!isEnd && player.position.y > transform.position.y)
        {
            transform.position = new Vector3(transform.position.x, player.position.y, transform.position.z);
        }

        if (!isLavaStop)
        {
            lava.position += new Vector3(0, lavaSpeed * Time.deltaTime);
        }
        float lowest = transform.position.y + lavaCamBetween;
        if (lava.position.y < lowest)
        {
            lava.position = new Vector3(lava.position.x, lowest);
        }
    }

    /// <summary>
    /// The stage's end: the camera stops following.
    /// </summary>
    public void EndCam()
    {
        isEnd = true;
    }

    public void CameraShake(float time, float strength)
    {
        transform.DOShakePosition(time, strength);
    }

    /// <summary>
    /// After a continue the lava starts again lavaCamBetween below the camera.
    /// </summary>
    public void ResetLava()
    {
        lava.position = new Vector3(0, transform.position.y + lavaCamBetween);
    }

    /// <summary>
    /// The next of the four backgrounds, in a cycle.
    /// </summary>
    public void ChangeBackground()
    {
        SetCurrentBackgroundIndex((currentBackgroundIndex + 1) % 4);
        InitBackgrounds();
    }

    public static void SetCurrentBackgroundIndex(int index)
    {
        currentBackgroundIndex = index;
    }

    void InitBackgrounds()
    {
        for (int i = 0; i < backgrounds.Length; i++)
        {
            backgrounds[i].Init();
        }
    }
}
