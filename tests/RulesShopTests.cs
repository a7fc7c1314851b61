/*
 * Drives the home, skin and store screens of a launched game through Click paths and direct calls.
 * It then reads the results back from the saved skin state, the currency balance and Prefs. The
 * helpers map an ItemObjectType to its bought list and selected index in SkinStateData, find a
 * shown ItemObject, and tell which pike the preview shows. Tests that restart take the save string
 * from Launch and pass it back to Launch; the interstitial test builds a DelayManager alone over
 * in-memory prefs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Gems and what they buy: skins bought with enough or too few gems, owned items selected, the
/// saved look restored; delivered store purchases; interstitial pacing and no-ads; the balance
/// kept across launches.
/// </summary>
[Collection("Rules")]
public class RulesShopTests : RulesTestBase
{
    /// <summary>
    /// WEAPON, GARMENT and TATTO have their own lists, while COLOUR and any other type fall to
    /// boughtColourIndexes.
    /// </summary>
    static List<int> Bought(SkinStateData s, ItemObjectType type)
    {
        switch (type)
        {
            case ItemObjectType.WEAPON: return s.boughtWeaponIndexes;
            case ItemObjectType.GARMENT: return s.boughtGarmentIndexes;
            case ItemObjectType.TATTO: return s.boughtTattoIndexes;
            default: return s.boughtColourIndexes;
        }
    }

    /// <summary>
    /// Uses the same mapping for the selected index, with the default branch returning colourIndex.
    /// </summary>
    static int Selected(SkinStateData s, ItemObjectType type)
    {
        SkinStateData.SkinItemsSelected selected = s.skinItemsSelected;
        switch (type)
        {
            case ItemObjectType.WEAPON: return selected.weaponIndex;
            case ItemObjectType.GARMENT: return selected.garmentIndex;
            case ItemObjectType.TATTO: return selected.tattoIndex;
            default: return selected.colourIndex;
        }
    }

    /// <summary>
    /// Single throws unless exactly one ItemObject matches, and FindObjectsOfType returns active
    /// objects only, so the skin screen has to be open.
    /// </summary>
    static ItemObject Item(ItemObjectType type, int index)
    {
        return Object.FindObjectsOfType<ItemObject>().Single(i => i.type == type && i.index == index);
    }

    static SkinStateData SavedSkins()
    {
        return PlayerInfo.Instance.GetSkinsStates();
    }

    /// <summary>
    /// An index counts as previewed when that pike of the preview equipment is active.
    /// </summary>
    static bool Previewed(int weaponIndex)
    {
        return EquipmentUi.Instance.equipment.pikesList[weaponIndex].gameObject.activeSelf;
    }

    #region Skins
    [Theory]
    [InlineData(1000, true)]
    [InlineData(999, false)]
    public void BuyingSpendsThePriceOnlyWhenTheBalanceAllows(int balance, bool bought)
    {
        Launch();
        Click("UiHome.OnClickSkins");
        CurrencyController.SetBalance(balance);

        // Weapon 2 costs 1000, so 1000 gems buy it down to a balance of 0, while 999 leave the
        // balance untouched.
        Click("Weapon2/ItemObject.OnClickItem");
        Assert.True(EquipmentUi.Instance.buyButtonGO.activeSelf);
        Assert.Equal("1000", EquipmentUi.Instance.buyPriceText.text);
        Click("UiBuyPanel.OnClickBuyYes");

        // A purchase records index 2, selects it and previews it with the buy button hidden. A
        // failed one keeps weapon 0 and opens the store prompt panel.
        SkinStateData saved = SavedSkins();
        Assert.Equal(bought ? 0 : balance, CurrencyController.GetBalance());
        Assert.Equal(bought, saved.boughtWeaponIndexes.Contains(2));
        Assert.Equal(bought ? 2 : 0, saved.skinItemsSelected.weaponIndex);
        Assert.Equal(!bought, UiGoToStorePanel.Instance.targetPanel.activeSelf);
        Assert.Equal(bought, Previewed(2) && !EquipmentUi.Instance.buyButtonGO.activeSelf);
    }

    /// <summary>
    /// Rows: garment 0 is selected with nothing bought; weapon 3 needs a purchase, else it is
    /// offered at 1500; weapon 12 needs the special-item flag, else 6000; colour 1, once bought, is
    /// selected.
    /// </summary>
    [Theory]
    [InlineData(ItemObjectType.GARMENT, 0, false, false, true, null)]
    [InlineData(ItemObjectType.WEAPON, 3, true, false, true, null)]
    [InlineData(ItemObjectType.WEAPON, 3, false, false, false, "1500")]
    [InlineData(ItemObjectType.WEAPON, 12, false, true, true, null)]
    [InlineData(ItemObjectType.WEAPON, 12, false, false, false, "6000")]
    [InlineData(ItemObjectType.COLOUR, 1, true, false, true, null)]
    public void TappedItemIsSelectedOnlyWhenOwnedElseOfferedForItsPrice(ItemObjectType type, int index, bool boughtBefore, bool specialReceived, bool selected, string price)
    {
        Launch();
        SkinStateData skins = SavedSkins();
        int before = Selected(skins, type);
        // Ownership is written straight into the saved state before the skin screen opens.
        if (boughtBefore) Bought(skins, type).Add(index);
        PlayerInfo.Instance.SetSkinsStates(skins);
        Prefs.isWasReceivedSpecialItem = specialReceived;
        Click("UiHome.OnClickSkins");

        ItemObject item = Item(type, index);
        item.OnClickItem();
        Assert.Equal(!selected, EquipmentUi.Instance.buyButtonGO.activeSelf);
        if (price != null) Assert.Equal(price, EquipmentUi.Instance.buyPriceText.text);
        // The selection is read back after leaving through home, and a tap that did not select
        // leaves the earlier index.
        Click("UiSkin.OnClickHome");

        skins = SavedSkins();
        Assert.Equal(selected ? index : before, Selected(skins, type));
        if (type == ItemObjectType.COLOUR)
        {
            // The saved colour must match the item's Image colour as 0–255 bytes; the (int) cast
            // on the first element makes both arrays int[].
            Color32 colour = item.GetComponent<Image>().color;
            SkinStateData.RGBAColor rgba = skins.skinItemsSelected.rgbaColor;
            Assert.Equal(new[] { (int)colour.r, colour.g, colour.b, colour.a }, new[] { rgba.r, rgba.g, rgba.b, rgba.a });
        }
    }

    [Fact]
    public void RefreshDropsTheUnsavedLookAndTheSavedLookSurvivesARestart()
    {
        string save = Launch();
        SkinStateData skins = SavedSkins();
        skins.boughtWeaponIndexes.Add(3);
        PlayerInfo.Instance.SetSkinsStates(skins);
        Click("UiHome.OnClickSkins");

        // Weapon 3 is owned, so a tap previews it. Refresh then returns the preview to weapon 0,
        // and home saves 0.
        Click("Weapon3/ItemObject.OnClickItem");
        Assert.True(Previewed(3));
        Click("UiSkin.OnClickRefresh");
        Assert.True(Previewed(0) && !Previewed(3));
        Click("UiSkin.OnClickHome");
        Assert.Equal(0, SavedSkins().skinItemsSelected.weaponIndex);

        // Selected again and saved through home, weapon 3 survives a relaunch from the save and is
        // previewed in place of weapon 0.
        Click("UiHome.OnClickSkins");
        Click("Weapon3/ItemObject.OnClickItem");
        Click("UiSkin.OnClickHome");
        Launch(save);
        Assert.Equal(3, SavedSkins().skinItemsSelected.weaponIndex);
        Click("UiHome.OnClickSkins");
        Assert.True(Previewed(3) && !Previewed(0));
    }

    [Fact]
    public void PreviewShowsOnlyTheExtrasThatTheRoundShowsForThatLook()
    {
        Launch();
        Click("UiHome.OnClickSkins");
        List<Transform> extras = EquipmentUi.Instance.equipment.additionsList;
        // Opening the skin screen shows no extras, and Tattoo 0 then shows exactly extra 2.
        Assert.DoesNotContain(extras, e => e.gameObject.activeSelf);

        Click("Tattoo0/ItemObject.OnClickItem");
        Assert.Equal(new[] { 2 }, Enumerable.Range(0, extras.Count).Where(i => extras[i].gameObject.activeSelf));
    }
    #endregion

    #region Store, ads, balance
    [Theory]
    [InlineData(IapManager.PRODUCT_NO_ADS, 0, true)]
    [InlineData(IapManager.PRODUCT_10000_GEMS, 10000, false)]
    [InlineData(IapManager.PRODUCT_40000_GEMS, 40000, false)]
    [InlineData(IapManager.PRODUCT_90000_GEMS, 90000, false)]
    [InlineData(IapManager.PRODUCT_250000_GEMS, 250000, false)]
    [InlineData(IapManager.PRODUCT_500000_GEMS, 500000, false)]
    [InlineData(IapManager.PRODUCT_1000000_GEMS, 1000000, false)]
    [InlineData("unknown_product", 0, false)]
    public void DeliveredPurchaseCreditsItsProductAndUnlocksTheStore(string productId, int gems, bool noads)
    {
        Launch();
        Click("UiHome.OnClickStore");
        UiStore store = UiStore.Instance;
        // The store buttons are disabled first, so the check on XButton shows the delivery
        // enabling them again.
        store.SetActiveButtons(false);
        CurrencyController.SetBalance(5);

        // Each gem pack adds its count to the balance of 5, while no-ads sets Prefs.noads and
        // disables its item. An unknown id adds nothing, and XButton is interactable again in
        // every row.
        IapManager.Instance.DeliverPurchaseForTest(productId);

        Assert.Equal(5 + gems, CurrencyController.GetBalance());
        Assert.Equal(noads, Prefs.noads);
        Assert.Equal(!noads, store.itemNoAds.interactable);
        Assert.True(store.XButton.interactable);
    }

    [Theory]
    [InlineData("OnBuyNoAds")]
    [InlineData("OnBuy1000000gmes")]
    [InlineData("OnClickShopButtonRestore")]
    public void UnpaidPurchaseOrRestoreGivesNothingAndUnlocksTheStore(string button)
    {
        Launch();
        Click("UiHome.OnClickStore");
        CurrencyController.SetBalance(5);

        // A click with no delivered payment must leave the balance at 5, noads off and both
        // buttons usable.
        Click("UiStore." + button);

        Assert.Equal(5, CurrencyController.GetBalance());
        Assert.False(Prefs.noads);
        Assert.True(UiStore.Instance.XButton.interactable);
        Assert.True(UiStore.Instance.itemNoAds.interactable);
    }

    [Theory]
    [InlineData(false, 59f, false)]
    [InlineData(false, 61f, true)]
    [InlineData(true, 61f, false)]
    public void InterstitialWaitsItsDelayAndNeverComesAfterNoAds(bool noads, float seconds, bool available)
    {
        // Engine time is fresh and prefs are in memory only, so the DelayManager built next starts
        // its wait from zero.
        Engine.Reset();
        MemoryPrefs();
        Prefs.noads = noads;
        DelayManager delay = new GameObject("DelayManager (test)").AddComponent<DelayManager>();

        // The delay ends between 59 and 61 s, and with noads set the ad stays unavailable even at
        // 61 s.
        Engine.Run(seconds);
        Assert.Equal(available, delay.isAvailable);

        // Reset starts the wait again, so isAvailable is false straight after it.
        delay.Reset();
        Assert.False(delay.isAvailable);
    }

    [Theory]
    [InlineData(false, 42)]
    [InlineData(true, 350)]
    public void BalanceIsSavedOnEveryChangeAndReloadedAtLaunch(bool credit, int expected)
    {
        string save = Launch();
        // Each change is expected to be saved: crediting 250 on 100 reloads as 350, and setting 42
        // reloads as 42.
        CurrencyController.SetBalance(100);
        if (credit) CurrencyController.CreditBalance(250);
        else CurrencyController.SetBalance(42);
        Launch(save);

        Assert.Equal(expected, CurrencyController.GetBalance());
    }
    #endregion
}
