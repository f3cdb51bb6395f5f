/*
 * Checks that PopupManager's popupList records every opening of the setting popup, duplicates
 * included. Close removes only one entry, and closing a kind that isn't in the list changes
 * nothing.
 */
using Xunit;

public class PopupSceneTest : GameTest
{
    [Fact]
    public void OpenListCountsEachOpeningAndIgnoresClosedKinds()
    {
        Run("click Setting");
        PopupManager.instance.OnPopup(POPUP_KIND.SETTING);
        Run("click Setting");
        // Three entries of the same kind: two clicks and one direct OnPopup call.
        Assert.Equal(3, PopupManager.instance.popupList.Count);
        Run("click Close");
        Assert.Equal(new[] { POPUP_KIND.SETTING, POPUP_KIND.SETTING }, PopupManager.instance.popupList);

        // Releasing the continue popup would go to game over.
        PopupManager.instance.OffPopup(POPUP_KIND.CONTINUE);
        PopupManager.instance.OffPopup((int)POPUP_KIND.CONTINUE);
        Assert.Equal(SCENE_KIND.MAIN, SceneManager.instant.currentScene);
        Assert.Equal(2, PopupManager.instance.popupList.Count);
    }

}
