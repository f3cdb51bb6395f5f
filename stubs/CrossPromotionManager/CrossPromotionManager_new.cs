// Stand-in for the cross-promotion server, which cannot run here: the "download" reads an app
// list from a local file beside the program (name, Android and iOS links) and gives each app a
// blank placeholder icon.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GarmeRen;
using Newtonsoft.Json;
using UnityEngine;
using YCLib.Patterns;

public class CrossPromotionManager_new : Singleton<CrossPromotionManager_new>
{
    public string appListFile = "CrossPromotion.json";
    public Action<List<BannerIconModel>> OnDownalodDoneBannerIconAction;

    /// <summary>
    /// Hands on the apps whose name, links and icon are all there.
    /// </summary>
    public void DownloadBannerIcons()
    {
        string path = Path.Combine(AppContext.BaseDirectory, appListFile);
        List<BannerIconModel> models = JsonConvert.DeserializeObject<List<BannerIconModel>>(File.ReadAllText(path));
        foreach (BannerIconModel model in models)
        {
            model.appIcon = new Sprite { name = "icon_" + model.appName };
        }
        if (OnDownalodDoneBannerIconAction != null)
        {
            OnDownalodDoneBannerIconAction(models.Where(m => m.IsAllDownloadDone()).ToList());
        }
    }
}
