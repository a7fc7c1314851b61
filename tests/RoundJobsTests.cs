// Job tests of the rounds: classic, king, team, start bigger, interstitials, missions.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Video = GoogleMobileAds.Api.RewardBasedVideoAd;

public class RoundJobsTests
{
    static T[] All<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectsOfType<T>(); }

    [Fact] // 5
    public void ClassicRoundFromPlayToReward()
    {
        // After launching, the nickname is typed through a command string. The round is then
        // checked against the config's counts: bots, uneaten food and background elements.
        Jobs.Launch("classic");
        RiderScriptableObject config = Jobs.Config;
        Jobs.Run("set UiHome.NicknameInputField Ace");
        Rider player = Jobs.Play(GameMode.CLASSIC);
        BotManager bots = BotManager.Instance;
        Assert.Equal("Ace", player.riderDataEntity.name);
        Assert.Equal(config.count_Bots, bots.listBaseRider.Count);
        Assert.All(bots.listBaseRider, b => Assert.False(string.IsNullOrEmpty(b.NameTextTextMesh.text)));
        // Food already being eaten is left out, so only untouched food has to match count_Food.
        Assert.Equal(config.count_Food, All<Food>().Count(f => !f.beingEat));
        Assert.NotEmpty(All<PowerUp>());
        Assert.Equal(config.count_BgElement, All<BgElement>().Length);
        // The left border is expected at the negated initial radius: for a radius of 50 it sits at
        // x = -50.
        Assert.Equal(-config.initialRadius_Border, BorderBoxManager.Instance.borderLeftTransform.position.x);

        // Steering, sprint and its meter on the HUD.
        Jobs.Run("drag 1 0", "sprint on", "wait 1");
        // After a one-second drag to the right, an up.x above 0.5 means the head points within 60
        // degrees of the +x axis.
        Assert.True(player.Head.tr.up.x > 0.5f);
        // While sprint is held, SpeedMultiplier is expected to equal originalSpeedMultiplier.
        // After release it is expected to be exactly 1.
        Assert.Equal(player.originalSpeedMultiplier, player.SpeedMultiplier);
        // Sprint points are read as a 0-to-1 value, so anything below 1 shows a drain.
        float drained = player.sprintPoints;
        Assert.True(drained < 1);
        // The HUD bar's fillAmount must equal sprintPoints exactly, with no scaling.
        Assert.Equal(drained, UiSprint.Instance.bar_filled.fillAmount);
        Jobs.Run("sprint off", "release", "wait 1");
        Assert.Equal(1, player.SpeedMultiplier);
        // A further second without sprint must refill the points above the drained reading.
        Assert.True(player.sprintPoints > drained);

        // Food just ahead is eaten: points and a longer pike.
        Food food = All<Food>().First(f => !f.beingEat && Vector2.Distance(f.transform.position, player.Head.tr.position) > 5);
        int points = player.points;
        float length = player.equipment.pike.pike2.localScale.y;
        // The picked food lay more than 5 units away, so it could not touch the head before the
        // baseline points and pike length were read. It is now moved one unit ahead along the
        // head's facing direction.
        food.transform.position = player.Head.tr.position + player.Head.tr.up;
        Jobs.Run("wait 0.1");
        Assert.True(player.points > points);
        Assert.True(player.equipment.pike.pike2.localScale.y > length);

        // A touched power-up is taken away.
        PowerUp powerUp = All<PowerUp>().First();
        powerUp.transform.position = player.Head.tr.position;
        Jobs.Run("wait 0.5");
        // Unity's overloaded == reports a destroyed object as null, so this checks that the
        // power-up was destroyed, not just hidden.
        Assert.True(powerUp == null);

        // The player's kill: counted, shown, the victim drops food and is replaced.
        Rider victim = Jobs.KillBot();
        // The victim's dying flag and the player's kill count change at once. The HUD kills text
        // is only checked after the 1.1 s wait.
        Assert.True(victim.dieing);
        Assert.Equal(1, player.kills);
        Jobs.Run("wait 1.1");
        Assert.Equal("1", UiSystem.Instance.KillsText.text);
        // Dropped food is traced to the victim through foodDataEntity.riderId matching the
        // victim's id.
        Assert.Contains(All<Food>(), f => f.foodDataEntity.riderId == victim.riderDataEntity.id);
        Assert.DoesNotContain(victim, bots.listBaseRider);
        // The victim has left the list, yet the count is back at count_Bots, so in classic mode a
        // new bot takes its place.
        Assert.Equal(config.count_Bots, bots.listBaseRider.Count);
        Assert.True(player.riderDataEntity.rank > 0);

        // The player's death: results, bests saved and reported, the reward flies to the balance.
        Rider killer = bots.listBaseRider.First(b => !b.dieing);
        // The text that OntoPike returns is kept and searched later for the score report.
        string output = Jobs.OntoPike(player, killer);
        Assert.True(player.dieing);
        Jobs.Run("wait 2");
        CounterManager counters = CounterManager.Instance;
        UiGameOver over = UiGameOver.Instance;
        Assert.Equal(killer.riderDataEntity.name + " killed you", over.EnemyKilledYouText.text);
        Assert.True(over.panel.gameObject.activeSelf);
        // The time line is built as "time X factor", for example "42 X 2".
        Assert.Equal(counters.time + " X " + counters.timeFactor, over.Time.text);
        Assert.Equal("1 X " + counters.killsFactor, over.Kills.text);
        Assert.Equal(counters.TotalResult.ToString(), over.TotalResult.text);
        // GetDataForHomeBoard is called first so that dataForHomeBoard holds the bests saved by
        // this round.
        PlayerInfo.Instance.GetDataForHomeBoard();
        Assert.Equal(counters.score, PlayerInfo.dataForHomeBoard.bestScore);
        Assert.Equal(1, PlayerInfo.dataForHomeBoard.bestKills);
        Assert.Contains("ReportScore 1 KILLS", output);
        // The total is read before closing. The balance is still 0 just after the click and only
        // equals the total 2.5 s later, so the reward is credited over time, not on the click.
        int total = counters.TotalResult;
        Jobs.Run("click UiGameOver.OkClose");
        Assert.Equal(0, CurrencyController.GetBalance());
        Jobs.Run("wait 2.5");
        Assert.Equal(total, CurrencyController.GetBalance());
    }

    [Fact] // 6
    public void KingRoundCountsDownUnreplacedBotsPointsTheArrowWinsWithBonusAndLosesAfterKillScreen()
    {
        Jobs.Launch("king");
        Rider player = Jobs.Play(GameMode.KING);
        BotManager bots = BotManager.Instance;
        UiGameOver over = UiGameOver.Instance;
        // n is the random bot count. The King counter includes the player, so n = 9 shows "10/10".
        int n = bots.countSpawnedBotsRandom;
        Assert.InRange(n, Jobs.Config.countSpawnedBotsRandomMin, Jobs.Config.countSpawnedBotsRandomMax);
        Assert.Equal(n, bots.listBaseRider.Count);
        // Both sides of the counter start at n + 1.
        Assert.Equal((n + 1) + "/" + (n + 1), UiTopKingAndTeam.Instance.CounterKingText.text);

        Jobs.KillBot();
        Jobs.Run("wait 1.1");
        // In King mode a killed bot is not replaced. The list drops to n - 1 and the counter's
        // left side falls by one while its right side stays at n + 1.
        Assert.Equal(n - 1, bots.listBaseRider.Count);
        Assert.Equal(n + "/" + (n + 1), UiTopKingAndTeam.Instance.CounterKingText.text);
        // After the first kill the King arrow is expected to be switched on.
        Assert.True(Jobs.Find<UiArrowKing>().isOn);

        while (bots.listBaseRider.Count > 0) Jobs.KillBot();
        // Once every bot is dead, the victory panel shows within 1.5 s. The win count and the
        // "300" bonus are only checked after 3 more seconds.
        Jobs.Run("wait 1.5");
        Assert.True(over.VictoryPanelGO.activeInHierarchy);
        Jobs.Run("wait 3");
        Assert.False(over.EnemyKilledYouText.gameObject.activeInHierarchy);
        Assert.Equal(1, Prefs.winCountKingMode);
        Assert.Equal("300", over.BonusResult.text);
        Assert.True(over.PanelBonusPanelVictorySmallGO.activeSelf);

        // Second round: the player dies with two bots left (third place).
        Jobs.Run("click UiGameOver.OkClose", "wait 0.1");
        Jobs.Play(GameMode.KING);
        while (bots.listBaseRider.Count > 2) Jobs.KillBot();
        // The loop above stops at two bots, so the player dies in third place.
        Rider killer = Jobs.KillPlayer();
        Jobs.Run("wait 1.2");
        Assert.True(over.EnemyKilledYouText.gameObject.activeInHierarchy);
        Assert.Equal(killer.riderDataEntity.name + " killed you", over.EnemyKilledYouText.text);
        Jobs.Run("wait 2");
        // The "killed you" line comes first, and the defeat panel only 2 s later.
        Assert.True(over.DefeatPanelGO.activeInHierarchy);
        Jobs.Run("wait 3");
        // Third place is expected to give a "100" bonus, and the King win count stays at 1.
        Assert.Equal("100", over.BonusResult.text);
        Assert.True(over.PanelBonusPanelDefeatSmallGO.activeSelf);
        Assert.Equal(1, Prefs.winCountKingMode);
    }

    [Fact] // 7
    public void TeamRoundHasColouredTeamsSparesTeammatesAndIsWonWithTeamBonus()
    {
        Jobs.Launch("team");
        Rider player = Jobs.Play(GameMode.TEAM);
        BotManager bots = BotManager.Instance;
        int team = player.riderDataEntity.riderTeamId;
        // Mates and enemies are picked by the player's team id: team 1 means list 1 holds the
        // mates, any other id makes list 2 the mates.
        var mates = team == 1 ? bots.listBaseRiderTeam_1 : bots.listBaseRiderTeam_2;
        var enemies = team == 1 ? bots.listBaseRiderTeam_2 : bots.listBaseRiderTeam_1;
        Assert.NotEqual(bots.teamColor1, bots.teamColor2);
        Assert.All(bots.listBaseRiderTeam_1, b => Assert.Equal(bots.teamColor1, b.riderDataEntity.setProfile.color));
        Assert.All(bots.listBaseRiderTeam_2, b => Assert.Equal(bots.teamColor2, b.riderDataEntity.setProfile.color));
        Assert.Equal(team == 1 ? bots.teamColor1 : bots.teamColor2, player.riderDataEntity.setProfile.color);
        // The enemy side has exactly one more bot than the mate side, so counting the player both
        // teams are the same size.
        Assert.Equal(mates.Count + 1, enemies.Count);
        UiTopKingAndTeam hud = UiTopKingAndTeam.Instance;
        // Each HUD counter adds 1 to the side the player belongs to.
        Assert.Equal((bots.listBaseRiderTeam_1.Count + (team == 1 ? 1 : 0)).ToString(), hud.CounterTeamLeftText.text);
        Assert.Equal((bots.listBaseRiderTeam_2.Count + (team == 2 ? 1 : 0)).ToString(), hud.CounterTeamRightText.text);

        // The attempt on a teammate must leave it alive.
        Rider mate = Jobs.KillBot(mates[0]);
        Assert.False(mate.dieing);
        while (enemies.Count > 0) Jobs.KillBot(enemies[0]);
        // The loop above kills enemies[0] on each pass until the list is empty. Five seconds later
        // the team win is expected to be saved and the victory panel shown.
        Jobs.Run("wait 5");
        Assert.Equal(1, Prefs.winCountTeamMode);
        Assert.True(UiGameOver.Instance.VictoryPanelGO.activeSelf);
        Assert.False(UiGameOver.Instance.EnemyKilledYouText.gameObject.activeInHierarchy);
        // A team win is expected to show a "400" bonus.
        Assert.Equal("400", UiGameOver.Instance.BonusResult.text);
    }

    [Fact] // 8
    public void RewardedVideoStartsClassicRoundBiggerAndUnrewardedOneStartsNormalRound()
    {
        Jobs.Launch("bigger");
        RiderScriptableObject config = Jobs.Config;
        // The classic tutorial is marked as seen before the Start Bigger button is checked on the
        // home screen.
        Prefs.SetTutorialStateByType(GameMode.CLASSIC, true);
        Assert.True(UiHome.Instance.StartBiggerButtonGO.activeSelf);
        Jobs.Run("click UiHome.OnClickStartBiggerPlay", "wait 2.1");
        // A rewarded video must start the round with at least startingPoints plus
        // startPoints_StartBigger_PowerUp.
        Assert.True(PlayerManager.Instance.singleRider.points >= config.startingPoints + config.startPoints_StartBigger_PowerUp);

        Jobs.Run("click UiGameOver.GoToStartScene");
        Assert.True(UiHome.Instance.StartBiggerButtonGO.activeSelf);
        // rewardOnShow is set to false so the video plays without a reward. The finally block sets
        // it back to true even if the click throws, so later tests still get rewarded videos.
        Video.rewardOnShow = false;
        try { Jobs.Run("click UiHome.OnClickStartBiggerPlay", "wait 0.1"); }
        finally { Video.rewardOnShow = true; }
        // Without the reward the game scene still opens, but the points stay below the bigger
        // start.
        Assert.Equal(AllGameSceneManager.NameScene.GAME, AllGameSceneManager.Instance.currentNameScene);
        Assert.True(PlayerManager.Instance.singleRider.points < config.startingPoints + config.startPoints_StartBigger_PowerUp);
    }

    [Fact] // 9
    public void InterstitialShowsBetweenRoundsWhenDelayAllowsAndNeverAfterNoAds()
    {
        Jobs.Launch("interstitial");
        Text log = UiDebugPanel.Instance.debugText;
        // Each call plays one classic round, dies and closes the results. It reports whether the
        // debug log then contains "HandleOnAdOpened".
        Func<bool> roundShowsAd = () =>
        {
            // The log is cleared first, so only the current round's ad event is counted.
            Jobs.Run("click UiDebugPanel.ClearText");
            Jobs.Play(GameMode.CLASSIC);
            Jobs.KillPlayer();
            Jobs.Run("wait 2");
            Assert.True(UiGameOver.Instance.panel.gameObject.activeSelf);
            Jobs.Run("click UiGameOver.OkClose");
            return log.text.Contains("HandleOnAdOpened");
        };
        // The first round shows no interstitial. Once delayTime is 0 the next round shows one.
        Assert.False(roundShowsAd());
        Jobs.Run("set DelayManager.delayTime 0");
        Assert.True(roundShowsAd());
        Jobs.Run("click UiHome.OnClickStore");
        IapManager.Instance.DeliverPurchaseForTest(IapManager.PRODUCT_NO_ADS);
        // After the no-ads purchase is delivered, no interstitial opens even with a zero delay.
        Assert.False(roundShowsAd());
    }

    [Fact] // 10
    public void MissionCardsTrackARoundToastTheCompletionCollectTheAwardAndChangeNextDay()
    {
        // Launch returns the save path, which Relaunch reuses at the end of the test.
        string save = Jobs.Launch("missions");
        UiMissionPanel panel = UiMissionPanel.Instance;
        Jobs.Run("click UiMissionPanel.OnOpen");
        Assert.All(panel.cardPanelsArray, c => Assert.True(c.cardPanelGO.activeSelf));
        UiMissionPanel.CardPanel card = panel.cardPanelsArray[0];
        Assert.Equal("First blood", card.TitleText.text);
        // The first card, "First blood", starts at 0 of 1.
        Assert.Equal("0/1", card.MisssionCounterText.text);
        Jobs.Run("click UiMissionPanel.OnClose");

        Jobs.Play(GameMode.CLASSIC);
        Jobs.KillPlayer();
        // The toast text is read right after the death, before any wait.
        Assert.Equal("Done! You played a Classic round", UiToastMissionComplete.instance.messageTransform.GetComponent<Text>().text);
        Jobs.Run("wait 2", "click UiGameOver.OkClose", "wait 2.5");
        // The countdown must read as two-digit hours, minutes and seconds.
        Assert.Matches(@"^\d\d:\d\d:\d\d$", panel.CountDownText.text);
        // After the round, one mission out of three is expected to show as done.
        Assert.Equal("1/3", panel.CloudText.text);
        UIMissionButtonAnimation button = UIMissionButtonAnimation.Instance;
        // The mission button's target panel must have moved above its begin point.
        Assert.True(button.targetPanel.transform.position.y > button.beginPoint.y);
        int balance = CurrencyController.GetBalance();
        Jobs.Run("click UiMissionPanel.OnOpen");
        Assert.True(card.CheckmarkImageGO.activeSelf);
        // The completed card shows a checkmark, and the pending award total is 100.
        Assert.Equal("100", panel.TotalAwardCountText.text);
        Jobs.Run("click UiMissionPanel.OnClickCollect");
        Assert.Equal(balance + 100, CurrencyController.GetBalance());
        Assert.Equal("0", panel.TotalAwardCountText.text);

        // The last date is set to one day back in the same text format the tests use elsewhere.
        // The relaunch on the same save then brings a new day, whose first card is "Treasure".
        Prefs.missionsLastDate = Convert.ToString(DateTime.UtcNow.AddDays(-1));
        Jobs.Relaunch(save);
        Jobs.Run("click UiMissionPanel.OnOpen");
        Assert.Equal("Treasure", UiMissionPanel.Instance.cardPanelsArray[0].TitleText.text);
    }
}
