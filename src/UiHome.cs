/*
 * Drives the home screen. Each enable clears the locks, closes the stats board, fills the nickname
 * and last and best stats, and offers the rate panel and the reward-video button; 0.8 s later it
 * refreshes the mission texts, the hint animation and the countdown. Button handlers either switch
 * scenes behind lockPanel or open pop-ups. The start-bigger flow plays a rewarded video whose
 * callback sets PlayerInfo.startBigger before the game scene loads. Mode pages map GameMode values
 * 1..N onto modeModPanelsArray indexes 0..N-1.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

public class UiHome : MonoBehaviour
{
	private static UiHome _instance;

	public static UiHome Instance
	{
		get 
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<UiHome>();
			}
			return _instance;
		}
	}
	
	public InputField NicknameInputField;
	public Text LastScore;
	public Text BestScore;
	public Text LastTime;
	public Text BestTime;
	public Text LastKills;
	public Text BestKills;
	public GameObject lockPanel;
	public GameObject StartBiggerButtonGO;
	
	public GameObject BoardGO;
	public Animator BoardAnimator;
	IEnumerator routine_ICheckIsLoadRewardedVideo;

	void Awake ()
	{
		// Assigned in Awake so later lookups skip the search; the ads manager gets
		// SetActiveStartBiggerButton so it can show or hide the button.
		_instance = this;

		AdsManager.Instance.actionSetActiveStartBiggerButton = SetActiveStartBiggerButton;
	}
			
	void OnEnable ()
	{
		lockPanel.SetActive (false);

		StartBiggerButtonGO.SetActive (false);

		// Acts only if the board was open, so the flag and lock panel start in step each time the
		// screen appears.
		OnClickBoardClose ();

		UpdateNickName ();

		UpdateBoard ();

		UpdateFirstMyMoney ();

		if (RateManager.Instance != null)
			RateManager.Instance.TryShowRatePanel ();

		// With no video loaded one is requested and the button stays hidden; otherwise the button
		// still passes SetActiveStartBiggerButton's mode and load checks.
		if (!AdsManager.Instance.IsLoaded_RewardBasedVideo ())
			AdsManager.Instance.RequestRewardBasedVideo ();
		else
			SetActiveStartBiggerButton (true);


		GameModeController.Instance.UpdateModeButtons ();

		// The mission texts, the hint check and the countdown start run in this order, 0.8 s after
		// enable rather than at once.
		Timer.Schedule (this, 0.8f, () => {
			
			UiMissionPanel.Instance.UpdateTexts ();
						
			UIMissionButtonAnimation.Instance.CheckAndShowAnimateMissionButton ();

			UiMissionPanel.Instance.InitCoroutines();
					   	 
		});
	}

	public void OnEndEdit ()
	{
		Prefs.playerNickname = NicknameInputField.text;
	}

	void UpdateNickName ()
	{
		NicknameInputField.text = Prefs.playerNickname;
	}

	void UpdateBoard ()
	{
		PlayerInfo.Instance.GetDataForHomeBoard ();

		LastScore.text = PlayerInfo.dataForHomeBoard.lastScore.ToString ();
		BestScore.text = PlayerInfo.dataForHomeBoard.bestScore.ToString ();
		LastTime.text = PlayerInfo.dataForHomeBoard.lastTime.ToString ();
		BestTime.text = PlayerInfo.dataForHomeBoard.bestTime.ToString ();
		LastKills.text = PlayerInfo.dataForHomeBoard.lastKills.ToString ();
		BestKills.text = PlayerInfo.dataForHomeBoard.bestKills.ToString ();
	}

	void UpdateFirstMyMoney ()
	{
		// Sets the one-time flag the first time the balance reaches 8000; nothing here clears it.
		if (!Prefs.firstMoneyN)
		{
			if (CurrencyController.GetBalance () >= 8000)
			{
				Prefs.firstMoneyN = true;

			}
		}
	}

	public void OnClickPlay ()
	{
		// The first Play in a mode whose tutorial is unseen marks it seen and opens the tutorial
		// instead; the next Play starts the game.
		if (!Prefs.GetTutorialStateByType(AllGameSceneManager.CurrentMode))
		{
			Prefs.SetTutorialStateByType( AllGameSceneManager.CurrentMode, true);
			UiTutorialPanel.Instance.OnOpen (true);
			return;
		}

		lockPanel.SetActive (true);

		// Plain play clears the flag so an earlier rewarded start does not carry over.
		PlayerInfo.startBigger = false;

		AllGameSceneManager.Instance.SwitchScene (AllGameSceneManager.NameScene.GAME);
	}


	public void OnClickStartBiggerPlay ()
	{
		lockPanel.SetActive (true);

		// The callback gets a cancel flag: true starts the game without the bonus.
		AdsManager.Instance.ShowRewardBasedVideoAdWithCallBack (StartPlayStartBiggerCallLater);
	}

	bool firstStartBiggerState = true;

	public void StartPlayStartBiggerCallLater(bool cancel)
	{
		// Only the first callback in this component's lifetime waits 2 s in a coroutine; later
		// ones proceed at once.
		if (firstStartBiggerState)
		{
			firstStartBiggerState = false;
			StartCoroutine(PlayStartBiggerCallLater(cancel));
		}
		else
			PlayStartBigger (cancel);
	}

	public IEnumerator PlayStartBiggerCallLater (bool cancel)
	{
		yield return new WaitForSeconds (2f);
	
		PlayStartBigger (cancel);
	}

	public void PlayStartBigger (bool cancel)
	{
		// The game scene loads either way; a cancelled video unlocks the screen, requests a new
		// video if none is loaded and drops the bonus.
		if (cancel)
		{
			lockPanel.SetActive (false);

			if (!AdsManager.Instance.IsLoaded_RewardBasedVideo ())
				AdsManager.Instance.RequestRewardBasedVideo ();
			
			PlayerInfo.startBigger = false;
		}
		else
			PlayerInfo.startBigger = true;

		AllGameSceneManager.Instance.SwitchScene (AllGameSceneManager.NameScene.GAME);
	}

	public void OnClickSkins ()
	{
		lockPanel.SetActive (true);
		
		AllGameSceneManager.Instance.SwitchScene (AllGameSceneManager.NameScene.SKINS);
	}

	public void OnClickStore ()
	{
		AllGamePopUpManager.Instance.OpenPopUp (AllGamePopUpManager.NamePopUp.STORE);
	}

	public void OnClickControls ()
	{
		lockPanel.SetActive (true);

		AllGameSceneManager.Instance.SwitchScene (AllGameSceneManager.NameScene.CONTROLS);
	}

	public void SetActiveStartBiggerButton (bool value)
	{
		// The button shows only in CLASSIC mode with a loaded video; either check failing forces
		// false, e.g. a true request in another mode hides it.
		if (value)
		{
			if (AllGameSceneManager.CurrentMode != GameMode.CLASSIC)
				value = false;
		}


		if (value)
		{
			if (!AdsManager.Instance.IsLoaded_RewardBasedVideo ())
				value = false;
		}

		StartBiggerButtonGO.SetActive (value);
	
		if (value)
		{
			// Restarts the StartBiggerButton state from time 0 each time the button is shown.
			Animator anim = StartBiggerButtonGO.GetComponent<Animator> ();
			anim.Play ("StartBiggerButton", -1, 0f);
		} else
		{
			Animator anim = StartBiggerButtonGO.GetComponent<Animator> ();
			anim.Play ("StartBiggerButton", -1, 0f);
			anim.StopPlayback ();
		}
	}

	bool IsBoardOpen = false;

	public GameObject LockPanelUnderBoard;

	public void OnClickBoardOpen ()
	{
		// A toggle: a click while open closes the board through OnClickBoardClose.
		if (!IsBoardOpen)
		{
			BoardAnimator.SetTrigger ("show");
			LockPanelUnderBoard.SetActive (true);
			IsBoardOpen = true;
		} else
		{
			OnClickBoardClose ();
		}
	}

	public void OnClickBoardClose ()
	{
		if (IsBoardOpen)
		{
			BoardAnimator.SetTrigger ("hide");
			LockPanelUnderBoard.SetActive (false);
			IsBoardOpen = false;
		}
	}

	public GameObject[] modeModPanelsArray;

	public void NextPage()
	{
		MoveToPage ((int)AllGameSceneManager.CurrentMode + 1);
	}
	public void PreviousPage()
	{
		MoveToPage ((int)AllGameSceneManager.CurrentMode - 1);
	}

	public void MoveToPage(int pageIndex)
	{
		// Clamped to 1..array length, so with 3 panels 4 becomes 3 and 0 becomes 1, and the result
		// is cast back to GameMode.
		AllGameSceneManager.CurrentMode = (GameMode)Mathf.Clamp (pageIndex, 1, modeModPanelsArray.Length);
		UpdateModeNameTexts ();
		// Passing whether the mode is CLASSIC reruns the mode and video checks for the
		// start-bigger button.
		SetActiveStartBiggerButton(AllGameSceneManager.CurrentMode == GameMode.CLASSIC);
		GameModeController.Instance.OnClickCloseUnlockModsPanelButton ();
	}

	public void UpdateModeNameTexts()
	{
		for (int i = 0; i < modeModPanelsArray.Length; i++)
		{
			// Panel i belongs to mode i + 1, so only the current mode's panel stays active.
			modeModPanelsArray [i].SetActive (i + 1 == (int)AllGameSceneManager.CurrentMode);
		}
	}
}
