/*
 * A sliding cross-promotion banner. BindResources takes a fully loaded BannerModel, sets its
 * sprites and wires the button to open that platform's store link. SetPrePosition activates the
 * object and resets its position. The ShowBanner coroutine then slides the banner in from the left
 * and starts a looping bounce of the app icon. ShowBanner expects SetPrePosition to have run
 * first, because rectTrs is only assigned there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

namespace GarmeRen
{
    public class CrossBanner : MonoBehaviour
    {
        [SerializeField] Button button;

        [SerializeField] Image bg;
        [SerializeField] Image appIcon;

        BannerModel defaultBanner;
        string bannerLink;

        BannerModel curBannerModel;

        Coroutine iconAni = null;
        RectTransform rectTrs;

        Vector2 oriAnchoredPos;

        public void BindResources(BannerModel newBannerModel)
        {
            // Incomplete models are ignored, so the previously bound model and click listener stay
            // in place.
            if (newBannerModel == null || newBannerModel.IsAllDownloadDone() == false)
            {
                Debug.Log("[XZ] BANNER MODEL IS NOT BIND!!");
                return;
            }

            curBannerModel = newBannerModel;
            AttachToBanner(curBannerModel);
        }

        public void SetPrePosition()
        {
            gameObject.SetActive(true);
            // The original anchored position is captured only on the first call, so each later
            // call returns the banner to that spot even after ShowBanner moved it.
            if (rectTrs == null)
            {
                rectTrs = GetComponent<RectTransform>();
                oriAnchoredPos = rectTrs.anchoredPosition;
            }

            rectTrs.anchoredPosition = oriAnchoredPos;

            // ani reset
            Transform iconTrs = appIcon.transform;
            iconTrs.localPosition = new Vector3(92, 0);
        }

        public virtual IEnumerator ShowBanner()
        {
            if (curBannerModel == null)
            {
                yield break;
            }

            rectTrs.anchoredPosition = new Vector2(-960, rectTrs.anchoredPosition.y);
            yield return rectTrs.DOAnchorPosX(0, 0.4f).WaitForCompletion();

            // Stopping the earlier loop keeps a single icon animation running when ShowBanner is
            // called again.
            if (iconAni != null)
            {
                StopCoroutine(iconAni);
            }
            iconAni = StartCoroutine(PlayAppIconAni());

            yield return null;
        }

        void AttachToBanner(BannerModel bm)
        {
            // Clearing listeners first stops a rebind from opening several links per click. On
            // platforms other than Android and iPhone no listener is added, so the button does
            // nothing.
            button.onClick.RemoveAllListeners();
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    button.onClick.AddListener(() => OnPressedCrossBanner(bm.andLink));
                    break;

                case RuntimePlatform.IPhonePlayer:
                    button.onClick.AddListener(() => OnPressedCrossBanner(bm.iosLink));
                    break;
            }

            bg.sprite = bm.bannerBG;
            bg.SetNativeSize();

            appIcon.sprite = bm.appIcon;
            appIcon.SetNativeSize();
        }

        IEnumerator PlayAppIconAni()
        {
            Transform iconTrs = appIcon.transform;
            // Each cycle lifts the icon to local y 110 in 0.3 s, bounces it back to 0 in 0.7 s,
            // then idles 5 s. The loop ends once the component is disabled.
            while (enabled)
            {
                yield return iconTrs.DOLocalMoveY(110, 0.3f).WaitForCompletion();
                yield return iconTrs.DOLocalMoveY(0, 0.7f).SetEase(Ease.OutBounce, 2).WaitForCompletion();
                yield return new WaitForSeconds(5.0f);
            }
            iconTrs.DOLocalMoveY(0, 0f);
        }

        #region EVENTS

        void OnPressedCrossBanner(string appLink)
        {
            Application.OpenURL(appLink);
        }
        #endregion
    }
}
