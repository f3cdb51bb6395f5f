/*
 * Picks and shows one result banner per result screen. PreInit must run first, to create the list
 * and cache each banner's components. InitResultBannerArea hides every banner, collects those
 * whose IsCanShow is true and keeps one of them, rotating through the candidates across calls.
 * ShowResultBannerArea then shows the banner that was kept.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class ResultBannerDictionary : SerializableDictionary<ResultBannerType, ResultBannerBase> { }

public class ResultBannerArea : MonoBehaviour
{
    [SerializeField] private ResultBannerDictionary _resultbannerDic;
    private List<ResultBannerType> _currShowBannerTypes;
    private int _currTypeIdx;
    private int _tempTypeIdx;

    public void PreInit()
    {
        _currShowBannerTypes = new List<ResultBannerType>();

        foreach (var resultBanner in _resultbannerDic)
        {
            resultBanner.Value.PreInit();
        }
    }

    public bool InitResultBannerArea(bool isDown)
    {
        _currShowBannerTypes.Clear();

        foreach (var resultBanner in _resultbannerDic)
        {
            resultBanner.Value.InitReusltBanner();
            // isDown is whether the coin ad button is shown, which selects the lower of the two
            // positions.
            resultBanner.Value._rectTrs.anchoredPosition = new Vector2(0, isDown ? -250 : -110);

            if (resultBanner.Value.IsCanShow())
            {
                Debug.Log("KEY: " + resultBanner.Key);
                _currShowBannerTypes.Add(resultBanner.Key);
            }   
        }

        if (_currShowBannerTypes.Count == 0) return false;

        // Example: with three candidates and _currTypeIdx at 2, the third is picked and the index
        // moves to 3. On the next call it wraps to 0 if there are fewer than four candidates.
        if (_currTypeIdx >= _currShowBannerTypes.Count) _currTypeIdx = 0;
        var currType = _currShowBannerTypes[_currTypeIdx];
        Debug.Log("CUR TYPE IDX: " + _currTypeIdx + ", CURTYPE: " + currType);
        _currShowBannerTypes.Clear();
        _currShowBannerTypes.Add(currType);
        
        ++_currTypeIdx;

        return true;
    }

    public void ShowResultBannerArea(Action<bool> EndShowResultBanner = null)
    {
        //왼쪽벽에서 등장시키기
        var showLocalPosition = new Vector2(-Screen.width, 0);

        // Each banner after the first moves down by half its height and starts 0.3 s later than
        // the one before.
        for (var i = 0; i < _currShowBannerTypes.Count; ++i)
        {
            var iterresult = _resultbannerDic[_currShowBannerTypes[i]];

            if (i > 0)
            {
                showLocalPosition.y -= iterresult.GetHeight() * 0.5f;
            }
            iterresult.ShowResultBanner(showLocalPosition, i * 0.3f);
        }

        if (null != EndShowResultBanner)
        {
            // The callback, if given, is invoked at once with false.
            EndShowResultBanner(false);
        }
    }

    public void HideAll()
    {
        foreach (var resultType in _currShowBannerTypes)
        {
            _resultbannerDic[resultType].HideResultBanner();
        }
    }

    public void UpBanner()
    {
        // Moves every banner, shown or not, to the upper position.
        foreach (var banner in _resultbannerDic)
        {
            banner.Value._rectTrs.anchoredPosition = new Vector2(0, -110);
        }
    }
}
