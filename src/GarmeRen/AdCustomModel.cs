/*
 * Plain data holders for cross-promotion ad assets: each class keeps sprites plus Android and iOS
 * store link strings, and IsAllDownloadDone reports true only when every one of its fields is
 * non-null, which lets callers refuse to show a half-loaded ad.
 */
using UnityEngine;

namespace GarmeRen
{
    public class BannerModel
    {
        public Sprite appIcon;
        public Sprite bannerBG;
        public string andLink;
        public string iosLink;

        public bool IsAllDownloadDone()
        {
            // Sprites are tested with Unity's overloaded null check, so a destroyed Sprite also
            // counts as missing.
            if (appIcon == null || bannerBG == null || andLink == null || iosLink == null)
                return false;

            return true;
        }
    }

    public class IntersitialModel
    {
        public Sprite btn_close;
        public Sprite content;
        public Sprite btn_play;

        public string andLink;
        public string iosLink;

        public bool IsAllDownloadDone()
        {
            if (btn_play == null || btn_close == null || content == null || andLink == null || iosLink == null)
                return false;

            return true;
        }
    }

    public class BannerIconModel
    {
        public Sprite appIcon;
        public string appName;
        public string andLink;
        public string iosLink;

        public bool IsAllDownloadDone()
        {
            if (appIcon == null || appName == null || andLink == null || iosLink == null)
                return false;

            return true;
        }
    }
}
