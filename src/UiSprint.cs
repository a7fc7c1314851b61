/*
 * Each frame, copies the single rider's sprintPoints into the bar's fill. The bar starts full, and
 * while there is no rider it keeps its last value. Image.fillAmount clamps to 0..1.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiSprint : MonoBehaviour {
	private static UiSprint instance;
	
	public static UiSprint Instance {
		get {
			if (instance == null)
			{
				instance = FindObjectOfType<UiSprint>();
			}
			
			return instance;
		}
	}
	
	public Image bar_filled;

	// Use this for initialization
	void Start () {
		bar_filled.fillAmount = 1f;
	}
	
	// Update is called once per frame
	void Update () {
		if (PlayerManager.Instance.singleRider != null)
		{
			bar_filled.fillAmount = PlayerManager.Instance.singleRider.sprintPoints;
		}
	}
}
