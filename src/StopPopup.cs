/*
 * Pauses the game while the popup is open. Setting IsStop also sets Time.timeScale to 0 or 1; Init
 * sets it and Release clears it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class StopPopup : MonoBehaviour, IPopup
{
    bool isStop = false;

    public bool IsStop
    {
        get
        {
            return isStop;
        }
        set
        {
            isStop = value;
            // Unpausing always restores a scale of 1, not any earlier value.
            Time.timeScale = isStop ? 0f : 1f;
        }
    }

    void IPopup.PreInit()
    {
    }

    void IPopup.Init()
    {
        IsStop = true;
    }

    void IPopup.Release()
    {
        setIsStop(false);
    }


    public void setIsStop(bool _isStop)
    {
        IsStop = _isStop;
    }
}
