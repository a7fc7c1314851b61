/*
 * Switches the skin screen between four scroll views: weapon, garment, tattoo and colour. A view
 * is shown by moving its x anchor to 10 and hidden by moving it to -10000; its active state never
 * changes. Each category button hides all four, shows one, and turns off the EquipmentUi buy
 * button. OnEnable always opens on the weapon view and starts UpdateScrollRect, which scrolls
 * every list to the top after a short wait. Instance finds the component in the scene lazily on
 * first use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiSkin : MonoBehaviour {
	static UiSkin instance;
	public RectTransform WeaponScrollView;
	public RectTransform GarmentScrollView;
	public RectTransform TattooScrollView;
	public RectTransform ColorScrollView;
	public ScrollRect WeaponScrollRect;
	public ScrollRect GarmentScrollRect;
	public ScrollRect TattooScrollRect;
	public ScrollRect ColorScrollRect;
	
	public static UiSkin Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<UiSkin>();
			}
			
			return instance;
		}
	}
	
	void OnEnable()
	{
		AllScrollViewOff();
		OnWeaponButton();
		StartCoroutine(UpdateScrollRect());
	}
	
	public void AllScrollViewOn()
	{
		// The Vector3 converts implicitly to the Vector2 anchoredPosition, so only x changes and y
		// is kept.
		WeaponScrollView.anchoredPosition = new Vector3(10, WeaponScrollView.anchoredPosition.y);
		GarmentScrollView.anchoredPosition = new Vector3(10, GarmentScrollView.anchoredPosition.y);
		TattooScrollView.anchoredPosition = new Vector3(10, TattooScrollView.anchoredPosition.y);
		ColorScrollView.anchoredPosition = new Vector3(10, ColorScrollView.anchoredPosition.y);
	}
	
	void AllScrollViewOff()
	{
		WeaponScrollView.anchoredPosition = new Vector3(-10000, WeaponScrollView.anchoredPosition.y);
		GarmentScrollView.anchoredPosition = new Vector3(-10000, GarmentScrollView.anchoredPosition.y);
		TattooScrollView.anchoredPosition = new Vector3(-10000, TattooScrollView.anchoredPosition.y);
		ColorScrollView.anchoredPosition = new Vector3(-10000, ColorScrollView.anchoredPosition.y);
	}
	
	public void OnWeaponButton()
	{
		AllScrollViewOff();
		WeaponScrollView.anchoredPosition = new Vector3(10, WeaponScrollView.anchoredPosition.y);

		EquipmentUi.Instance.BuyButtonSetActive(false);
	}
	
	public void OnGarmentButton()
	{
		AllScrollViewOff();
		GarmentScrollView.anchoredPosition = new Vector3(10, GarmentScrollView.anchoredPosition.y);

		EquipmentUi.Instance.BuyButtonSetActive(false);
	}
	
	public void OnTattooButton()
	{
		AllScrollViewOff();
		TattooScrollView.anchoredPosition = new Vector3(10, TattooScrollView.anchoredPosition.y);

		EquipmentUi.Instance.BuyButtonSetActive(false);
	}
	
	public void OnColorButton()
	{
		AllScrollViewOff();
		ColorScrollView.anchoredPosition = new Vector3(10, ColorScrollView.anchoredPosition.y);

		EquipmentUi.Instance.BuyButtonSetActive(false);
	}
		
	public void OnClickHome()
	{
		// Item states are saved before the scene switch, while EquipmentUi is still reachable.
		EquipmentUi.Instance.SaveItemsStates();
		AllGameSceneManager.Instance.SwitchScene(AllGameSceneManager.NameScene.START);
	}
	
	public void OnClickRefresh()
	{
		EquipmentUi.Instance.SetToBaseCharacter();
	}
	
	/// <summary>
	/// Waits 0.25 s between two forced canvas rebuilds before setting scroll values. A vertical
	/// scrollbar value of 1 is the top of the list. 0.135 is the deceleration rate applied to all
	/// four views.
	/// </summary>
	public IEnumerator UpdateScrollRect() {
		Canvas.ForceUpdateCanvases();
		yield return new WaitForSeconds(0.25f);
		WeaponScrollRect.verticalScrollbar.value = 1f;
		GarmentScrollRect.verticalScrollbar.value = 1f;
		TattooScrollRect.verticalScrollbar.value = 1f;
		ColorScrollRect.verticalScrollbar.value = 1f;
		WeaponScrollRect.decelerationRate = 0.135f;
		GarmentScrollRect.decelerationRate = 0.135f;
		TattooScrollRect.decelerationRate = 0.135f;
		ColorScrollRect.decelerationRate = 0.135f;
		Canvas.ForceUpdateCanvases();
	}
}
