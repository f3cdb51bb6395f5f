/*
 * Checks the promotion banner on the game-over screen and the CrossBanner component. GameOver
 * drives a run into lava and returns the screen text, and AppName picks the promoted app's name
 * out of that text. The first test shows that the promotion pays 20 gems, opens the app's store
 * page and is then locked for 30 minutes, and that with ads removed it moves on to a different
 * app. The second test builds a banner by hand and checks its slide-in and its tap handling.
 */
using System;
using System.Linq;
using GarmeRen;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CrossPromotionTest : GameTest
{
    string GameOver(string start)
    {
        // The seven-second wait is long enough for the continue offer to time out and for the
        // result screen to settle before it is read.
        return Run(start, "wait 1", "tap", "wait 0.5", "touch Volcano", "wait 7", "show");
    }

    static string AppName(string screen)
    {
        // Substring(14) skips the 14-character prefix, text AppName: including its trailing space.
        return screen.Split('\n').Single(l => l.StartsWith("text AppName: ")).Substring(14).Trim();
    }

    [Fact]
    public void PromotionPaysOncePerWindowAndOpensApp()
    {
        // The first game over shows the ad-removal banner; the promotion appears on the next one.
        Assert.Contains("button AdRemoveBanner", GameOver("click PlayEndless"));
        string screen = GameOver("click Again");
        Assert.Contains("button MPRewardBanner", screen);
        Assert.Contains("text MPReward: 20 Gems", screen);
        string app = AppName(screen);
        Assert.Contains(app, new[] { "Sample App A", "Sample App B" });

        Assert.Contains("scene: MAIN", Run("click MPRewardBanner", "wait 0.5", "show"));
        Assert.Equal(20, GameDataManager.userInfoCache.coin);
        // The reset time is set about 30 minutes ahead, and the lower bound allows for the time
        // that passes during the test.
        Assert.InRange(GameDataManager.userInfoCache.resetMpCoinTime - DateTime.Now, TimeSpan.FromMinutes(29.9), TimeSpan.FromMinutes(30));
        // The store address ends in the app name, lowercased, with hyphens in place of spaces.
        Assert.Contains("Application.OpenURL: https://play.example.com/" + app.ToLower().Replace(' ', '-'), log);

        // With ads removed the promotion is the only banner left to rotate to.
        GameDataManager.userInfoCache.isRemovedAd = true;
        // Moving the reset time into the past makes the promotion available again.
        GameDataManager.userInfoCache.resetMpCoinTime = DateTime.Now.AddSeconds(-1);
        screen = GameOver("click PlayEndless");
        Assert.Contains("button MPRewardBanner", screen);
        Assert.NotEqual(app, AppName(screen));
    }

    [Fact]
    public void CrossBannerSlidesInAndOpensBoundLink()
    {
        GameObject go = new GameObject("CrossBanner", typeof(RectTransform));
        CrossBanner banner = go.AddComponent<CrossBanner>();
        Button button = go.AddComponent<Button>();
        Image bg = go.AddComponent<Image>();
        GameObject icon = new GameObject("AppIcon", typeof(RectTransform));
        icon.transform.SetParent(go.transform, false);
        // Wires the banner's fields to the hand-made button, background and icon, so that it runs
        // outside a built scene.
        SceneBuilder.Set(banner, "button", button);
        SceneBuilder.Set(banner, "bg", bg);
        SceneBuilder.Set(banner, "appIcon", icon.AddComponent<Image>());
        RectTransform rect = (RectTransform)go.transform;
        rect.anchoredPosition = new Vector2(0, -300);

        banner.BindResources(Model("a"));
        // SetPrePosition moves the banner off to the left, and ShowBanner slides it back to its
        // anchored spot within 0.5 s; it is part way there at 0.2 s.
        banner.SetPrePosition();
        banner.StartCoroutine(banner.ShowBanner());
        Run("wait 0.2");
        Assert.InRange(rect.anchoredPosition.x, -959f, -1f);
        Run("wait 0.3");
        Assert.Equal(new Vector2(0, -300), rect.anchoredPosition);

        BannerModel incomplete = Model("c");
        // A model without its iOS link is not bound: the background stays bg_a, and the tap still
        // opens a's link.
        incomplete.iosLink = null;
        banner.BindResources(incomplete);
        button.onClick.Invoke();
        Assert.Equal("bg_a", bg.sprite.name);
        banner.BindResources(Model("b"));
        button.onClick.Invoke();
        // A rebind replaces the tap handler rather than adding one.
        Assert.Equal(new[] { "https://play.example.com/a", "https://play.example.com/b" },
            log.Where(l => l.StartsWith("Application.OpenURL: ")).Select(l => l.Substring(21)));
    }

    static BannerModel Model(string app)
    {
        return new BannerModel
        {
            appIcon = new Sprite { name = "icon_" + app },
            bannerBG = new Sprite { name = "bg_" + app },
            andLink = "https://play.example.com/" + app,
            iosLink = "https://apps.example.com/" + app,
        };
    }
}
