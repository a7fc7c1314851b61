/*
 * Shows mission-complete toasts one at a time from a queue. ShowMessage enqueues and tries to
 * display. Show fills the text, activates the children, sets the animator's show flag, and
 * schedules Hide after the toast's time. Hide clears the flag, and one second later CompleteHiding
 * deactivates the children and pulls the next toast. Each toast therefore takes its time plus 1 s:
 * with the 1.5 s default, a second queued toast appears 2.5 s after the first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiToastMissionComplete : MonoBehaviour {
	class AToast {
		public string msg;
		public float time;
		public AToast(string msg, float time) {
			this.msg = msg;
			this.time = time;
		}
	}
	
	public RectTransform messageTransform;
	public static UiToastMissionComplete instance;
	[HideInInspector] public bool isShowing;
	Queue<AToast> queue = new Queue<AToast>();

	void Awake() {
		instance = this;
		// Only the children are deactivated, so this object keeps running Invoke and receiving
		// calls.
		SetEnabled(false);
	}

	public void SetMessage(string msg) {
		messageTransform.GetComponent<Text>().text = msg;
	}

	void Show(AToast aToast) {
		SetMessage(aToast.msg);
		
		SetEnabled(true);
		GetComponent<Animator>().SetBool("show", true);

		Invoke("Hide", aToast.time);
		isShowing = true;
	}

	public void ShowMessage(string msg, float time = 1.5f) {
		AToast aToast = new AToast(msg, time);
		queue.Enqueue(aToast);
		ShowOldestToast();
	}

	void Hide() {
		GetComponent<Animator>().SetBool("show", false);
		Invoke("CompleteHiding", 1f);
	}

	void CompleteHiding() {
		SetEnabled(false);
		isShowing = false;
		ShowOldestToast();
	}

	void ShowOldestToast() {
		if (queue.Count == 0) return;
		// While a toast is showing, new ones wait; CompleteHiding resumes the queue.
		if (isShowing) return;

		AToast aToast = queue.Dequeue();
		Show(aToast);
	}

	void SetEnabled(bool enabled) {
		foreach (Transform child in transform) {
			child.gameObject.SetActive(enabled);
		}
	}
}
