using UnityEngine;

/// <summary>
/// Shows one pop-up at a time over the screens (the store) and hides it again.
/// </summary>
public class AllGamePopUpManager : MonoBehaviour
{
    private static AllGamePopUpManager _instance;

    public enum NamePopUp
    {
        NONE,
        STORE
    }

    [Header("Pop-ups (UiStore's object for STORE):")]
    public GameObject storePopUpGO;

    public NamePopUp currentPopUp = NamePopUp.NONE;

    #region Singleton
    public static AllGamePopUpManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<AllGamePopUpManager>();
            }
            return _instance;
        }
    }

    private void Awake()
    {
        _instance = this;

        // Every pop-up starts hidden.
        storePopUpGO.SetActive(false);
    }
    #endregion

    /// <summary>
    /// Hides the pop-up that is open, then shows the one asked for (UiStore refreshes in its
    /// OnEnable).
    /// </summary>
    public void OpenPopUp(NamePopUp namePopUp)
    {
        ClosePopUp();

        GameObject popUpGO = GetPopUpGO(namePopUp);
        if (popUpGO != null)
        {
            popUpGO.SetActive(true);
            currentPopUp = namePopUp;
        }
    }

    public void ClosePopUp()
    {
        GameObject popUpGO = GetPopUpGO(currentPopUp);
        if (popUpGO != null)
        {
            popUpGO.SetActive(false);
        }
        currentPopUp = NamePopUp.NONE;
    }

    GameObject GetPopUpGO(NamePopUp namePopUp)
    {
        switch (namePopUp)
        {
            case NamePopUp.STORE:
                return storePopUpGO;
            default:
                return null;
        }
    }
}
