/*
 * Integration tests that drive a Game harness through saving, loading and the score and feed
 * server. Each test builds its own Game in a using block, changes state through gui, gc and scene,
 * and advances time with Engine.Run. It then calls Start or Restart to check what survives a fresh
 * start, through the log text and the restored fields.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using PELSARA;
using UnityEngine;
using Xunit;

public class SaveAndServerTests
{
    [Fact]
    public void ProgressIsSavedEveryTenSecondsAndRestoredAtTheNextStart()
    {
        using (Game g = new Game())
        {
            // The save file already exists right after the Game is constructed, before any time
            // has passed.
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "playerInfo.dat")));
            for (int i = 0; i < 3; i++)
                g.Tap(true);
            g.gc.clicks = 30;
            g.gui.UpgradeButton(g.scene.items[1]);
            g.gc.factoryName = "Forge";
            g.gui.UpgradeLevel();
            g.scene.cm.GetBonusCount = 2;
            // Running ten seconds reaches the periodic save, and "Saved" in the log confirms it.
            // The Start call that follows then reads the state back from disk.
            Engine.Run(10);
            Assert.Contains("Saved", g.log.ToString());
            g.Start();
            Items glove = g.scene.items[1].GetComponent<Items>();
            Assert.Equal(1, glove.Bcount);
            Assert.Equal(37.5, glove.Bcost);
            Assert.Equal(1, g.gc.clicksPerSecond);
            Assert.Equal(1, g.gc.curLevel);
            Assert.Equal(2, g.gc.combo);
            Assert.Equal(2, g.scene.cm.GetBonusCount);
            Assert.Equal("Forge", Game.Text("SmithyName").text);
        }
    }

    [Fact]
    public void ASaveFileOfAnotherTypeIsRefused()
    {
        using (Game g = new Game())
        {
            g.gc.clicks = 50;
            g.gui.YesButton();
            // Overwrites the save file with a valid serialized object of the wrong type, so
            // loading must check the type and not only whether deserialization succeeds.
            using (FileStream file = File.Create(Path.Combine(Application.persistentDataPath, "playerInfo.dat")))
                new BinaryFormatter().Serialize(file, new List<string> { "50" });
            g.Start();
            Assert.Contains("Unexpected type in save file", g.log.ToString());
            // Refusing the file leaves the clicks at zero rather than the 50 set before the file
            // was overwritten.
            Assert.Equal(0, g.gc.clicks);
        }
    }

    [Fact]
    public void NamedGamesAreSavedLoadedAndListed()
    {
        using (Game g = new Game())
        {
            Assert.False(Serializer.IsExistGame("first"));
            Serializer.Save("first", new PlayerData { name = "Forge" });
            Assert.True(Serializer.IsExistGame("first"));
            Assert.Equal("Forge", Serializer.Load<PlayerData>("first").name);
            // Loading a name that was never saved yields null instead of throwing.
            Assert.Null(Serializer.Load<PlayerData>("second"));
            Serializer.SavePrefs(new[] { "first", "second" });
            // The list of game names stored with SavePrefs must outlive a restart.
            g.Restart();
            Assert.Equal(new[] { "first", "second" }, Serializer.LoadPrefs());
        }
    }

    [Fact]
    public void TheScoreIsPostedOnceThenUpdatedAndTheBestFiveAreShown()
    {
        using (Game g = new Game())
        {
            // At start the player's own record is posted once and given id 1.
            Assert.Equal(1, g.gc.createdRecord);
            Assert.Equal(1, g.gc.dataID);
            foreach (int score in new[] { 50, 300, 200, 400, 250, 150 })
                new WWW(g.url + "add?name=P" + score + "&score=" + score);
            g.gc.clicks = 120;
            g.gui.RefreshButton();
            g.gui.OpenCloseScoreBoardPanel();
            Engine.Run(0.1f);
            Assert.True(g.gui.scoreBoardPanel.activeSelf);
            // Five of the seven records are shown in descending order. The player's record, still
            // named "Default", lands fourth, below 250 and above 200.
            Assert.Equal(new[] { "P400", "P300", "P250", "Default", "P200" }, g.scene.board.bestNames.Select(t => t.text));
            Assert.Equal("220", g.scene.board.bestScores[3].text);
            Assert.Equal("220", g.scene.board.playerResult.text);
            Assert.Equal("8", new WWW(g.url + "add?name=Late&score=1").text);
            g.Restart();
            // After a restart the next id is 9, not 10. The player's record is therefore updated
            // in place rather than posted again.
            Assert.Equal("9", new WWW(g.url + "add?name=Later&score=1").text);
        }
    }

    [Fact]
    public void WithoutAServerTheFailureIsLoggedAndTheGameGoesOn()
    {
        using (Game g = new Game())
        {
            // FreePort supplies a port with nothing listening, so both the score post and the feed
            // fetch fail.
            g.url = "http://127.0.0.1:" + Game.FreePort() + "/";
            g.Start();
            Assert.Contains("Score not posted", g.log.ToString());
            Assert.Contains("Feeds not loaded", g.log.ToString());
            Assert.Equal(0, g.gc.createdRecord);
            g.Tap(true);
            // A tap still counts even though the server calls failed.
            Assert.Equal(1, g.gc.clicks);
        }
    }

    [Fact]
    public void NewFeedsAreCountedThenListedInTheCurrentLanguageNewestFirst()
    {
        // Builds eight tab-separated feeds; only the eighth has "2" in its third field.
        string[] served = Enumerable.Range(1, 8).Select(i => "Title" + i + "\tContent" + i + "\t" + (i == 8 ? "2" : "1")).ToArray();
        using (Game g = new Game(served))
        {
            Serializer.SaveFeed(Enumerable.Range(1, 5).Select(i => new Feed("Title" + i, "Content" + i, "1")).ToList());
            g.Start();
            // Eight served minus five stored gives three new feeds.
            Assert.Equal(3, g.scene.feeds.difference);
            Assert.Equal("3", g.scene.feeds.mesNumber.text);
            g.gui._OpenCloseFeedPanel();
            g.scene.feeds._FeedBtnPressed();
            Assert.Equal(string.Empty, g.scene.feeds.mesNumber.text);
            string[] titles = Enumerable.Range(0, g.scene.feeds.FeedHolder.childCount)
                .Select(i => g.scene.feeds.FeedHolder.GetChild(i).FindChild("Title").GetComponent<UnityEngine.UI.Text>().text).ToArray();
            // Feed 8 is left out of the list and the rest appear newest first.
            Assert.Equal(new[] { "Title7", "Title6", "Title5", "Title4", "Title3", "Title2", "Title1" }, titles);
            g.Start();
            // Pressing the feed button stored the served feeds, so the next start finds nothing
            // new.
            Assert.Equal(0, g.scene.feeds.difference);
        }
    }
}
