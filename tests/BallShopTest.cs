/*
 * Opens the ball shop through scripted steps and checks its cells, equipping a skin and the paid
 * draw. Cell state is read through the BallSkinCell objects, and the outcome through the saved
 * user data. Owned skins and coins are set straight on GameDataManager.userInfoCache before the
 * steps run.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BallShopTest : GameTest
{
    static BallSkinCell[] Cells()
    {
        return Object.FindObjectsOfType<BallSkinCell>();
    }

    static int[] InUse()
    {
        // Gives the cell indexes whose cell both reports IsUsing and shows its check icon, so a
        // cell counts only when the two agree.
        return Cells().Where(c => c.IsUsing && c.checkIcon.activeSelf).Select(c => Get<int>(c, "_cellIdx")).ToArray();
    }

    [Fact]
    public void ShopShowsSkinsEquipsAndDraws()
    {
        List<int> owned = GameDataManager.userInfoCache.havingBallList;
        // Owning skins 4 and 14 gives their cells grade colors other than the first. An unowned
        // cell such as 1 shows the lock sprite, no grade text and a disabled button.
        owned.AddRange(new[] { 4, 14 });
        Run("click Shop", "wait 1");
        BallSkinCell[] cells = Cells();
        Assert.Equal(105, cells.Length);
        Assert.Equal(new[] { 0 }, InUse());
        Assert.Equal("COMMON", cells[0].gradeTxt.text);
        Assert.Equal(cells[0].colors[0], cells[0].gradeTxt.color);
        Assert.Equal(cells[4].colors[1], cells[4].gradeTxt.color);
        Assert.Equal(cells[14].colors[2], cells[14].gradeTxt.color);
        Assert.Same(cells[1].lockSprite, cells[1].skinImage.sprite);
        Assert.Equal("", cells[1].gradeTxt.text);
        Assert.False(cells[1].button.interactable);

        Run("click SkinCell 2");
        Assert.Equal(4, GameDataManager.userInfoCache.playerSpriteIndex);
        Assert.Equal("ball_4", GameManager.instant.player.psManager.playerSR.sprite.name);
        Assert.Equal(new[] { 4 }, InUse());
        Assert.Contains("sprite ball_4 0.0 2.0", Run("back", "wait 0.5", "show"));
        // After Start runs again, the player must still show ball_4, so the equipped skin is kept
        // across a restart.
        Start();
        Assert.Contains("sprite ball_4 0.0 2.0", Show());

        string screen = Run("click Shop", "wait 1", "click Draw", "show");
        Assert.Contains("popups: SOTRE", screen);
        Assert.Contains("text StoreTitle: Not enough gems", screen);
        // Closing clears that title, so the next opening is the plain store.
        Assert.Contains("text StoreTitle: Store\n", Run("click Close", "back", "click Store", "show"));
        Run("click Close", "click Shop", "wait 1");
        // 150 coins pay for one draw. The check below expects 50 left, so a draw costs 100.
        GameDataManager.userInfoCache.coin = 150;
        Run("click Draw", "wait 0.9", "back");
        int drawn = GameDataManager.userInfoCache.playerSpriteIndex;
        Assert.DoesNotContain(drawn, new[] { 0, 4, 14 });
        Assert.Contains(drawn, GameDataManager.userInfoCache.havingBallList);
        Assert.Equal(50, GameDataManager.userInfoCache.coin);
        // Back is ignored until the draw clip's EndGacha at 2 s.
        Assert.Equal(BALLSHOP_STATE.GACHA, BallShop.instance.state);
        Run("wait 1.2", "back");
        Assert.Equal(BALLSHOP_STATE.LIST, BallShop.instance.state);
        Assert.Equal(new[] { drawn }, InUse());
    }

    [Fact]
    public void DrawGivesOnlyUnownedSkins()
    {
        List<int> owned = GameDataManager.userInfoCache.havingBallList;
        // Index 0 must already be owned, since the 101 indexes added here plus three draws can
        // reach 105 only with it. That leaves 3, 57 and 104 as the only skins the three draws the
        // 300 coins pay for can give.
        owned.AddRange(Enumerable.Range(1, 104).Except(new[] { 3, 57, 104 }));
        GameDataManager.userInfoCache.coin = 300;
        Run("click Shop", "wait 1");
        foreach (int seed in new[] { 1, 2, 3 })
        {
            int[] before = owned.ToArray();
            Run("seed " + seed, "click Draw", "wait 2.1", "back");
            Assert.DoesNotContain(GameDataManager.userInfoCache.playerSpriteIndex, before);
        }
        Assert.Equal(105, owned.Distinct().Count());
        // With every skin owned, the draw does nothing.
        GameDataManager.userInfoCache.coin = 100;
        Run("click Draw", "wait 2.1");
        Assert.Equal(BALLSHOP_STATE.LIST, BallShop.instance.state);
        Assert.Equal(100, GameDataManager.userInfoCache.coin);
    }

    [Fact]
    public void LockedSkinIsNotEquipped()
    {
        Run("click Shop", "wait 1");
        // The button is off; the cell's own guard must hold even if it fires.
        Cells()[7].button.onClick.Invoke();
        Assert.Equal(0, GameDataManager.userInfoCache.playerSpriteIndex);
        Assert.Equal(new[] { 0 }, InUse());
    }
}
