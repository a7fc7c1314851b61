/*
 * Shows mode-specific counters above the game. In KING mode, it shows riders alive over riders
 * spawned. In TEAM mode, it shows the headcount of each team. In any other mode both panels are
 * hidden and UpdateHUD changes nothing. InitHUD sets panel visibility and team colours, then runs
 * one update. The player adds to the counts only while it exists and is not dying.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiTopKingAndTeam : MonoBehaviour {
    private static UiTopKingAndTeam instance = null;
	
	public static UiTopKingAndTeam Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<UiTopKingAndTeam>();
			}
			
			return instance;
		}
	}
	
	public GameObject TopKingPanel;
	public GameObject TopTeamPanel;
	public Text CounterKingText;
	public Text CounterTeamLeftText;
	public Text CounterTeamRightText;
	
	public void InitHUD(){
		
		if (AllGameSceneManager.CurrentMode == GameMode.KING) {
			TopKingPanel.SetActive(true);
			TopTeamPanel.SetActive(false);
		}
		else if (AllGameSceneManager.CurrentMode == GameMode.TEAM) {
			TopKingPanel.SetActive(false);
			TopTeamPanel.SetActive(true);
			CounterTeamLeftText.color = BotManager.Instance.teamColor1;
			CounterTeamRightText.color = BotManager.Instance.teamColor2;
		}
		else {
			TopKingPanel.SetActive(false);
			TopTeamPanel.SetActive(false);
		}
		
		UpdateHUD();
	}
	
	public void ClearHUD(){
		CounterKingText.text = string.Empty;
		CounterTeamLeftText.text = string.Empty;
		CounterTeamRightText.text = string.Empty;
		TopKingPanel.SetActive(false);
		TopTeamPanel.SetActive(false);
	}
	
	public void UpdateHUD(){
		
		if (AllGameSceneManager.CurrentMode == GameMode.KING) {
			int aliveCount = BotManager.Instance.listBotRiderDataEntity.Count;
			int totalRiders = BotManager.Instance.countSpawnedBotsRandom;
			// Worked example: with 7 bots left of 10 spawned and the player alive, the text reads
			// 8/11. The total always adds one for the player, even when the player is dead.
			aliveCount = aliveCount + ((PlayerManager.Instance.singleRider != null && ! PlayerManager.Instance.singleRider.dieing ) ? 1 : 0);
			totalRiders ++;
			CounterKingText.text = aliveCount + "/" + totalRiders;
		}
		else if (AllGameSceneManager.CurrentMode == GameMode.TEAM) {
			int team_1Count = BotManager.Instance.listBaseRiderTeam_1.Count;
			int team_2Count = BotManager.Instance.listBaseRiderTeam_2.Count;
			if (PlayerManager.Instance.singleRider != null && ! PlayerManager.Instance.singleRider.dieing ) {
				// Any team id other than 1 counts the player toward the right-hand team.
				if (PlayerManager.Instance.singleRider.riderDataEntity.riderTeamId == 1) {
					team_1Count ++;
				}
				else {
					team_2Count ++;
				}
			}

			CounterTeamLeftText.text = team_1Count.ToString();
			CounterTeamRightText.text = team_2Count.ToString();
		}
	}
}
