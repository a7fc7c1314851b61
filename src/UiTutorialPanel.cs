/*
 * Tutorial overlay that shows the panel for the current game mode. Awake registers this as the
 * instance and hides the overlay. OnOpen records whether closing should start play, activates the
 * matching mode panel, and shows the overlay. OnClose hides the overlay and, if that was
 * requested, starts play through UiHome.
 */
using UnityEngine;

public class UiTutorialPanel : MonoBehaviour {
	public static UiTutorialPanel _instance;
	public GameObject targetPanel;
	public GameObject closeButton;
	public GameObject[] modeTutorialPanelsArray;
	public bool afterCloseOnClickPlay = false;
	
	public static UiTutorialPanel Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<UiTutorialPanel>();
			}
			return _instance;
		}
	}
	
	public void Awake()
	{
		_instance = this;
		
		targetPanel.SetActive(false);
	}
	
    public void OnOpen(bool afterCloseOnClickPlayLoc)
	{
		afterCloseOnClickPlay = afterCloseOnClickPlayLoc;
		UpdateModeNameTexts();
		targetPanel.SetActive(true);
	}
	
	public void OnClose()
	{
		targetPanel.SetActive(false);
		
		if (afterCloseOnClickPlay)
		{
			// The flag is cleared before starting play, so it applies to one close only.
			afterCloseOnClickPlay = false;
			UiHome.Instance.OnClickPlay();
		}
	}
	
	public void UpdateModeNameTexts()
	{
		for (int i = 0; i < modeTutorialPanelsArray.Length; i++)
		{
			// Element i is active only when i + 1 equals the mode's integer value. So mode value 2
			// shows element 1, and a mode value of 0 shows none.
			modeTutorialPanelsArray[i].SetActive(i + 1 == (int)AllGameSceneManager.CurrentMode);
		}
	}
}
