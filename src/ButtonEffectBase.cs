/*
 * Gives a UI Button press feedback: the graphic shrinks while the button is held, and a click
 * sound plays on release. Pointer down sets both the pressed flag and the sound flag. While the
 * button is held, leaving it clears the sound flag and re-entering sets it again, so a release
 * away from the button stays silent. Down and up events are ignored while the button is not
 * interactable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
[RequireComponent(typeof(Button))]
public class ButtonEffectBase : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, IPointerEnterHandler
{
    [SerializeField] protected Transform graphicTrs;
    [SerializeField] protected bool isButtonAnimation = true;

    bool _isPressed;
    bool _isPlayButtonClickSound;
    protected Button button;

    void Awake()
    {
        // Cached in Awake, and the pointer handlers read it, so they depend on Awake having run
        // first.
        button = GetComponent<Button>();
    }


    public void OnPointerDown(PointerEventData eventData)
    {
        if (!button.interactable)
        {
            return;
        }
        _isPressed = true;
        _isPlayButtonClickSound = true;
        if (isButtonAnimation)
        {
            PlayButtonAni(true);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (!button.interactable)
        {
            return;
        }
        _isPressed = false;
        if (isButtonAnimation)
        {
            PlayButtonAni(false);
        }
        if (_isPlayButtonClickSound)
        {
            YCLib.Patterns.Singleton<SoundManager>.Instance.PlayEffect(EffectSound.ButtonClick);
        }

    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!_isPressed)
        {
            return;
        }
        // Re-arms the sound so that a release back over the button still clicks.
        _isPlayButtonClickSound = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (!_isPressed)
        {
            return;
        }
        _isPlayButtonClickSound = false;
    }

    void PlayButtonAni(bool isDown)
    {
        // Completes any running DOTween tweens on the graphic before its scale is set directly, so
        // a tween cannot overwrite the new value.
        graphicTrs.DOComplete();
        if (isDown)
        {
            // The Vector2 converts to a Vector3 with z set to 0. On release the scale goes back to
            // one on every axis.
            graphicTrs.localScale = new Vector2(0.8f, 0.8f);
        }
        else
        {
            graphicTrs.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Only turns the scale feedback on or off for later presses; the click sound does not depend
    /// on it.
    /// </summary>
    public void SetBtnAnim(bool anim)
    {
        isButtonAnimation = anim;
    }
}
