/*
 * Holds an item's type, index, price, names and flags, and passes itself to
 * EquipmentUi.Instance.SetCaseByType when clicked.
 */
using UnityEngine;

public class ItemObject : MonoBehaviour {

    public ItemObjectType type;
    public int index;
    public int price;
    public string nameItem;
    public string nameSet;
    public bool state;
    public bool isSpecialItem;

    public void OnClickItem()
    {
        EquipmentUi.Instance.SetCaseByType(this);
    }

}
