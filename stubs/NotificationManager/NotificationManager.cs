// Stand-in for the notification and rate-app service: the rate request opens the store page.
using UnityEngine;
using YCLib.Patterns;

public class NotificationManager : Singleton<NotificationManager>
{
    public string storePageUrl = "market://details?id=com.example.game";

    public void TestRateApp()
    {
        Application.OpenURL(storePageUrl);
    }
}
