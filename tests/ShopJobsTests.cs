// Job tests of the gem rewards and spending: daily reward, skins, store.
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Cell = CellDailyReward.StateDailyRewardCell;

/// <summary>
/// Drives the game through Jobs scripts of clicks and waits, checking the gem balance from
/// CurrencyController after each step. The daily reward test claims day one, backdates the stored
/// claim date and relaunches from the returned save to claim day two. The skins test previews, buys
/// and fails to buy items from a set balance, then starts a round to check the owned weapon is
/// worn. The store test checks that gems and no-ads are credited only when IapManager delivers a
/// purchase.
/// </summary>
public class ShopJobsTests
{
    [Fact] // 11
    public void DailyRewardDialogShowsTheStreakAndClaimFliesItsGemsToTheBalance()
    {
        string save = Jobs.Launch("daily");
        DailyRewardDialog dialog = Jobs.Find<DailyRewardDialog>();
        Assert.Equal(7, dialog.cellDailyRewardList.Count);
        // A first launch starts the streak at day one, so only the first of the seven cells is
        // TODAY and the rest are CLOSE.
        Assert.Equal(new[] { Cell.TODAY, Cell.CLOSE, Cell.CLOSE, Cell.CLOSE, Cell.CLOSE, Cell.CLOSE, Cell.CLOSE },
            dialog.cellDailyRewardList.Select(c => c.stateDailyRewardCell));
        Assert.True(dialog.cellDailyRewardList[0].stateDailyRewardCellGameObjectList.Single(s => s.stateDailyRewardCell == Cell.TODAY).gameObject.activeSelf);
        Jobs.Run("click DailyRewardDialog.Claim", "wait 3");
        // Equality with Prices[0] holds only if the launch leaves the balance at zero, and wait 3
        // gives the gems time to land and the dialog time to close.
        Assert.Equal(dialog.Prices[0], CurrencyController.GetBalance());
        Assert.Null(Jobs.Find<DailyRewardDialog>());

        // Moving the last claim back one day in UTC makes the relaunch see the next day, so day
        // one turns OPEN and day two TODAY.
        Prefs.dailyRewardLastDate = Convert.ToString(DateTime.UtcNow.AddDays(-1));
        Jobs.Relaunch(save);
        dialog = Jobs.Find<DailyRewardDialog>();
        Assert.Equal(new[] { Cell.OPEN, Cell.TODAY, Cell.CLOSE }, dialog.cellDailyRewardList.Take(3).Select(c => c.stateDailyRewardCell));
        Jobs.Run("click DailyRewardDialog.Claim", "wait 3");
        Assert.Equal(dialog.Prices[0] + dialog.Prices[1], CurrencyController.GetBalance());
    }

    [Fact] // 12
    public void SkinsPreviewBuyOrOfferStoreRefreshAndDressTheNextRound()
    {
        Jobs.Launch("skins");
        // With 700 gems, Weapon1 can be bought and what remains cannot pay for Weapon2.
        CurrencyController.SetBalance(700);
        Jobs.Run("click UiHome.OnClickSkins");
        EquipmentUi ui = EquipmentUi.Instance;
        Jobs.Run("click UiSkin.OnGarmentButton", "click Garment1/ItemObject.OnClickItem");
        Assert.True(ui.equipment.garmentsList[1].gameObject.activeSelf);
        Assert.True(ui.buyButtonGO.activeSelf);
        // An unowned garment is put on the preview, and its price of 400 shows on the buy button.
        Assert.Equal("400", ui.buyPriceText.text);
        Jobs.Run("click UiSkin.OnClickRefresh");
        Assert.False(ui.equipment.garmentsList[1].gameObject.activeSelf);

        Jobs.Run("click UiSkin.OnWeaponButton", "click Weapon1/ItemObject.OnClickItem", "click UiBuyPanel.OnClickBuy");
        Assert.True(UiBuyPanel.Instance.gameObject.activeSelf);
        Jobs.Run("click UiBuyPanel.OnClickBuyYes");
        // The drop from 700 to 200 means Weapon1 cost 500, and owning it hides the buy button and
        // selects weapon index 1.
        Assert.Equal(200, CurrencyController.GetBalance());
        Assert.False(ui.buyButtonGO.activeSelf);
        Assert.Equal(1, PlayerInfo.Instance.GetSkinsStates().skinItemsSelected.weaponIndex);

        Jobs.Run("click Weapon2/ItemObject.OnClickItem", "click UiBuyPanel.OnClickBuy", "click UiBuyPanel.OnClickBuyYes");
        // With 200 gems Weapon2 can't be bought, so the go-to-store panel opens, the balance stays
        // the same and pike 2 still shows on the preview.
        Assert.True(UiGoToStorePanel.Instance.targetPanel.activeSelf);
        Assert.Equal(200, CurrencyController.GetBalance());
        Assert.True(ui.equipment.pikesList[2].gameObject.activeSelf);
        Jobs.Run("click UiGoToStorePanel.OnGoToStore");
        Assert.True(UiStore.Instance.gameObject.activeSelf);
        Jobs.Run("click UiStore.OnClickHome", "click UiSkin.OnClickRefresh");
        Assert.True(ui.equipment.pikesList[1].gameObject.activeSelf);
        Assert.False(ui.equipment.pikesList[2].gameObject.activeSelf);

        Jobs.Run("click UiSkin.OnClickHome");
        // The purchase carries into a classic round: the profile, the equipped pike and the
        // visible pike all use index 1.
        Rider player = Jobs.Play(GameMode.CLASSIC);
        Assert.Equal(1, player.riderDataEntity.setProfile.weaponIndex);
        Assert.Equal(1, player.equipment.pike.weaponIndex);
        Assert.True(player.equipment.pikesList[1].gameObject.activeSelf);
    }

    [Fact] // 13
    public void StorePurchasesGoThroughUnpaidBillingAndDeliveredOnesCreditGemsOrNoAds()
    {
        Jobs.Launch("store");
        Jobs.Run("click UiHome.OnClickStore");
        UiStore store = UiStore.Instance;
        Assert.True(store.gameObject.activeSelf);
        Assert.True(store.itemNoAds.interactable);
        // Run returns the job log, and clicking a gem pack only reaches billing, which reports not
        // paid, leaves the close button usable and credits nothing.
        Assert.Contains("not paid", Jobs.Run("click UiStore.OnBuy40000gmes"));
        Assert.True(store.XButton.interactable);
        Assert.Equal(0, CurrencyController.GetBalance());

        // Only delivery credits: the gem product takes the balance from 0 to 40000, and the no-ads
        // product sets Prefs.noads and disables its store item.
        IapManager.Instance.DeliverPurchaseForTest(IapManager.PRODUCT_40000_GEMS);
        Assert.Equal(40000, CurrencyController.GetBalance());
        IapManager.Instance.DeliverPurchaseForTest(IapManager.PRODUCT_NO_ADS);
        Assert.True(Prefs.noads);
        Assert.False(store.itemNoAds.interactable);

        Jobs.Run("click UiStore.OnClickShopButtonRestore");
        Assert.True(store.XButton.interactable);
        Jobs.Run("click UiStore.OnClickHome");
        Assert.False(store.gameObject.activeSelf);
    }
}
