/*
 * Tests gameplay on a fresh Game in each test. They cover hit and miss taps, combo growth, income
 * per second and level progress, earnings while away, level up, the click maximum and its refresh,
 * the x4 bonus and its ad flow, the blacksmith animation and SIPrefix formatting. Time moves
 * forward through Engine.Run and Engine.Step. Effects that keep no state of their own are checked
 * through console lines captured in log.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class PlayTests
{
    [Fact]
    public void AHitAddsTheTapAndARisingTextThatIsGoneAfterThreeSeconds()
    {
        using (Game g = new Game())
        {
            Transform spawner = GameObject.Find("TextSpanwer").transform;
            // A first hit adds 1 click and lowers levelClicks from 50 to 49. It also spawns a text
            // under TextSpanwer showing the amount, changes handleIncidacot's color away from
            // origin, and logs the sound and the anvil animation.
            g.Tap(true);
            Assert.Equal(1, g.gc.clicks);
            Assert.Equal(49, g.gc.levelClicks);
            Assert.Equal("1", spawner.GetChild(0).GetComponent<Text>().text);
            Assert.NotEqual(g.gc.origin, g.gc.handleIncidacot.color);
            Assert.Contains("Sound: Combo1", g.log.ToString());
            Assert.Contains("Animation Anvil: play = True", g.log.ToString());
            float y = spawner.GetChild(0).position.y;
            // The text rises during the first second and is gone by 1 + 2.1 = 3.1 seconds.
            Engine.Run(1);
            Assert.True(spawner.GetChild(0).position.y > y);
            Engine.Run(2.1f);
            Assert.Equal(0, spawner.childCount);
        }
    }

    [Fact]
    public void EveryThirdHitRaisesTheComboUpToFiveAndAMissResetsIt()
    {
        using (Game g = new Game())
        {
            // The third hit raises combo to 2 before its clicks are added, so 1 + 1 + 2 = 4. Each
            // later group of three hits works the same way: 2+2+3, 3+3+4, 4+4+5, then 5+5+5 once
            // combo is capped at 5, which gives 49.
            for (int i = 0; i < 3; i++)
                g.Tap(true);
            Assert.Equal(2, g.gc.combo);
            Assert.Equal(4, g.gc.clicks);
            Assert.Equal("2x", Game.Text("MultiplayerText").text);
            for (int i = 0; i < 12; i++)
                g.Tap(true);
            Assert.Equal(5, g.gc.combo);
            Assert.Contains("Sound: Combo5", g.log.ToString());
            // A miss resets combo to 1 and adds nothing, so clicks stay at the 49 traced above.
            g.Tap(false);
            Assert.Equal(1, g.gc.combo);
            Assert.Equal(49, g.gc.clicks);
            Assert.Contains("Sound: Miss", g.log.ToString());
        }
    }

    [Fact]
    public void IncomeEachSecondCountsTheLevelDownToTheLevelUpButtonAndStopsAtTheMaximum()
    {
        using (Game g = new Game())
        {
            // Each second adds clicksPerSecond to clicks and takes it from levelClicks, but not
            // below zero. So 3 - 2 = 1, and the next second gives 0 rather than -1, which is when
            // LvlButton appears.
            g.gc.clicksPerSecond = 2;
            g.gc.levelClicks = 3;
            Engine.Run(1);
            Assert.Equal(2, g.gc.clicks);
            Assert.Equal(1, g.gc.levelClicks);
            Assert.False(g.gc.LvlButton.activeSelf);
            Engine.Run(1);
            Assert.Equal(0, g.gc.levelClicks);
            Assert.True(g.gc.LvlButton.activeSelf);
            // Income is capped at maxClicks, so 99 + 2 gives 100.
            g.gc.clicks = 99;
            Engine.Run(1);
            Assert.Equal(100, g.gc.clicks);
        }
    }

    [Fact]
    public void TheSecondsSinceQuittingAreEarnedAtTheNextStart()
    {
        using (Game g = new Game())
        {
            // After YesButton saves, the sysString time is set 30 seconds back, so the next Start
            // pays 30 × 2 = 60 clicks. The range leaves room for the seconds the test itself
            // takes.
            g.gc.clicksPerSecond = 2;
            g.gui.YesButton();
            PlayerPrefs.SetString("sysString", DateTime.Now.AddSeconds(-30).ToBinary().ToString());
            PlayerPrefs.Save();
            g.Start();
            Assert.InRange(g.gc.clicks, 60, 62);
        }
    }

    [Fact]
    public void LevelUpShowsTheNextLevelAndSetsTheNewTarget()
    {
        using (Game g = new Game())
        {
            // One hit takes levelClicks from 1 to 0 and shows LvlButton. UpgradeLevel moves to
            // level 1, swaps which level object is shown, sets levelClicks to 50 × 1 × 15 = 750
            // and saves curLevel.
            g.gc.levelClicks = 1;
            g.Tap(true);
            Assert.True(g.gc.LvlButton.activeSelf);
            g.gui.UpgradeLevel();
            Assert.Equal(1, g.gc.curLevel);
            Assert.False(g.gc.levels[0].activeSelf);
            Assert.True(g.gc.levels[1].activeSelf);
            Assert.False(g.gc.LvlButton.activeSelf);
            Assert.Equal(50 * 1 * 15, g.gc.levelClicks);
            Assert.Equal(1, g.scene.saveManager.curData.curLevel);
        }
    }

    [Fact]
    public void AtTheMaximumTapsAddNothingUntilARefreshMovesTheClicksIntoIt()
    {
        using (Game g = new Game())
        {
            // At the maximum a hit adds nothing and shows refreshAnimationGO. RefreshButton takes
            // effect on the next step: it raises maxClicks from 100 to 200, resets clicks to zero
            // and saves the new maximum.
            g.gc.clicks = 100;
            g.Tap(true);
            Assert.Equal(100, g.gc.clicks);
            Assert.Equal("Reached maximum", GameObject.Find("TextSpanwer").transform.GetChild(0).GetComponent<Text>().text);
            Assert.True(g.gc.refreshAnimationGO.activeSelf);
            g.gui.RefreshButton();
            Engine.Step();
            Assert.Equal(200, g.gc.maxClicks);
            Assert.Equal(0, g.gc.clicks);
            Assert.False(g.gc.refreshAnimationGO.activeSelf);
            Assert.Equal(200, g.scene.saveManager.curData.maxClicks);
        }
    }

    [Fact]
    public void ThreeBonusesAreFreeThenOnlyAFinishedAdGivesFourTimesForTheBonusTime()
    {
        using (Game g = new Game())
        {
            // The first three _GetBonusX4 calls need no ad, and while the bonus is active one hit
            // adds 4 clicks.
            for (int i = 0; i < 3; i++)
                g.gui._GetBonusX4();
            Assert.Equal(3, g.scene.cm.GetBonusCount);
            g.Tap(true);
            Assert.Equal(4, g.gc.clicks);
            // A fourth call opens WarningPanel, and declining closes it. Accepting counts the
            // bonus only when the ad outcome is Finished, not Skipped.
            g.gui._GetBonusX4();
            Assert.True(g.gui.WarningPanel.activeSelf);
            g.gui._DeclineCombo();
            Assert.False(g.gui.WarningPanel.activeSelf);
            Advertisement.outcome = ShowResult.Skipped;
            g.gui._GetBonusX4();
            g.gui._AcceptCombo();
            Assert.Equal(3, g.scene.cm.GetBonusCount);
            Advertisement.outcome = ShowResult.Finished;
            g.gui._GetBonusX4();
            g.gui._AcceptCombo();
            Assert.Equal(4, g.scene.cm.GetBonusCount);
            // After 31 seconds the bonus time is over and multiplayer is back to 1. GetBonusCount
            // keeps its value across Restart.
            Engine.Run(31);
            Assert.Equal(1, g.scene.cm.multiplayer);
            g.Restart();
            Assert.Equal(4, g.scene.cm.GetBonusCount);
        }
    }

    [Fact]
    public void WithNoAdReadyTheBonusIsGivenAtOnce()
    {
        using (Game g = new Game())
        {
            // With outcome null the bonus is given at once even past the three free ones:
            // WarningPanel stays closed and multiplayer becomes 4.
            Advertisement.outcome = null;
            g.scene.cm.GetBonusCount = 5;
            g.gui._GetBonusX4();
            Assert.False(g.gui.WarningPanel.activeSelf);
            Assert.Equal(8, g.scene.cm.GetBonusCount);
            Assert.Equal(4, g.scene.cm.multiplayer);
        }
    }

    [Fact]
    public void TheBlacksmithPlaysHisAnimationAndClip()
    {
        using (Game g = new Game())
        {
            g.scene.blacksmith.playBlackSmith();
            Assert.Contains("Animation Blacksmith: play = True", g.log.ToString());
            Assert.Contains("Sound: Hammering", g.log.ToString());
        }
    }

    [Fact]
    public void AmountsGoThroughSIPrefixTheSameInAnyCulture()
    {
        // German culture uses a comma as its decimal separator, so these checks show that the
        // output still uses a period. The finally block restores the culture for later tests.
        System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        try
        {
            // Values below 1000 print as they are. From 1000 up they are scaled and given a
            // suffix, so 1500 becomes 1.5k and 2500000 becomes 2.5M.
            Assert.Equal("7", SIPrefix.GetClicks(7));
            Assert.Equal("999.99", SIPrefix.GetClicks(999.99));
            Assert.Equal("1k", SIPrefix.GetClicks(1000));
            Assert.Equal("1.5k", SIPrefix.GetClicks(1500));
            Assert.Equal("2.5M", SIPrefix.GetClicks(2500000));
        }
        finally
        {
            System.Globalization.CultureInfo.CurrentCulture = culture;
        }
    }
}
