using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The skins screen: a tapped item is shown on the screen's character; an owned item is selected,
/// another one is offered for gems. The selection and the bought items are kept in a SkinStateData
/// that SaveItemsStates saves; PlayerManager dresses the player's rider from it.
/// </summary>
public class EquipmentUi : MonoBehaviour
{
    private static EquipmentUi _instance;

    [Header("The character shown on the skins screen:")]
    public Equipment equipment;
    [Header("Buy offer for an item not owned (opens UiBuyPanel):")]
    public GameObject buyButtonGO;
    public Text buyPriceText;

    /// <summary>
    /// The saved look and the bought items, loaded when the screen opens.
    /// </summary>
    private SkinStateData skinStateData;
    /// <summary>
    /// The last item tapped, bought by BuySelected.
    /// </summary>
    private ItemObject selectedItem;
    /// <summary>
    /// The look on the character, for the extras that Equipment adds to it.
    /// </summary>
    private Equipment.SetProfile previewProfile;

    #region Singleton
    public static EquipmentUi Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<EquipmentUi>();
            }
            return _instance;
        }
    }

    private void Awake()
    {
        _instance = this;
    }
    #endregion

    void OnEnable()
    {
        SetToBaseCharacter();
    }

    #region Public Methods
    /// <summary>
    /// Shows the item on the selected look. An owned item becomes the selection; otherwise the buy
    /// button offers it.
    /// </summary>
    public void SetCaseByType(ItemObject item)
    {
        selectedItem = item;
        item.state = IsBought(item);
        if (item.state)
        {
            Select(item);
        }
        ShowOnPreview();
        SetCase(item.type, item.index);
        BuyButtonSetActive(!item.state);
    }

    public void BuyButtonSetActive(bool value)
    {
        if (value)
        {
            buyPriceText.text = selectedItem.price.ToString();
        }
        buyButtonGO.SetActive(value);
    }

    /// <summary>
    /// Pays the offered item in gems and saves it as bought and selected. Short of gems, the panel
    /// that leads to the store opens instead.
    /// </summary>
    public void BuySelected()
    {
        int balance = CurrencyController.GetBalance();
        if (balance < selectedItem.price)
        {
            UiGoToStorePanel.Instance.OnOpen();
            return;
        }

        CurrencyController.SetBalance(balance - selectedItem.price);
        GetBoughtIndexes(selectedItem.type).Add(selectedItem.index);
        SetCaseByType(selectedItem);
        SaveItemsStates();
    }

    public void SaveItemsStates()
    {
        PlayerInfo.Instance.SetSkinsStates(skinStateData);
    }

    /// <summary>
    /// Drops what was not saved and shows the saved look again.
    /// </summary>
    public void SetToBaseCharacter()
    {
        skinStateData = PlayerInfo.Instance.GetSkinsStates();
        ShowOnPreview();
        BuyButtonSetActive(false);
    }
    #endregion

    #region Private Methods
    bool IsBought(ItemObject item)
    {
        return item.state || item.price <= 0 || SelectedIndex(item.type) == item.index
            || (item.isSpecialItem && Prefs.isWasReceivedSpecialItem)
            || GetBoughtIndexes(item.type).Contains(item.index);
    }

    /// <summary>
    /// A colour item also gives the trail colour: the colour of its own Image.
    /// </summary>
    void Select(ItemObject item)
    {
        SelectedIndex(item.type) = item.index;

        Image image = item.GetComponent<Image>();
        if (item.type == ItemObjectType.COLOUR && image != null)
        {
            Color32 color = image.color;
            SkinStateData.RGBAColor rgbaColor = new SkinStateData.RGBAColor();
            rgbaColor.r = color.r;
            rgbaColor.g = color.g;
            rgbaColor.b = color.b;
            rgbaColor.a = color.a;
            skinStateData.skinItemsSelected.rgbaColor = rgbaColor;
        }
    }

    void ShowOnPreview()
    {
        SkinStateData.SkinItemsSelected selected = skinStateData.skinItemsSelected;
        SetCase(ItemObjectType.WEAPON, selected.weaponIndex);
        SetCase(ItemObjectType.GARMENT, selected.garmentIndex);
        SetCase(ItemObjectType.TATTO, selected.tattoIndex);
        SetCase(ItemObjectType.COLOUR, selected.colourIndex);
    }

    void SetCase(ItemObjectType type, int index)
    {
        switch (type)
        {
            case ItemObjectType.WEAPON: equipment.SetPike(index); previewProfile.weaponIndex = index; break;
            case ItemObjectType.GARMENT: equipment.SetGarment(index); previewProfile.garmentIndex = index; break;
            case ItemObjectType.TATTO: equipment.SetTattos(index); previewProfile.tattoIndex = index; break;
            default: equipment.SetCase(index, equipment.coloursList); break;
        }
        equipment.SetCaseAddition(previewProfile);
    }

    ref int SelectedIndex(ItemObjectType type)
    {
        SkinStateData.SkinItemsSelected selected = skinStateData.skinItemsSelected;
        switch (type)
        {
            case ItemObjectType.WEAPON: return ref selected.weaponIndex;
            case ItemObjectType.GARMENT: return ref selected.garmentIndex;
            case ItemObjectType.TATTO: return ref selected.tattoIndex;
            default: return ref selected.colourIndex;
        }
    }

    List<int> GetBoughtIndexes(ItemObjectType type)
    {
        switch (type)
        {
            case ItemObjectType.WEAPON: return skinStateData.boughtWeaponIndexes;
            case ItemObjectType.GARMENT: return skinStateData.boughtGarmentIndexes;
            case ItemObjectType.TATTO: return skinStateData.boughtTattoIndexes;
            default: return skinStateData.boughtColourIndexes;
        }
    }
    #endregion
}
