/*
 * Prompt that offers a trip to the store. Awake caches the instance and hides this object. OnOpen
 * and OnClose show or hide targetPanel together with its blocking lockPanel, and OnGoToStore
 * closes both before opening the store popup.
 */
using UnityEngine;

public class UiGoToStorePanel : MonoBehaviour {
    public static UiGoToStorePanel _instance;

    public static UiGoToStorePanel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<UiGoToStorePanel>();
            }
            return _instance;
        }
    }

    public GameObject lockPanel;
    public GameObject targetPanel;

    public void Awake()
    {
        _instance = this;
        gameObject.SetActive(false);
    }

    public void OnOpen()
    {
        targetPanel.SetActive(true);
        lockPanel.SetActive(true);
    }

    public void OnClose()
    {
        targetPanel.SetActive(false);
        lockPanel.SetActive(false);
    }

    public void OnGoToStore()
    {
        targetPanel.SetActive(false);
        lockPanel.SetActive(false);
        AllGamePopUpManager.Instance.OpenPopUp(AllGamePopUpManager.NamePopUp.STORE);
    }
}
