/*
 * Flies flyGameObject from its current position to the object tagged RubyBalance along a
 * three-point path, shrinking it to 0.7 scale over the same 0.3 s, then closes the dialog 0.5 s
 * later. When flyGameObject is unassigned, Claim does nothing at all, not even close.
 */
using UnityEngine;

public class ClaimEffectDialog : Dialog 
{
	public GameObject flyGameObject;
	public int bonusQuantity = 5;
	
	public bool debugOffAnim = false;

	public virtual void Claim()
	{
		ClaimEffect();
	}
	
	void ClaimEffect()
	{
		if (flyGameObject == null)
		{
			return;
		}
		
		//arrange
		flyGameObject.transform.SetParent(transform.root);
		
		Transform rubyBalance = GameObject.FindWithTag("RubyBalance").transform;
		
		Vector3 middlePoint = CUtils.GetMiddlePoint(flyGameObject.transform.position, rubyBalance.position, -0.4f);
		
		Vector3[] route = new Vector3[]{flyGameObject.transform.position, middlePoint, rubyBalance.position};
		
		// The middle point bends the path between start and balance. Because no oncompletetarget
		// is given, iTween sends OnMoveCompleteWithCountRuby to flyGameObject itself, with
		// bonusQuantity as its argument.
		iTween.MoveTo(flyGameObject, iTween.Hash("path", route, "time", 0.3f, "oncomplete", "OnMoveCompleteWithCountRuby", "oncompleteparams", bonusQuantity));
		iTween.ScaleTo(flyGameObject, iTween.Hash("scale", 0.7f * Vector3.one, "time", 0.3f));
		
		Invoke("Close", 0.5f);
	}
}
