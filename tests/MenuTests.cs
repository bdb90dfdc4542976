/*
 * Tests the menus by calling GUIHandeler methods on a fresh Game in each test. They cover the
 * shop's rules for what can be bought, the tutorial and first-name flow, renaming, the sound and
 * music switches, the language choice, the exit prompt, the rate panel and the start of analytics.
 * Each test checks UI state, saved data or console output captured in log. Several of them call
 * Restart to show that a choice survives a save and reload.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void TheShopSellsWhatCanBeAffordedAndGreysWhatWasNeverWithinReach()
    {
        using (Game g = new Game())
        {
            g.gui.OpenCloseBuyMenu();
            Assert.True(g.gui.BuyMenu.activeSelf);
            Button hammer = g.scene.items[0];
            Button helmet = g.scene.items[2];
            Assert.True(hammer.interactable);
            Assert.False(helmet.interactable);
            Assert.Equal(Color.gray, helmet.transform.FindChild("Cost").GetComponent<Text>().color);
            // With 5 clicks the hammer can't be bought, so clicks and Bcount stay the same. With
            // 25 clicks it costs 10, which leaves 15, sets tapKef to 2 and raises the shown cost
            // to 15.
            g.gc.clicks = 5;
            g.gui.UpgradeButton(hammer);
            Assert.Equal(5, g.gc.clicks);
            Assert.Equal(0, hammer.GetComponent<Items>().Bcount);
            g.gc.clicks = 25;
            g.gui.UpgradeButton(hammer);
            Assert.Equal(15, g.gc.clicks);
            Assert.Equal(2, g.gc.tapKef);
            Assert.Equal("15", hammer.transform.FindChild("Cost").GetComponent<Text>().text);
            Assert.Equal("1 Hammer produce 0 iron per second and  1 per tap", hammer.transform.FindChild("Description").GetComponent<Text>().text);
            // The helmet turns interactable once maxClicks has been 200 for one step, and it stays
            // so after maxClicks drops back to 100. Only items that were never within reach stay
            // greyed.
            g.gc.maxClicks = 200;
            Engine.Step();
            g.gc.maxClicks = 100;
            Engine.Step();
            Assert.True(helmet.interactable);
            g.gui.OpenCloseBuyMenu();
            Assert.False(g.gui.BuyMenu.activeSelf);
        }
    }

    [Fact]
    public void TheTutorialEndsOnTheFirstNamePanelWhichRefusesAnEmptyName()
    {
        using (Game g = new Game())
        {
            Transform tutorial = g.gui.Tutorial.transform;
            Assert.True(tutorial.GetChild(0).gameObject.activeSelf);
            Assert.False(tutorial.GetChild(1).gameObject.activeSelf);
            // Two nextTuttor calls move from panel 0 to panel 2 and hide the earlier panel. A
            // third call closes the tutorial and opens FistNamePanel.
            g.gui.nextTuttor();
            g.gui.nextTuttor();
            Assert.True(tutorial.GetChild(2).gameObject.activeSelf);
            Assert.False(tutorial.GetChild(0).gameObject.activeSelf);
            g.gui.nextTuttor();
            Assert.False(g.gui.Tutorial.activeSelf);
            Assert.True(g.gui.FistNamePanel.activeSelf);
            // With an empty firstInputField the panel stays open. Once a name is accepted, Restart
            // shows it in SmithyName and skips the tutorial, and _ReplayTutorial reopens the
            // tutorial at panel 0.
            g.gui._SubmitFirstNamePanel();
            Assert.True(g.gui.FistNamePanel.activeSelf);
            g.gui.firstInputField.text = "Forge";
            g.gui._SubmitFirstNamePanel();
            Assert.False(g.gui.FistNamePanel.activeSelf);
            g.Restart();
            Assert.False(g.gui.Tutorial.activeSelf);
            Assert.Equal("Forge", Game.Text("SmithyName").text);
            g.gui._ReplayTutorial();
            Assert.True(g.gui.Tutorial.activeSelf);
            Assert.True(g.gui.Tutorial.transform.GetChild(0).gameObject.activeSelf);
        }
    }

    [Fact]
    public void TheSettingsFieldRenamesTheSmithyButNotToNothing()
    {
        using (Game g = new Game())
        {
            // An empty inputField only logs a message and keeps SettingsPanel open. A non-empty
            // one closes the panel and updates both the label and curData.name.
            g.gui.OpenCloseSetting();
            g.gui.SubmitNameButton();
            Assert.Contains("Should be at least one letter", g.log.ToString());
            Assert.True(g.gui.SettingsPanel.activeSelf);
            g.gui.inputField.text = "Anvil";
            g.gui.SubmitNameButton();
            Assert.False(g.gui.SettingsPanel.activeSelf);
            Assert.Equal("Anvil", Game.Text("SmithyName").text);
            Assert.Equal("Anvil", g.scene.saveManager.curData.name);
        }
    }

    [Fact]
    public void SoundAndMusicSwitchTheirSourceAndIconAndOnlyOnePanelStaysOpen()
    {
        using (Game g = new Game())
        {
            g.gui.OpenCloseSetting();
            Assert.True(g.gui.SettingsPanel.activeSelf);
            // audioSource[0] is the sound source and audioSource[1] the music source. guiImages 0
            // and 1 are the sound icons for off and back on, and guiImages 2 is the music-off
            // icon.
            g.gui.OnOffSound(g.scene.soundButton);
            Assert.False(g.gui.audioSource[0].enabled);
            Assert.Same(g.gui.guiImages[0], g.scene.soundButton.GetComponent<Image>().sprite);
            // With sound off, a miss logs no Sound: Miss line, while PlayTests expects that line
            // when sound is on.
            g.Tap(false);
            Assert.DoesNotContain("Sound: Miss", g.log.ToString());
            g.gui.OnOffSound(g.scene.soundButton);
            Assert.Same(g.gui.guiImages[1], g.scene.soundButton.GetComponent<Image>().sprite);
            g.gui.OnOffMusic(g.scene.musicButton);
            Assert.False(g.gui.audioSource[1].enabled);
            Assert.Same(g.gui.guiImages[2], g.scene.musicButton.GetComponent<Image>().sprite);
            // Opening BuyMenu closes SettingsPanel, so only one panel is open at a time.
            g.gui.OpenCloseBuyMenu();
            Assert.False(g.gui.SettingsPanel.activeSelf);
            Assert.True(g.gui.BuyMenu.activeSelf);
        }
    }

    [Fact]
    public void KazakhComesFromTheBuiltInTableAndIsRestoredAtTheNextStart()
    {
        using (Game g = new Game())
        {
            // Index 2 is Kazakh. _DropDownChanged applies whatever value was set on
            // dropDown.value.
            g.scene.localization.dropDown.value = 2;
            g.scene.localization._DropDownChanged();
            Assert.Equal("Дүкен", Game.Text("ShopButton").text);
            Assert.Equal("Тоқпақ", g.scene.items[0].transform.FindChild("Name").GetComponent<Text>().text);
            // At the starting maximum of 100 clicks, a hit spawns the maximum-reached message,
            // here in Kazakh.
            g.gc.clicks = 100;
            g.Tap(true);
            Assert.Equal("Бұл максимум", GameObject.Find("TextSpanwer").transform.GetChild(0).GetComponent<Text>().text);
            // After Restart the saved language comes back, both in InKaz and in the dropdown
            // label.
            g.Restart();
            Assert.True(g.scene.localization.InKaz());
            Assert.Equal("Қазақша", g.scene.localization.dropDown.transform.FindChild("Label").GetComponent<Text>().text);
            g.scene.localization.dropDown.value = 0;
            g.scene.localization._DropDownChanged();
            Assert.Equal("Shop", Game.Text("ShopButton").text);
        }
    }

    [Fact]
    public void EscapeAsksBeforeQuittingAndYesSavesTheGameAndTheTime()
    {
        using (Game g = new Game())
        {
            // The Escape key is read on the next engine step, which opens exitPanel. NoButton only
            // closes the panel and does not quit.
            Input.PressKey(KeyCode.Escape);
            Engine.Step();
            Assert.True(g.gui.exitPanel.activeSelf);
            g.gui.NoButton();
            Assert.False(g.gui.exitPanel.activeSelf);
            Assert.False(Engine.hasQuit);
            g.gc.clicks = 42;
            // YesButton sets Engine.hasQuit, writes clicks into playerInfo.dat and writes a
            // sysString entry into PlayerPrefs.txt under the save folder.
            g.gui.YesButton();
            Assert.True(Engine.hasQuit);
            Assert.Equal(42, Serializer.Load<PlayerData>("playerInfo.dat").clicks);
            Assert.Contains("sysString", File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt")));
        }
    }

    [Fact]
    public void TheRatePanelShowsAtStartAndHidesOnceChosenAlsoAfterARestart()
    {
        using (Game g = new Game())
        {
            // The rate panel is the grandparent of the object that holds rateUs.
            GameObject panel = g.scene.rateUs.transform.parent.parent.gameObject;
            Assert.True(panel.activeSelf);
            // _GoToURL logs the URL it opens and hides the panel, and that choice still holds
            // after Restart.
            g.scene.rateUs._GoToURL(Scene.storeUrl);
            Assert.Contains("Open URL: " + Scene.storeUrl, g.log.ToString());
            Assert.False(panel.activeSelf);
            g.Restart();
            Assert.False(g.scene.rateUs.transform.parent.parent.gameObject.activeSelf);
        }
    }

    [Fact]
    public void AnalyticsStartWithTheAndroidKey()
    {
        using (Game g = new Game())
        {
            // Analytics start while Game is being constructed, so the line is already in log.
            Assert.Contains("Analytics started: android-app-key", g.log.ToString());
        }
    }
}
