/*
 * Makes a panel bob up and back down every five seconds while any current mission is still
 * incomplete. CheckAndShowAnimateMissionButton reads completed and total counts from
 * MissionController and either restarts the looping coroutine or stops it. Each pass queues iTween
 * moves, a tilt and a squash on targetPanel, starting from the rest position captured in Start.
 * The second move's completion callback, and OnDisable, snap the panel back to that position,
 * upright and at unit scale.
 */
using System.Collections;
using UnityEngine;

public class UIMissionButtonAnimation : MonoBehaviour
{

	private static UIMissionButtonAnimation _instance;

	public static UIMissionButtonAnimation Instance 
	{
		get 
		{
			// The search runs only while _instance is null, and FindObjectOfType returns null when
			// no active instance exists.
			if (_instance == null)
			{
				_instance = FindObjectOfType<UIMissionButtonAnimation>();
			}
			return _instance;
		}
	}

	void Start() 
	{
		// Captured once, so every hop starts and ends here; moving the panel after Start leaves
		// the animation tied to the old spot.
		beginPoint = targetPanel.transform.position;
	}

	public void CheckAndShowAnimateMissionButton ()
	{
		int completedCount, totalCount;
		MissionController.Instance.GetCountMissionStates (out completedCount, out totalCount);

		// Animates while any mission remains, e.g. 2 of 3 done; when all are done, or both counts
		// are 0, the loop stops.
		if (completedCount != totalCount)
		{
			StartAnimateMissionButton ();
		} 
		else
		{
			StopAnimateMissionButton ();
		}

	}

	private void StartAnimateMissionButton()
	{
		// Stopping first keeps a repeated call from running two loops that stack tweens on the
		// same panel.
		StopAnimateMissionButton ();
		coroutineIAnimateMissionButtonCoroutine = IAnimateMissionButtonCoroutine ();
		StartCoroutine(coroutineIAnimateMissionButtonCoroutine);
	}

	private void StopAnimateMissionButton()
	{
		if (coroutineIAnimateMissionButtonCoroutine != null)
			StopCoroutine (coroutineIAnimateMissionButtonCoroutine);
	}

	public Vector3 beginPoint;

	public GameObject targetPanel;
	
	IEnumerator coroutineIAnimateMissionButtonCoroutine;

	private IEnumerator IAnimateMissionButtonCoroutine()
	{
		while(true)
		{
			AnimateHint(targetPanel, beginPoint);
			// A pass's tweens finish at about 2 s, so the panel then rests for about 3 s before
			// the next hop.
			yield return new WaitForSeconds(5f);
		}
	}

	private void AnimateHint(GameObject go, Vector3 beginPoint)
	{
		float time = 1f;

		Vector3 beginPosition = beginPoint;
		// Rises 100 units straight up. path0 goes up through middlePoint, and path1 retraces the
		// same points back down.
		Vector3 endPosition = beginPoint + Vector3.up * 100f;
		
		Vector3 middlePoint = CUtils.GetMiddlePoint (beginPosition, endPosition, 0f);
		Vector3[] path0 = new Vector3[] {beginPosition, middlePoint, endPosition};
		Vector3[] path1 = new Vector3[] {endPosition, middlePoint, beginPosition};
		
		iTween.MoveTo(go, iTween.Hash(
			"path", path0,
			"time", time,
			"easeType", iTween.EaseType.easeInBounce));
		// Delayed by the full duration so it starts when the upward move ends; at about 2 s it
		// calls OnAnimateHintComplete on this component's object.
		iTween.MoveTo(go, iTween.Hash(
			"path", path1,
			"time", time,
			"delay", time,
			"easeType", iTween.EaseType.easeOutBounce,
			"oncomplete", "OnAnimateHintComplete",
			"oncompletetarget", this.gameObject));
		
		// Tilts to -6 degrees about z over the first half second; the next tween returns it
		// upright over the second half.
		iTween.RotateTo(go, iTween.Hash(
			"rotation", Vector3.forward * -6,
			"time", time * 0.5f,
			"easeType", iTween.EaseType.linear));
		
		iTween.RotateTo(go, iTween.Hash(
			"rotation", Vector3.zero,
			"delay", time * 0.5f,
			"time", time * 0.5f,
			"easeType", iTween.EaseType.linear));
		
		Vector3 fromScale = Vector3.one;
		
		// Scale timeline from unit scale: y goes to 1.2 from 0.4 to 0.9 s, to 0.8 from 0.9 to 1.4
		// s, and back to 1 from 1.4 to 1.65 s.
		iTween.ScaleTo(go, iTween.Hash(
			"scale", fromScale + Vector3.up * 0.2f,
			"delay", 0.4f,
			"time", time * 0.5f,
			"easeType", iTween.EaseType.linear));
		
		iTween.ScaleTo(go, iTween.Hash(
			"scale", fromScale - Vector3.up * 0.2f,
			"delay", 0.4f + time * 0.5f,
			"time", time * 0.5f,
			"easeType", iTween.EaseType.linear));
		
		iTween.ScaleTo(go, iTween.Hash(
			"scale", fromScale,
			"delay", 0.4f + time * 0.5f + time * 0.5f,
			"time", time * 0.25f,
			"easeType", iTween.EaseType.linear));
	}

	private void OnAnimateHintComplete ()
	{
		ResetPosition ();
	}
	
	private void ResetPosition()
	{
		// Cancels any tween still running on the panel before snapping it to the rest position,
		// upright and at its own scale, where the tweens end.
		iTween.Stop (targetPanel);
		targetPanel.transform.position = beginPoint;
		targetPanel.transform.rotation = Quaternion.identity;
		targetPanel.transform.localScale = Vector3.one;
	}

	void OnDisable ()
	{
		// Keeps the panel from being left mid-hop when its object is hidden while tweens run.
		ResetPosition ();
	}
}
