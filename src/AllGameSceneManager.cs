using UnityEngine;

/// <summary>
/// Switches the screens: one root per NameScene, only the current one active. The OnEnable and
/// OnDisable of what lies under a root start and end rounds and refresh screens.
/// </summary>
public class AllGameSceneManager : MonoBehaviour
{
    #region Fields
    private static AllGameSceneManager _instance;

    /// <summary>
    /// MENU is the home screen under its other name.
    /// </summary>
    public enum NameScene { START, GAME, SKINS, CONTROLS, MENU = START }

    public static GameMode CurrentMode = GameMode.CLASSIC;

    [Header("Screen roots:")]
    public GameObject startSceneGO;
    public GameObject gameSceneGO;
    public GameObject skinsSceneGO;
    public GameObject controlsSceneGO;

    public NameScene currentNameScene = NameScene.START;
    public NameScene previousNameScene = NameScene.START;
    #endregion

    #region Singleton
    public static AllGameSceneManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<AllGameSceneManager>();
            }
            return _instance;
        }
    }

    private void Awake()
    {
        _instance = this;
    }

    private void Start()
    {
        UiFlyingGemPanel.Instance.ShowMoneyGO(currentNameScene);
    }
    #endregion

    #region Actions
    public void SwitchScene(NameScene nameScene)
    {
        if (nameScene != currentNameScene)
        {
            previousNameScene = currentNameScene;
        }
        currentNameScene = nameScene;

        // The old screens go first, so a round ends before the next screen reads its results.
        foreach (NameScene item in new[] { NameScene.START, NameScene.GAME, NameScene.SKINS, NameScene.CONTROLS })
        {
            if (item != nameScene) GetSceneGO(item).SetActive(false);
        }
        GetSceneGO(nameScene).SetActive(true);

        UiFlyingGemPanel.Instance.ShowMoneyGO(nameScene);
    }

    /// <summary>
    /// Goes back to the screen it came from; from the home screen it quits.
    /// </summary>
    public void BackScene()
    {
        if (currentNameScene == NameScene.START)
        {
            Application.Quit();
            return;
        }
        SwitchScene(previousNameScene);
    }

    private GameObject GetSceneGO(NameScene nameScene)
    {
        switch (nameScene)
        {
            case NameScene.GAME: return gameSceneGO;
            case NameScene.SKINS: return skinsSceneGO;
            case NameScene.CONTROLS: return controlsSceneGO;
            default: return startSceneGO;
        }
    }
    #endregion
}
