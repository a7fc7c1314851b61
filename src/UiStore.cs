/*
 * Store popup that hands every purchase button off to IapManager. Before each request, the close
 * button is disabled. Start subscribes to three IapManager callbacks: success, failure, and not
 * initialised. Each of them re-enables the close button. A successful purchase is matched against
 * the product constants and either sets the no-ads flag or credits gems. On each enable, the
 * scroll view resets to its left end after 0.5 s, the no-ads item is refreshed, and the restore
 * item is hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiStore : MonoBehaviour {
	public static UiStore _instance;
	public Button XButton;
	
	public static UiStore Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<UiStore>();
			}
			return _instance;
		}
	}
	
	public void OnClickHome()
	{
		AllGamePopUpManager.Instance.ClosePopUp();
	}
	
	public Button itemNoAds;
	public GameObject ShopItemRestore;
	public ScrollRect scrollRect;
	
	public void OnEnable()
	{
		StartCoroutine(UpdateScrollRect());
		UpdateItemNoAds();
		UpdateItemRestore();
	}
	
	public IEnumerator UpdateScrollRect() {
		Canvas.ForceUpdateCanvases();
		yield return new WaitForSeconds(0.5f);
		// A horizontal scrollbar value of 0 is the left end of the list.
		scrollRect.horizontalScrollbar.value = 0f;
		Canvas.ForceUpdateCanvases();
	}
	
	public void Start(){
		// Subscriptions are made in Start, so they happen once per component instance even though
		// OnEnable may run many times.
		IapManager.Instance.actionOnProcessPurchase += OnProcessPurchase;
		IapManager.Instance.actionOnPurchaseFailed += OnPurchaseFailed;
		IapManager.Instance.actionOnIsNotInitialized += OnIsNotInitialized;
	}
	
	void UpdateItemNoAds(){
		// Once no-ads has been bought, its item stays visible but can no longer be pressed.
		itemNoAds.interactable = !Prefs.noads;
	}

	void UpdateItemRestore(){
		ShopItemRestore.SetActive(false);
	}
	
	/// <summary>
	/// Only XButton is affected; the buy buttons themselves stay interactable.
	/// </summary>
	public void SetActiveButtons(bool value){
		XButton.interactable = value;
	}
	
	public void OnClickShopButtonRestore(){
		SetActiveButtons(false);
		IapManager.Instance.RestorePurchases();
	}
	
	public void OnBuyNoAds(){
		SetActiveButtons(false);
		IapManager.Instance.Buy_NO_ADS();
	}
	
	public void OnBuy10000gmes(){
		SetActiveButtons(false);
		IapManager.Instance.Buy_10000_GEMS();
	}

	public void OnBuy40000gmes(){
		SetActiveButtons(false);
		IapManager.Instance.Buy_40000_GEMS();
	}
	
	public void OnBuy90000gmes(){
		SetActiveButtons(false);
		IapManager.Instance.Buy_90000_GEMS();
	}
	
	public void OnBuy250000gmes(){
		SetActiveButtons(false);
		IapManager.Instance.Buy_250000_GEMS();
	}
	
	public void OnBuy500000gmes(){
		SetActiveButtons(false);
		IapManager.Instance.Buy_500000_GEMS();
	}

	public void OnBuy1000000gmes(){
		SetActiveButtons(false);
		IapManager.Instance.Buy_1000000_GEMS();
	}

	/// <summary>
	/// These are independent ifs, so an id matching none of the constants grants nothing. It still
	/// refreshes the no-ads item and re-enables the close button.
	/// </summary>
	public void OnProcessPurchase(string id){
		if (id == IapManager.PRODUCT_NO_ADS) {
			Prefs.noads = true;
		}
		if (id == IapManager.PRODUCT_10000_GEMS) {
			CurrencyController.CreditBalance(10000);
		}
		if (id == IapManager.PRODUCT_40000_GEMS) {
			CurrencyController.CreditBalance(40000);
		}
		if (id == IapManager.PRODUCT_90000_GEMS) {
			CurrencyController.CreditBalance(90000);
		}
		if (id == IapManager.PRODUCT_250000_GEMS) {
			CurrencyController.CreditBalance(250000);
		}
		if (id == IapManager.PRODUCT_500000_GEMS) {
			CurrencyController.CreditBalance(500000);
		}
		if (id == IapManager.PRODUCT_1000000_GEMS) {
			CurrencyController.CreditBalance(1000000);
		}

		UpdateItemNoAds();
		SetActiveButtons(true);
	}

	public void OnPurchaseFailed(string id){
		SetActiveButtons(true);
	}
	
	public void OnIsNotInitialized(){
		SetActiveButtons(true);
	}
}
