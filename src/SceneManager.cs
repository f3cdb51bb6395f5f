/*
 * Switches between scene roots stored in a SCENE_KIND-to-Transform dictionary, each carrying an
 * ISCene component. PreInit sets the static instance, calls PreInit on every scene and hides them,
 * then shows and initializes the start scene. A change releases and hides the current scene before
 * showing and initializing the next one.
 */
using UnityEngine;

public class SceneManager : MonoBehaviour
{
    public static SceneManager instant;
    public SceneDictionary sceneDic;
    public SCENE_KIND startScene;
    public SCENE_KIND currentScene;

    public void PreInit()
    {
        instant = this;
        foreach (var kinds in sceneDic)
        {
            kinds.Value.GetComponent<ISCene>().PreInit();
            kinds.Value.gameObject.SetActive(false);
        }

        // Only the start scene gets Init here; the other scenes get Init on their first
        // ChangeScene.
        sceneDic[startScene].gameObject.SetActive(true);
        sceneDic[startScene].GetComponent<ISCene>().Init();

        currentScene = startScene;
    }

    public void ChangeScene(SCENE_KIND sceneKind)
    {
        // Switching to the scene already shown still runs Release and then Init, which restarts
        // it.
        sceneDic[currentScene].GetComponent<ISCene>().Release();
        sceneDic[currentScene].gameObject.SetActive(false);

        currentScene = sceneKind;

        sceneDic[currentScene].gameObject.SetActive(true);
        sceneDic[currentScene].GetComponent<ISCene>().Init();
    }
    /// <summary>
    /// Same steps as the SCENE_KIND overload, with the int cast straight to SCENE_KIND.
    /// </summary>
    public void ChangeScene(int _sceneKind)
    {
        SCENE_KIND _scene = (SCENE_KIND)_sceneKind;

        sceneDic[currentScene].GetComponent<ISCene>().Release();
        sceneDic[currentScene].gameObject.SetActive(false);

        currentScene = _scene;

        sceneDic[currentScene].gameObject.SetActive(true);
        sceneDic[currentScene].GetComponent<ISCene>().Init();
    }

    /// <summary>
    /// Back key: quits from the main menu, opens the stop popup in game, returns to the main menu
    /// from game over and hands off to the ball shop. Other scenes ignore it.
    /// </summary>
    public void OnPressedBackKey()
    {
        switch (currentScene)
        {
            case SCENE_KIND.MAIN:
                Application.Quit();
                break;
            case SCENE_KIND.INGAME:
                PopupManager.instance.OnPopup(POPUP_KIND.STOP);
                break;
            case SCENE_KIND.GAME_OVER:
                instant.ChangeScene(SCENE_KIND.MAIN);
                break;
            case SCENE_KIND.BALL_SHOP:
                BallShop.instance.OnPressedBackKey();
                break;
        }

    }
}
