/*
 * Purchase confirmation dialog. OnClickBuy shows this panel together with a blocking lockPanel,
 * and both No and Yes hide the pair again. Yes then asks EquipmentUi to buy the item it has
 * selected.
 */
using UnityEngine;

public class UiBuyPanel : MonoBehaviour
{
    public static UiBuyPanel _instance;

    public static UiBuyPanel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<UiBuyPanel>();
            }
            return _instance;
        }
    }

    public GameObject lockPanel;

    public void OnClickBuy()
    {
        gameObject.SetActive(true);
        lockPanel.SetActive(true);
    }

    public void OnClickBuyNo()
    {
        gameObject.SetActive(false);
        lockPanel.SetActive(false);
    }

    public void OnClickBuyYes()
    {
        gameObject.SetActive(false);
        lockPanel.SetActive(false);

        EquipmentUi.Instance.BuySelected();
    }
}
