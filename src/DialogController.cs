using UnityEngine;

public enum DialogType
{
    DailyReward
}

/// <summary>
/// STACK shows the new dialog on top and leaves the dialogs under it open.
/// </summary>
public enum DialogShow
{
    STACK
}

/// <summary>
/// Shows dialogs on top of the screens: each ShowDialog instantiates the dialog's prefab as the last
/// child of this object, after the dialogs already open, so the newest is drawn on top.
/// </summary>
public class DialogController : MonoBehaviour
{
    private static DialogController _instance;

    [Header("Prefab of each DialogType:")]
    public GameObject dailyRewardDialogPrefab;

    #region Singleton
    public static DialogController instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<DialogController>();
            }
            return _instance;
        }
    }

    private void Awake()
    {
        _instance = this;
    }
    #endregion

    public void ShowDialog(DialogType type, DialogShow option)
    {
        // DailyReward and STACK are the only type and option: the dialogs already open stay under
        // the new one.
        GameObject dialogGO = Instantiate(dailyRewardDialogPrefab);
        dialogGO.transform.SetParent(transform);
        dialogGO.SetActive(true);
    }
}
