/*
 * Shows the daily missions panel: cards with progress counters or checkmarks, the pending gem
 * total, a typed-out speech cloud and a countdown to the next reset. Data comes from
 * MissionController's profile and state lists, which share indexes. OnOpen records the first two
 * openings in Prefs, and UpdateTexts uses them to choose between a NEW MISSIONS prompt, a
 * completed-over-total count, or random taunts, collect reminders and congratulations.
 * OnClickCollect credits Prefs.totalAwardCount and saves the state list. The cloud and countdown
 * coroutines are kept in fields so each start stops the previous run, and OnDisable stops both.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class UiMissionPanel : MonoBehaviour
{
	public static UiMissionPanel _instance;
	public static UiMissionPanel Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<UiMissionPanel>();
			}
			return _instance;
		}
	}

	public GameObject targetPanel;
		
	[System.Serializable]
	public class CardPanel
	{
		public GameObject cardPanelGO;
		public Text TitleText;
		public Text DescriptionText;
		public Text AwardCountText;
		public Text MisssionCounterText;
		public GameObject CheckmarkImageGO;
	}

	public CardPanel[] cardPanelsArray;

	public Text TotalAwardCountText;

	public Text CountDownText;

	public Text TitleText;

	public Text CloudText;

	/// <summary>
	/// Cloud taunts, used once the panel has been opened twice and some missions remain.
	/// </summary>
	List<string> listCloudText = new List<string>()
	{
		"You, come here!",
		"I dare you!",
		"You can't do it!",
		"Come on, do it!",
		"You can do better",
		"Here, over here!",
		"Come on you baby!",
		"My grandma plays better!",
		"Hey you, I'm here!",
		"Get up, fight!",
		"I know you can do it!"
	};

	/// <summary>
	/// Used when every mission is done but Prefs.totalAwardCount is still non-zero.
	/// </summary>
	List<string> listCollectCloudText = new List<string>()
	{
		"Collect your gems!",
		"You forgot your gems!"
	};

	List<string> listCongratsCloudText = new List<string>()
	{
		"Well done, missions complete!",
		"You are a great warrior!",
		"Glorious wins today!",
		"You are on the path to greatness!",
		"Tomorrow new missions!",
		"Today's missions accomplished!"
	};

	/// <summary>
	/// Order matters: GetRandomTitleText takes the opening word from indexes 0..2 and the closing
	/// word from 3..4, so reordering or shortening this list changes the sentence.
	/// </summary>
	List<string> listCompletedTitleWords = new List<string>()
	{
		"Congrats",
		"Hurray",
		"Well done",
		"Check",
		"Come back"
	};

	List<string> listMissionAdjectives = new List<string>()
	{
		"cool",
		"challenging"
	};

	public void Awake () 
	{
		_instance = this;

		// Starts hidden; only OnOpen shows it.
		targetPanel.SetActive (false);
	}

	public void OnOpen ()
	{	
		// Sets at most one flag per call: the first opening sets flag 1, the second sets flag 2,
		// and later openings change neither.
		if (!Prefs.isWasPressedMissionButton1)
		{
			Prefs.isWasPressedMissionButton1 = true;

		} else if (!Prefs.isWasPressedMissionButton2)
		{
			Prefs.isWasPressedMissionButton2 = true;
		}

		UpdateCards ();
		targetPanel.SetActive (true);
	}

	public void OnClose ()
	{
		targetPanel.SetActive (false);
	}

	public void OnClickCollect ()
	{
		List<MissionProfile> listMissionProfile = MissionController.Instance.listCurrentMissionProfile;
		List<MissionStateData> listMissionStateData = MissionController.Instance.listCurrentMissionStateData;

		int count = listMissionStateData.Count;

		MissionStateData missionStateData;
		MissionProfile missionProfile;

		for (int index = 0; index < count; index++)
		{
			// Profiles and states are read at the same index, so the profile list needs at least
			// as many entries as the state list.
			missionProfile = listMissionProfile[index];
			missionStateData = listMissionStateData[index];

			// Marks each finished, uncollected mission as collected; the gems credited come from
			// Prefs.totalAwardCount, not from per-mission awards.
			if (missionStateData.isCompleted && !missionStateData.isAwardCollected)
			{
				missionStateData.isAwardCollected = true;
			}
		}

		// Crediting, zeroing the total and saving the state list happen together, and only when
		// the total is positive.
		if (Prefs.totalAwardCount > 0)
		{
			CurrencyController.CreditBalance(Prefs.totalAwardCount);

			Prefs.totalAwardCount = 0;

			MissionStateDataLoadSaver.SetListCurrentMissionStateData (listMissionStateData);
		}

		UpdateCards ();
	}

	public void UpdateCards ()
	{
		int countMissionAvailable = MissionController.Instance.listCurrentMissionStateData.Count;

		// Three fixed card slots; those past the mission count are hidden, e.g. with 2 missions
		// slot 2 hides. The next loop indexes cards by mission, so there must be a card per
		// mission.
		for (int index = 0; index < 3; index++)
		{
			cardPanelsArray[index].cardPanelGO.SetActive (index < countMissionAvailable);
		}

		List<MissionProfile> listMissionProfile = MissionController.Instance.listCurrentMissionProfile;
		List<MissionStateData> listMissionStateData = MissionController.Instance.listCurrentMissionStateData;

		MissionStateData missionStateData;
		MissionProfile missionProfile;
		MissionProfile missionProfileCounter;
		CardPanel cardPanel;

		for (int index = 0; index < countMissionAvailable; index++)
		{
			missionProfile = listMissionProfile[index];
			missionStateData = listMissionStateData[index];

			// missionProfileCounterGlobal holds the progress numbers, each compared with the same
			// field of the target profile.
			missionProfileCounter = missionStateData.missionProfileCounterGlobal;

			cardPanel = cardPanelsArray[index];

			cardPanel.TitleText.text = missionProfile.text_title_in_card;
			cardPanel.DescriptionText.text = missionProfile.text_description_in_card;

			cardPanel.AwardCountText.text = missionProfile.count_award_mission_completed.ToString();

			if (!missionStateData.isCompleted)
			{
				string counterText = string.Empty;
				
				// The counter reads progress/target for the goal's field, e.g. 3/10 kills; a goal
				// not listed leaves it empty.
				switch ( missionProfile.missionBasicGoal )
				{
				case MissionBasicGoal.KILL:
					counterText = missionProfileCounter.kills + "/" + missionProfile.kills;
					break;
				case MissionBasicGoal.SURVIVE:
					counterText = missionProfileCounter.survive_time + "/" + missionProfile.survive_time;
					break;
				case MissionBasicGoal.PLAYMODE:
					counterText = missionProfileCounter.played_game_mode + "/" + missionProfile.played_game_mode;
					break;
				case MissionBasicGoal.WINMODE:
					counterText = missionProfileCounter.win_game_mode + "/" + missionProfile.win_game_mode;
					break;
				case MissionBasicGoal.EARNMONEY:
					counterText = missionProfileCounter.count_earn_money + "/" + missionProfile.count_earn_money;
					break;
				}
				
				cardPanel.MisssionCounterText.text = counterText;
			}
			
			// Completed missions hide the counter and show the checkmark instead; the hidden
			// counter keeps its old text.
			cardPanel.MisssionCounterText.gameObject.SetActive(!missionStateData.isCompleted);
			
			cardPanel.CheckmarkImageGO.SetActive(missionStateData.isCompleted);

		}

		TotalAwardCountText.text = Prefs.totalAwardCount.ToString ();
	}

	public void UpdateTexts ()
	{
		int complete;
		int count;
		string textForCloud = string.Empty;

		// Without an initialized MissionController only the connection message shows. Before the
		// first opening the cloud says NEW MISSIONS; after one it shows the count, e.g. 1/3; after
		// two it picks a random line by state.
		if (MissionController.Instance.isInitialized)
		{
			if (Prefs.isWasPressedMissionButton1)
			{
				MissionController.Instance.GetCountMissionStates (out complete, out count);

				TitleText.text = GetRandomTitleText(complete == count);

				if (!Prefs.isWasPressedMissionButton2)
				{
					textForCloud = complete + "/" + count;
				} else 
				{
					if (complete < count)
					{
						textForCloud = GetRandomCloudText();
					} else if (complete == count)
					{
						// With every mission done, a pending gem total prompts collection and a
						// zero total picks a congratulation.
						if (Prefs.totalAwardCount != 0)
							textForCloud = GetRandomCollectCloudText();
						else
							textForCloud = GetRandomCongratsCloudText();
					}
				}
			} 
			else
			{
				TitleText.text = GetRandomTitleText(false);
				
				textForCloud = "NEW\nMISSIONS!";
			}
		} 
		else
		{
			textForCloud = "Check internet connection!";
			TitleText.text = "Check internet connection!";
		}

		StartCoroutine_IShowAnimatedCloudText(textForCloud);
	}

	private string GetRandomCloudText()
	{
		return listCloudText [UnityEngine.Random.Range (0, listCloudText.Count)];
	}

	private string GetRandomCollectCloudText()
	{
		return listCollectCloudText [UnityEngine.Random.Range (0, listCollectCloudText.Count)];
	}
	private string GetRandomCongratsCloudText()
	{
		return listCongratsCloudText [UnityEngine.Random.Range (0, listCongratsCloudText.Count)];
	}

	private string GetRandomTitleText(bool isAllMissionsCompleted)
	{
		string value;

		// Integer Random.Range excludes its upper bound, so Range(0, 3) picks index 0, 1 or 2 and
		// Range(3, 5) picks 3 or 4.
		if (isAllMissionsCompleted)
			value = listCompletedTitleWords [UnityEngine.Random.Range(0, 3)] + ", you have completed all missions for today! " 
				+ listCompletedTitleWords [UnityEngine.Random.Range(3, 5)] + " tomorrow for new ones!";
		else
			value = "New " + listMissionAdjectives [UnityEngine.Random.Range (0, listMissionAdjectives.Count)] + " missions everyday!";

		return value;
	}

	IEnumerator coroutineIShowAnimatedCloudText;

	private void StartCoroutine_IShowAnimatedCloudText (string textForCloud)
	{
		// Stopping the previous run keeps two typers from appending to the same text.
		if (coroutineIShowAnimatedCloudText != null)
			StopCoroutine(coroutineIShowAnimatedCloudText);
		
		coroutineIShowAnimatedCloudText = IShowAnimatedCloudText(textForCloud);
		
		StartCoroutine(coroutineIShowAnimatedCloudText);
	}

	private IEnumerator IShowAnimatedCloudText(string textForCloud)
	{
        // Cleared first so each run starts empty; one character appears every 0.1 s, so an
        // 11-character text takes about 1.1 s.
        CloudText.text = string.Empty;
		
		int len = textForCloud.Length;
		
		int index = 0;

		while (index < len) 
		{
			yield return new WaitForSeconds(0.1f);
			
			CloudText.text += textForCloud[index];

            index++;
		}
	}

	IEnumerator coroutineIUpdateCountDownText;

	private void StartCoroutine_IUpdateCountDownText ()
	{
		
		if (coroutineIUpdateCountDownText != null)
			StopCoroutine(coroutineIUpdateCountDownText);
		
		coroutineIUpdateCountDownText = IUpdateCountDownText();
		
		StartCoroutine(coroutineIUpdateCountDownText);
	}

	private IEnumerator IUpdateCountDownText()
	{
		string stringDate = Prefs.missionsLastDate;

		System.DateTime deadline = System.DateTime.Now;

		System.DateTime dDate;
		
		// The deadline is one day after the stored missionsLastDate; if that string does not
		// parse, it stays DateTime.Now.
		if(System.DateTime.TryParse(stringDate, out dDate))
		{
			deadline = System.Convert.ToDateTime (stringDate).AddDays (1);
		} 


				while (true) 
		{
			System.TimeSpan differenceTimeSpan = deadline.Subtract(System.DateTime.UtcNow);
			// Past the deadline the countdown stays at 00:00:00.
			if (differenceTimeSpan < System.TimeSpan.Zero) differenceTimeSpan = System.TimeSpan.Zero;
			
			// Only the hour, minute and second parts show, each padded to two digits, e.g. 9 h 5
			// min 7 s becomes 09:05:07; whole days are not shown.
			string sHours = differenceTimeSpan.Hours.ToString();
			sHours = differenceTimeSpan.Hours < 10 ? "0" + sHours : sHours;
			
			string sMinutes = differenceTimeSpan.Minutes.ToString();
			sMinutes = differenceTimeSpan.Minutes < 10 ? "0" + sMinutes : sMinutes;
			
			string sSeconds = differenceTimeSpan.Seconds.ToString();
			sSeconds = differenceTimeSpan.Seconds < 10 ? "0" + sSeconds : sSeconds;
			
			CountDownText.text = string.Format("{0}:{1}:{2}", sHours, sMinutes, sSeconds);
			
			// Refreshes once a second until stopped.
			yield return new WaitForSeconds(1);
		}
	}

	public void StopMyAllCoroutines ()
	{
		if (coroutineIUpdateCountDownText != null)
		{
			StopCoroutine (coroutineIUpdateCountDownText);
			// Nulling the field after stopping lets the start method skip its stop call next time.
			coroutineIUpdateCountDownText = null;
		}
		
		if (coroutineIShowAnimatedCloudText != null)
		{
			
			StopCoroutine (coroutineIShowAnimatedCloudText);
			coroutineIShowAnimatedCloudText = null;
		}
	}

	public void InitCoroutines()
	{
		// Only the countdown starts here; the cloud typer starts from UpdateTexts.
		StartCoroutine_IUpdateCountDownText ();
	}

	void OnDisable ()
	{
		// Both coroutines end when the object is disabled; UiHome restarts them from its delayed
		// enable callback.
		StopMyAllCoroutines ();
	}
}
