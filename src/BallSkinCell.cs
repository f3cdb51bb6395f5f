/*
 * One cell of the skin grid. InitBallSkinCell stores the sprite, index, grade and press callback,
 * and the IsOpened and IsUsing setters then update the visuals. A locked cell shows the lock
 * sprite and no grade text. It is never in use and it ignores presses.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BallSkinCell : MonoBehaviour
{
    private bool _isOpend;
    private bool _isUsing;
    private Action<int> _buttonAction;
    private int _cellIdx;
    /// <summary>
    /// This must be set before IsOpened is assigned, because the opened branch writes it into
    /// gradeTxt.
    /// </summary>
    private string grade;

    public Button button;
    public Image circleBg;
    public Image usingCircleBg;
    public Image skinImage;
    public Sprite lockSprite;
    public GameObject checkIcon;

    private Sprite _skinSprite;
    public Text gradeTxt;
    public Color[] colors;

    public bool IsUsing
    {
        get { return _isUsing; }
        set
        {
            _isUsing = value;
            usingCircleBg.enabled = _isUsing;
            checkIcon.SetActive(_isUsing);
        }
    }

    public bool IsOpened
    {
        get { return _isOpend; }
        set
        {
            _isOpend = value;
            skinImage.sprite = _isOpend ? _skinSprite : lockSprite;
            if (!_isOpend) 
            {
                // The lock sprite keeps its native size; opened skins are forced to 140 by 140.
                skinImage.SetNativeSize();
                gradeTxt.text = string.Empty;
            }
            else
            {
                skinImage.rectTransform.sizeDelta = new Vector2(140,140);
                gradeTxt.text = grade;

                // Only COMMON, RARE and EPIC change the colour, taken from colors[0], colors[1]
                // and colors[2]; any other grade keeps the current colour.
                switch(grade)
                {
                    case "COMMON":
                        gradeTxt.color = colors[0];
                        break;
                    case "RARE":
                        gradeTxt.color = colors[1];
                        break;
                    case "EPIC":
                        gradeTxt.color = colors[2];
                        break;
                }
            }
        }
    }
    
    public void InitBallSkinCell(int cellIdx, string _grade, bool isHaving, bool isUsing, Sprite skinSprite, Action<int> onPressedSkinBuyAction)
    {
        _skinSprite = skinSprite;
        _cellIdx = cellIdx;
        _buttonAction = onPressedSkinBuyAction;

        grade = _grade;
        switch (grade)
        {
            case "COMMON":
                gradeTxt.color = colors[0];
                break;
            case "RARE":
                gradeTxt.color = colors[1];
                break;
            case "EPIC":
                gradeTxt.color = colors[2];
                break;
        }

        IsOpened = isHaving;

        // A skin that is not owned is never shown as in use, whatever isUsing says.
        if (!isHaving)
        {
            IsUsing = false;
        }
        else
        {
            IsUsing = isUsing;
        }
        button.interactable = isHaving;
    }

    public void OnPressedCellButton()
    {

        if (!_isOpend) return;
        // Passes the cell index to the callback, which in BallScrollView selects that skin.
        _buttonAction.Invoke(_cellIdx);
    }
}
