using UnityEngine;
using Xunit;

public class PopupSceneTest : GameTest
{
    [Fact]
    public void OpenListCountsEachOpeningAndIgnoresClosedKinds()
    {
        Run("click Setting");
        PopupManager.instance.OnPopup(POPUP_KIND.SETTING);
        Run("click Setting");
        Assert.Equal(3, PopupManager.instance.popupList.Count);
        Run("click Close");
        Assert.Equal(new[] { POPUP_KIND.SETTING, POPUP_KIND.SETTING }, PopupManager.instance.popupList);

        // Releasing the continue popup would go to game over.
        PopupManager.instance.OffPopup(POPUP_KIND.CONTINUE);
        PopupManager.instance.OffPopup((int)POPUP_KIND.CONTINUE);
        Assert.Equal(SCENE_KIND.MAIN, SceneManager.instant.currentScene);
        Assert.Equal(2, PopupManager.instance.popupList.Count);
    }

    [Fact]
    public void ChangeSceneReleasesTheOldAndInitsTheNew()
    {
        Run("click PlayEndless", "wait 1");
        Climb(4);
        Assert.True(Camera.main.transform.position.y > 5f);
        Run("click Pause", "click Home", "wait 0.1");
        Assert.Equal(new Vector3(0, 0, -10), Camera.main.transform.position);
        Assert.False(GameManager.instant.camMove.enabled);
        Assert.False(GameManager.instant.gameObject.activeSelf);
        Assert.Contains("scene: MAIN", Show());
        // The title's Init lets a new game start again.
        Assert.Contains("scene: INGAME", Run("click PlayEndless", "wait 1", "show"));
    }
}
