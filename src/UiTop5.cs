/*
 * Builds and shows a live leaderboard. CalculateRankForAllRiders collects the player and every bot
 * with their scores, sorts them by descending score, and writes each one's 1-based rank back onto
 * its shared RiderDataEntity. UpdateHUD fills five rows from that list and tints the player's row.
 * It shows a separate player panel when the player ranks below fifth. GetCurrentLeaderRider uses
 * the same ranking to find the Rider object at first place.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using UnityEngine.UI;

public class UiTop5 : MonoBehaviour {
    private static UiTop5 instance = null;
	
	/// <summary>
	/// A struct pairing a score with a reference to the rider's data, so copies still write rank to
	/// the same entity.
	/// </summary>
	public struct Player {
        public int score;
        public RiderDataEntity riderDataEntity;
		
		public Player(int score, RiderDataEntity riderDataEntity) {
            this.score = score;
            this.riderDataEntity = riderDataEntity;
        }
    }
	
	public static UiTop5 Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<UiTop5>();
			}
			
			return instance;
		}
	}
	
	public GameObject PlayerMePanel;
	public Text NamePlayerMe;
	public Text ScorePlayerMe;
	public Text[] NamePlayerList;
	public Text[] ScorePlayerList;
	
	public void InitHUD(){
		UpdateHUD();
	}
	
	public void ClearHUD(){
		for (int i = 0; i < 5; i++){
			NamePlayerList[i].text = string.Empty;
			ScorePlayerList[i].text = string.Empty;
		}
		NamePlayerMe.text = string.Empty;
		ScorePlayerMe.text = string.Empty;
	}
	
	public void UpdateHUD(){
		RiderDataEntity playerRiderDataEntity = null;
		if (PlayerManager.Instance.singleRider != null)
		{
			playerRiderDataEntity = PlayerManager.Instance.singleRider.riderDataEntity;
		}
		
		List<Player> listRider = CalculateRankForAllRiders();
		
		for (int i = 0; i < 5; i++){
			//set name and score
			if (i < listRider.Count) {
				// The row text is "rank  name", which is then cut to 16 characters including the
				// prefix. For "3  " plus a 17-letter name, the result is 20 characters, cut to 16,
				// so the name keeps 13 letters.
				NamePlayerList[i].text = (i+1) + "  " + listRider[i].riderDataEntity.name;
				
				// Negative scores are shown as 0; the sort still uses the raw value.
				int scoreResult = listRider[i].score >= 0 ? listRider[i].score : 0;
				ScorePlayerList[i].text = "" + scoreResult;
				
				//format
				string nameStr = NamePlayerList[i].text;
				int textLength = (nameStr.Length > 16) ? 16 : nameStr.Length;
				NamePlayerList[i].text = nameStr.Substring (0, textLength);
			}
			else {
				NamePlayerList[i].text = string.Empty;
				ScorePlayerList[i].text = string.Empty;
			}
			
			//set color
			if (playerRiderDataEntity != null && i < listRider.Count)
			{
				if (listRider[i].riderDataEntity.id == playerRiderDataEntity.id)
				{
					NamePlayerList[i].color = new Color32(212,  96, 101, 255);
				}
				else
				{
					NamePlayerList[i].color = new Color32(255, 255, 255, 255);
				}
			}
			else
			{
				NamePlayerList[i].color = new Color32(255, 255, 255, 255);
			}
		}
		
		//player info
		if (playerRiderDataEntity != null)
		{
			// The player is always in listRider here, because CalculateRankForAllRiders adds the
			// single rider whenever it exists. Find therefore returns the player's entry, not a
			// default struct.
			Player player = listRider.Find(item => item.riderDataEntity.id == playerRiderDataEntity.id);
			// The separate panel appears only when the player is off the top five; it uses a
			// 14-character limit.
			if (player.riderDataEntity.rank > 5) {
				NamePlayerMe.text = player.riderDataEntity.rank + "  " + player.riderDataEntity.name;
				
				int scoreResult = player.score >= 0 ? player.score : 0;
				ScorePlayerMe.text = "" + scoreResult;
				
				//format
				string nameStr = NamePlayerMe.text;
				int textLength = (nameStr.Length > 14) ? 14 : nameStr.Length;
				NamePlayerMe.text = nameStr.Substring (0, textLength);
				
				PlayerMePanel.SetActive(true);
			}
			else {
				PlayerMePanel.SetActive(false);
			}
		}
		else {
			PlayerMePanel.SetActive(false);
		}
	}

	public static List<Player> CalculateRankForAllRiders() {
		List<Player> playersList = new List<Player>();
		int score;
		Player player;

		// Player
		if (PlayerManager.Instance.singleRider != null)
		{
			RiderDataEntity playerRiderDataEntity = PlayerManager.Instance.singleRider.riderDataEntity;
			score = PlayerManager.Instance.singleRider.GetScore();
			player = new Player(score, playerRiderDataEntity);
			playersList.Add(player);
		}

		// Bots
		List<RiderDataEntity> botsList = BotManager.Instance.listBotRiderDataEntity;
		foreach (RiderDataEntity botDataEntity in botsList)
		{
			// Bot score is CounterManager's result for points and kills, plus the bot's own
			// scoreAddition.
			score = CounterManager.Instance.GetScoreResult(botDataEntity.points, botDataEntity.kills);
			score += botDataEntity.scoreAddition;
			player = new Player(score, botDataEntity);
			playersList.Add(player);
		}
		
		// OrderByDescending is stable, so tied scores keep insertion order: the player first, then
		// bots in list order.
		var sortedList = playersList.OrderByDescending(p => p.score);
		List<Player> finalPlayersList = new List<Player>();
		
		foreach (Player rankedPlayer in sortedList) {
			finalPlayersList.Add(rankedPlayer);
			// Rank equals the list count after adding, so the first entry gets 1. This overwrites
			// any earlier rank on the entity.
			rankedPlayer.riderDataEntity.rank = finalPlayersList.Count;
		}

		return finalPlayersList;
	}
	
	public static Rider GetCurrentLeaderRider() {
		List<Player> playersList = CalculateRankForAllRiders();
		// At least one rider, player or bot, must exist for index 0.
		Player player = playersList[0];
		ulong id = player.riderDataEntity.id;

		Rider leaderRider = null;
		if (PlayerManager.Instance.singleRider != null && PlayerManager.Instance.singleRider.riderDataEntity.id == id)
		{
			leaderRider = PlayerManager.Instance.singleRider;
		}
		else
		{
			// Bots are looked up by id in listBaseRider; Find returns null if no match is there.
			leaderRider = BotManager.Instance.listBaseRider.Find(item => item.riderDataEntity.id == id);
		}
		
		return leaderRider;
	}
}
