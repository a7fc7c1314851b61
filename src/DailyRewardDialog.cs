/*
 * A daily reward dialog that tracks a streak of consecutive days in Prefs and flies reward gems to
 * the balance when the user claims. Start runs DayCheck, InitPrices and GiveGift in that order.
 * DayCheck advances or resets the stored streak. InitPrices assigns each cell its price and may
 * randomise the last cell. GiveGift lets every cell update its look from the streak. Claim then
 * runs ClaimEffect once, which splits the chosen cell's stars across several flying gems.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class DailyRewardDialog : Dialog
{
	public GameObject claimButton;
	[HideInInspector]
	public  int bonusQuantity;
	[Header("Prefab starFly:")]
	public GameObject rubyFly;
	private bool isClickedOnCollectButton = false;
	[HideInInspector]
	public int dailyRewardDays;
	[Header("Test DailyRewardDays:")]
	public bool isDebugDailyRewardDays;
	public int debugDailyRewardDays;
	[Space(8f)]
	public List<CellDailyReward> cellDailyRewardList;
	public int[] Prices;
	/// <summary>
	/// Last valid index into cellDailyRewardList, set in Start before InitPrices compares the
	/// streak against it.
	/// </summary>
	public static int MAX_DAY_ID;

	private int claimQuantity = 1;
	//parameter for generating number of stars randomly
	public int minStarsForRandom = 100;
    public int maxStarsForRandom = 1000;


	protected override void Start()
	{
		MAX_DAY_ID = cellDailyRewardList.Count - 1;
		base.Start();
		DayCheck();
		InitPrices();
		GiveGift();
	}
	
	public void Claim()
	{
		// Only the first click counts, so repeated taps cannot spawn a second wave of gems.
		if (isClickedOnCollectButton)
		{
			return;
		}
		isClickedOnCollectButton = true;
		StartCoroutine(ClaimEffect());
	}
	
	IEnumerator ClaimEffect()
	{
		CellDailyReward cellDailyReward;
		// A streak past the last cell reuses the last cell, and the gem count is capped at the
		// cell count.
		if (dailyRewardDays < cellDailyRewardList.Count)
		{
			cellDailyReward = cellDailyRewardList[dailyRewardDays];
			claimQuantity = dailyRewardDays + 1; // takes number of star from day and uses this number to generate stars fly
		}
		else
		{
			cellDailyReward = cellDailyRewardList[cellDailyRewardList.Count - 1];
			claimQuantity = cellDailyRewardList.Count;
		}
		
		if (cellDailyReward.stars > 0)
		{
			Vector3 startPosition = cellDailyReward.CenterPointTr.position;
			
			//------generate number of fly star randomly---------------------
			// Two more gems fly than claimQuantity. Example: 103 stars on day index 2 makes 5 gems
			// of 20 each.
			claimQuantity += 2;
			bonusQuantity = cellDailyReward.stars / claimQuantity;
			//-----------------------------------------------------------------
			
			Transform rubyBalance = GameObject.FindWithTag("RubyBalance").transform;
			Transform ruby = rubyBalance.Find("Ruby");
			
			Vector3 middlePoint = CUtils.GetMiddlePoint(startPosition, ruby.position, -0.4f);
			
			Vector3[] route = new Vector3[]{startPosition, middlePoint, ruby.position};
			
			Transform rubyFlyContainer = GameObject.FindWithTag("RubyFlyContainer").transform;
			
			for (int i = 0; i < claimQuantity; i ++)
			{
				GameObject gameObj = Instantiate(rubyFly);
				gameObj.transform.position = route[0];
				gameObj.transform.SetParent(rubyFlyContainer);
				
				if (i == claimQuantity -1)
				{
					// The last gem also carries the remainder that integer division dropped. With
					// 103 stars split over 5 gems, 103 % 5 = 3, so the last gem carries 23 instead
					// of 20. bonusQuantity has already been passed to the earlier gems, so only
					// the final tween sees the larger value.
					bonusQuantity += cellDailyReward.stars % claimQuantity;
				}
				
				iTween.MoveTo(gameObj, iTween.Hash("path", route, "time", 1f, "oncomplete", "OnMoveCompleteWithCountRuby", "oncompleteparams", bonusQuantity));
				iTween.ScaleTo(gameObj, iTween.Hash("scale", Vector3.one, "time", 0.3f));
				// Gems launch 0.1 s apart, so they arrive one after another.
				yield return new WaitForSeconds(0.1f);
			}
			
			Invoke("Close", 0.5f);
		}
		else 
		{
			// A cell with zero or negative stars closes at once with no animation.
			Close();
		}
	}

	private void InitPrices()
	{
		// In the debug mode, the test value overwrites the stored streak in Prefs itself, not only
		// this dialog's copy.
		if (isDebugDailyRewardDays)
		{
			Prefs.dailyRewardDays = debugDailyRewardDays;
		}
		dailyRewardDays = Prefs.dailyRewardDays;
		CellDailyReward cellDailyReward;
		int cellDailyRewardListCount = cellDailyRewardList.Count;
		for (int i = 0; i < cellDailyRewardListCount; i++)
		{
			cellDailyReward = cellDailyRewardList[i];
			// Prices needs at least as many entries as cellDailyRewardList, or this index is out
			// of range. Each cell gets its own index as its day number.
			cellDailyReward.InitCellsVars(i, i, Prices[i]);
		}
		
		if (dailyRewardDays > MAX_DAY_ID) {
			// generates random number of stars for last stay
			int randomStars = UnityEngine.Random.Range(minStarsForRandom, maxStarsForRandom);
			int lastIndexInArray = cellDailyRewardListCount - 1;
			cellDailyReward = cellDailyRewardList[lastIndexInArray];
			
			cellDailyReward.InitCellsVars(lastIndexInArray, dailyRewardDays, randomStars);
		}
		else if(dailyRewardDays == MAX_DAY_ID && Prefs.isWasReceivedSpecialItem) {
			// generates random number of stars for last stay
			int randomStars = UnityEngine.Random.Range(minStarsForRandom, maxStarsForRandom);
			int lastIndexInArray = cellDailyRewardListCount - 1;
			cellDailyReward = cellDailyRewardList[lastIndexInArray];
			
			cellDailyReward.InitCellsVars(lastIndexInArray, dailyRewardDays, randomStars);
		}
	}

	private void DayCheck()
	{
		int difference = TimeProvider.GetDifferenceDays(Prefs.dailyRewardLastDate);
		// Only a gap of exactly one day extends the streak. Any other difference returned by
		// TimeProvider, 0 included, resets it to 0. The last date is written in every case.
		if (difference == 1)
		{
			Debug.Log(" -- > New Reward!");
			dailyRewardDays = Prefs.dailyRewardDays;
			Prefs.dailyRewardDays = dailyRewardDays + 1;
		}
		else
		{
			Prefs.dailyRewardDays = 0;
		}
		WriteLastDateReward();
	}
	
	private	void WriteLastDateReward()
	{
		Prefs.dailyRewardLastDate = Convert.ToString(TimeProvider.LastReceovedDateTime);
	}
	
	private void GiveGift()
	{
		dailyRewardDays = Prefs.dailyRewardDays;
		//fill cells with ruby: completed, bonus
		CellDailyReward cellDailyReward;
		for (int i = 0; i < cellDailyRewardList.Count; i++)
		{
			cellDailyReward = cellDailyRewardList[i];
			cellDailyReward.UpdateStateByDay(dailyRewardDays);
		}
		
		//block "claim special item"
		if (dailyRewardDays == cellDailyRewardList.Count - 1)
		{
			Prefs.isWasReceivedSpecialItem = true; 
		}
	}
}
