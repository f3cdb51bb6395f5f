/*
 * Checks the store popup: its product list and prices, and purchases through BillingManager2 that
 * go through only after PayNextPurchase. It also covers the free coin reward, and how paying for
 * or restoring ad removal changes the cells and the popup height. Height and CellYs read private
 * fields of StorePopup.Instant through Get to measure the layout.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StoreTest : GameTest
{
    UserInfo user => GameDataManager.userInfoCache;

    StorePopup store => StorePopup.Instant;

    float Height()
    {
        return Get<RectTransform>(store, "_rectTrs").sizeDelta.y;
    }

    /// <summary>
    /// The cells' heights, the ad cell (when there is one) first.
    /// </summary>
    float[] CellYs()
    {
        ShopCell ad = Get<ShopCell>(store, "_removeAdCell");
        // Where drops the ad cell once it is gone, so the array then holds only the coin cells' y
        // positions.
        return new[] { ad }.Where(c => c != null).Concat(Get<ShopCell[]>(store, "_coinCells"))
            .Select(c => c.GetComponent<RectTransform>().anchoredPosition.y).ToArray();
    }

    [Fact]
    public void StoreSellsPacksAndGivesFreeGems()
    {
        string screen = Run("click Store", "show");
        Assert.Contains("text StoreTitle: Store\n", screen);
        Assert.Contains("text Product: Remove Ads\ntext Price: $2.99\ntext Product: 300 Gems\ntext Price: $0.99\n"
            + "text Product: 1000 Gems\ntext Price: $2.99\ntext Product: 2500 Gems\ntext Price: $5.99\n", screen);
        Assert.DoesNotContain("button Restore", screen);

        Run("click Buy 2");
        // Without PayNextPurchase the billing manager logs the product as not paid and grants
        // nothing.
        Assert.Contains("BillingManager2: coin_300 not paid", log);
        Assert.Equal(0, user.coin);
        BillingManager2.Instance.PayNextPurchase();
        Run("click Buy 3");
        Assert.Equal(1000, user.coin);
        Run("click FreeCoin", "wait 0.2");
        // The free coin reward adds 30, taking 1000 to 1030.
        Assert.Equal(1030, user.coin);
    }

    [Fact]
    public void PaidAdRemovalDropsItsCellAndTheTitleButton()
    {
        // Before the store opens, the height is 520 plus 180 per cell for four cells, less 90,
        // which is 1150; opening the store adds 20, giving 1170.
        Assert.Equal(520 + 4 * 180 - 90, Height());
        Run("click Store", "click Buy 1");
        Assert.False(user.isRemovedAd);
        // Cells sit 180 apart from -150 downward, and the unpaid Buy 1 leaves all four in place.
        Assert.Equal(new[] { -150f, -330f, -510f, -690f }, CellYs());
        Assert.Equal(520 + 4 * 180 - 90 + 20, Height());

        BillingManager2.Instance.PayNextPurchase();
        Run("click Buy 1", "wait 0.1");
        Assert.True(user.isRemovedAd);
        string screen = Show();
        Assert.DoesNotContain("Remove Ads", screen);
        Assert.DoesNotContain("button RemoveAd\n", screen);
        Assert.Equal(new[] { -150f, -330f, -510f }, CellYs());
        // Dropping the ad cell removes one 180 step from the height, and the coin cells move up to
        // fill its positions.
        Assert.Equal(520 + 3 * 180 - 90 + 20, Height());

        Start();
        Assert.Equal(new[] { -150f, -330f, -510f }, CellYs());
        // After a restart the 20 added on opening is gone, leaving 520 + 3 * 180 - 90.
        Assert.Equal(520 + 3 * 180 - 90, Height());
    }

    [Fact]
    public void RestoreOnIosGivesBackOnlyPaidAdRemoval()
    {
        Application.platform = RuntimePlatform.IPhonePlayer;
        try
        {
            Start();
            // On iPhone the height has no -90 term, so it is 1240 instead of 1150, and a Restore
            // button is offered.
            Assert.Equal(520 + 4 * 180, Height());
            Run("click Store", "click Restore");
            Assert.False(user.isRemovedAd);
            BillingManager2.Instance.PayNextPurchase();
            Run("click Buy 2", "click Restore");
            Assert.Equal(300, user.coin);
            Assert.False(user.isRemovedAd);

            BillingManager2.Instance.PayNextPurchase();
            Run("click Buy 1");
            // Clearing the flag by hand lets Restore show that it grants the paid ad removal
            // again, while the coin count stays unchanged.
            user.isRemovedAd = false;
            Run("click Restore");
            Assert.True(user.isRemovedAd);
            Assert.Equal(300, user.coin);
        }
        finally
        {
            // Puts the platform back so other tests run as Android.
            Application.platform = RuntimePlatform.Android;
        }
    }

}
