/*
 * Controls a debug overlay. Open, Close and the debug button toggle all set IsOpen and then show
 * or hide the target panel and the lock panel together. Text helpers write to a debug Text, and
 * the add-money button credits 10000 through CurrencyController.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiDebugPanel : MonoBehaviour
{
    public static UiDebugPanel _instance;

    public bool IsOpen { get; private set; }

    public GameObject lockPanel;
    public GameObject targetPanel;
    public Text debugText;
    public GameObject debugPanelGeneralGO;

    public static UiDebugPanel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<UiDebugPanel>();
            }
            return _instance;
        }
    }

    public void Awake()
    {
        _instance = this;

        // Activates the container object on Awake. The target and lock panels keep their scene
        // states until one of the open or close methods runs.
        debugPanelGeneralGO.SetActive(true);
    }

    public void SetActiveStates(bool value)
    {
        targetPanel.SetActive(value);
        lockPanel.SetActive(value);
    }

    public void Open()
    {
        IsOpen = true;
        SetActiveStates(IsOpen);
    }

    public void Close()
    {
        IsOpen = false;
        SetActiveStates(IsOpen);
    }

    public void OnClickDebugButton()
    {
        IsOpen = !IsOpen;
        SetActiveStates(IsOpen);
    }

    public void SetText(string value)
    {
        debugText.text = value;
    }

    public void AddText(string value, bool addNewLine = true)
    {
        // Appends rather than replaces; by default a newline follows the value.
        debugText.text += value;
        if (addNewLine)
        {
            debugText.text += "\n";
        }
    }

    public void ClearText()
    {
        debugText.text = string.Empty;
    }

    public void OnClickAddMoneyButton()
    {
        UpdateMyMoney();
    }

    public void UpdateMyMoney()
    {
        CurrencyController.CreditBalance(10000);
    }
}
