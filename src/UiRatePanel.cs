/*
 * Rating pop-up: a slider sets how many star images are lit, and the rate button appears once at
 * least one star is chosen. Rating swaps to the second sub-panel and, above three stars, opens the
 * store page after 0.8 s.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiRatePanel : MonoBehaviour
{
	public static UiRatePanel _instance;
	public static UiRatePanel Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<UiRatePanel>();
			}
			return _instance;
		}
	}

	public GameObject targetPanel;
	public GameObject[] listStartGO;
	public int countAllStars = 5;

	public Slider starsSlider;

	public GameObject subPanel1;
	public GameObject subPanel2;
	public GameObject rateButtonGO;

	public void Awake () 
	{
		_instance = this;

		targetPanel.SetActive (false);
	}

	public void OnOpen ()
	{
		targetPanel.SetActive (true);

		subPanel1.SetActive (true);
		subPanel2.SetActive (false);
	}

	public void OnClose ()
	{
		targetPanel.SetActive (false);

		RateManager.Instance.isOn = false;
		RateManager.Instance.OffRatePanelState ();
		RateManager.Instance.Disable ();
	}

	public void OnRate ()
	{
		int countCurrentStars = GetCountCurrentStars ();

		if (countCurrentStars > 3)
			Invoke ("OpenRateURL", 0.8f);
		
		subPanel1.SetActive (false);
		subPanel2.SetActive (true);
	}

	public void OnValueChangedStarsSlider ()
	{
		int countCurrentStars = GetCountCurrentStars ();

		for (int index = 0; index < countAllStars; index++)
		{
			if ( index < countCurrentStars )
				listStartGO[index].SetActive (true);
			else
				listStartGO[index].SetActive (false);
		}

		rateButtonGO.SetActive (countCurrentStars > 0);
	}

	private int GetCountCurrentStars ()
	{
		float oneSegment = 1f / countAllStars;
		float twoThirdsSegment = (2f * oneSegment) / 3f;

		// Two thirds of a segment are added before dividing: with 5 stars a segment is 0.2, so a
		// value of 0.07 gives (0.07 + 0.133) / 0.2 = 1.01, one star, and 1.0 gives 5.
		return (int)((starsSlider.value + twoThirdsSegment) / oneSegment);
	}

	private void OpenRateURL()
	{
		if (RateManager.Instance != null)
			RateManager.Instance.OpenRateURL ();
	}
}
