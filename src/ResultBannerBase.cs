/*
 * Base for result-screen banners. PreInit caches the RectTransform and Button that
 * InitReusltBanner and ShowResultBanner use to hide or show the banner and to toggle its button.
 * Subclasses decide IsCanShow and OnPressedBanner.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class ResultBannerBase : MonoBehaviour
{
    public RectTransform _rectTrs;
    protected Button _button;
 
    public virtual void PreInit()
    {
        _rectTrs = GetComponent<RectTransform>();
        _button = GetComponent<Button>();
    }

    public virtual void InitReusltBanner()
    {
        _button.interactable = false;
        gameObject.SetActive(false);
    }

    public virtual void ShowResultBanner(Vector2 showLocalPosition, float delay)
    {
        _button.interactable = true;
        Debug.Log("SetActiveCanvasGroup!!!");
        gameObject.SetActive(true);
    }

    public virtual void HideResultBanner()
    {

    }

    public float GetHeight()
    {
        // sizeDelta.y equals the height only when the vertical anchors do not stretch.
        return _rectTrs.sizeDelta.y;
    }

    public virtual void ShowDone()
    {

    }

    public abstract bool IsCanShow();
    public abstract void OnPressedBanner();
}
