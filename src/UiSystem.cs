/*
 * In-game HUD controller. On enable it registers itself as the instance, resets the static isWin
 * flag, and starts a coroutine that writes CounterManager's time and kill count to text once a
 * second. It also asks AdsManager to load an interstitial if none is loaded. StopUpdateUI stops
 * the counter's timing, writes one final refresh, then stops the coroutine. The file also toggles
 * joystick styles and opens the mode tutorial once per mode.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using CnControls;

public class UiSystem : MonoBehaviour {
	private static UiSystem instance = null;
	public Image preloadPanelImage;
	public SimpleJoystick2 joystick;
	
	public static UiSystem Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<UiSystem>();
			}
			
			return instance;
		}
	}
	
	void OnEnable(){
		isWin = false;
		// Assigning here overrides any instance found earlier by the lazy lookup.
		instance = this;
		StartUpdateUI();

		if (! AdsManager.Instance.IsLoaded_Interstitial())
		{
			AdsManager.Instance.RequestInterstitial();
		}
	}
	
	public Text TimeText;
	public Text KillsText;
	private IEnumerator coroutine_UpdateHUD;
	private bool blink;
	
	public void StartUpdateUI() {
		CounterManager.Instance.timeUpdateState = true;
		// The coroutine is kept in a field so StopUpdateUI can stop that exact instance.
		coroutine_UpdateHUD = UpdateHUD();
		StartCoroutine(coroutine_UpdateHUD);
	}
	
	public void StopUpdateUI() {
		CounterManager.Instance.timeUpdateState = false;
		UpdateTimeAndKills();
		StopCoroutine(coroutine_UpdateHUD);
	}
	
	private IEnumerator UpdateHUD() {
		while (true) {
			UpdateTimeAndKills();
			yield return new WaitForSeconds(1f);
		}
	}
	
	public void UpdateTimeAndKills() {
		TimeText.text = "" + CounterManager.Instance.time;
		KillsText.text = "" + CounterManager.Instance.kills;
	}
	
	public void ChangeControls()
	{
		if (joystick.isSimpleJoystick)
		{
			joystick.UseArrowJoystick();
		}
		else
		{
			joystick.UseSimpleJoystick();
		}
	}
	
	public void ChangeControlsInTutorial()
	{
		joystick.UseArrowJoystick();
	}
	
	public void StartGame()
	{
		CounterManager.Instance.StartSession();
		UiSystem.Instance.UpdateTimeAndKills();
	}

	public static bool isWin = false;
	
	public void OnOpenTutorial()
	{
		// The seen flag is stored before opening, so the tutorial shows only the first time per
		// mode. Passing false means closing it will not start play.
		if (! Prefs.GetTutorialStateByType(AllGameSceneManager.CurrentMode))
		{
			Prefs.SetTutorialStateByType(AllGameSceneManager.CurrentMode, true);
			UiTutorialPanel.Instance.OnOpen(false);
		}
	}
	
	public void OnCloseTutorial()
	{
		UiTutorialPanel.Instance.OnClose();
	}
}
