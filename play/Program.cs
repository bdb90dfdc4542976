/*
 * Drives the game from a console: Main builds the scene, lets 0.1 s of game time run, then for
 * each typed line calls Press, steps three frames and prints the scene with Show. Press maps a
 * line's first word to one GUI or manager call and the rest of the line to its argument. Whatever
 * a command throws is logged, and reading goes on.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: builds the scene, runs its frames and presses what the player types, a command a
/// line; then shows each active Text, the indicator and what was logged. The end of input quits.
/// Settings: SMITHY_SERVER, the game's server (by default http://127.0.0.1:8080/), and SMITHY_SAVE,
/// the save folder.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scene scene = Scene.Build(Environment.GetEnvironmentVariable("SMITHY_SERVER") ?? "http://127.0.0.1:8080/");
        // Five frames of 0.02 s. Start runs only inside a step, so this has to come before the
        // first Show.
        Engine.Run(0.1f);
        Show(scene);
        string line;
        while (!Engine.hasQuit && (line = Console.ReadLine()) != null)
        {
            try
            {
                Press(scene, line.Trim());
            }
            catch (Exception e)
            {
                // A bad argument, such as "buy x", or "buy 4" when there are three items, only
                // logs its message; the loop still steps and shows.
                Debug.LogError(e.Message);
            }
            // Three frames are 0.06 s of game time. That is enough for Start on objects a command
            // activated, and for a chain like PostScores, which resumes after its WWW, waits a
            // frame on the GetBest it started, then ends.
            for (int i = 0; i < 3; i++)
                Engine.Step();
            Show(scene);
        }
        if (!Engine.hasQuit)
            scene.gui.YesButton();
    }

    static void Press(Scene s, string line)
    {
        // The line splits into at most two parts, so "name Red Forge" keeps "Red Forge" whole; a
        // bare command leaves arg empty.
        string[] words = line.Split(' ', 2);
        string arg = words.Length > 1 ? words[1] : string.Empty;
        switch (words[0])
        {
            case "tap": s.gui.ClickButton(); break;
            case "wait": Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture)); break;
            case "shop": s.gui.OpenCloseBuyMenu(); break;
            case "buy":
                // The number is 1-based: "buy 1" is the first item of Scene's table.
                Button item = s.items[int.Parse(arg) - 1];
                if (item.interactable)
                    s.gui.UpgradeButton(item);
                break;
            case "info": s.gui.infoButton(s.items[int.Parse(arg) - 1]); break;
            case "levelup": s.gui.UpgradeLevel(); break;
            case "refresh": s.gui.RefreshButton(); break;
            case "board": s.gui.OpenCloseScoreBoardPanel(); break;
            case "feed": s.gui._OpenCloseFeedPanel(); s.feeds._FeedBtnPressed(); break;
            case "bonus": s.gui._GetBonusX4(); break;
            case "accept": s.gui._AcceptCombo(); break;
            case "decline": s.gui._DeclineCombo(); break;
            case "settings": s.gui.OpenCloseSetting(); break;
            case "name": s.gui.inputField.text = arg; s.gui.SubmitNameButton(); break;
            case "first": s.gui.firstInputField.text = arg; s.gui._SubmitFirstNamePanel(); break;
            case "next": s.gui.nextTuttor(); break;
            case "replay": s.gui._ReplayTutorial(); break;
            case "sound": s.gui.OnOffSound(s.soundButton); break;
            case "music": s.gui.OnOffMusic(s.musicButton); break;
            case "lang": s.localization.dropDown.value = int.Parse(arg); s.localization._DropDownChanged(); break;
            case "rate":
                if (arg == "no")
                    s.rateUs.ButtonPressed();
                else
                    s.rateUs._GoToURL(Scene.storeUrl);
                break;
            case "blacksmith": s.blacksmith.playBlackSmith(); break;
            // The key is down only during the first of the three steps that follow, since
            // Engine.Step clears keys at the end of each frame.
            case "esc": Input.PressKey(KeyCode.Escape); break;
            case "yes": s.gui.YesButton(); break;
            case "no": s.gui.NoButton(); break;
            default:
                Console.WriteLine("Commands: tap, wait N, shop, buy N, info N, levelup, refresh, board, feed, bonus, accept, decline, "
                    + "settings, name TEXT, first TEXT, next, replay, sound, music, lang N, rate, rate no, blacksmith, esc, yes, no");
                break;
        }
    }

    static void Show(Scene s)
    {
        // Texts in prefabs are absent, since Engine.Prefab took them out of the scene.
        foreach (Text t in (Text[])UnityEngine.Object.FindSceneObjectsOfType(typeof(Text)))
        {
            if (t.gameObject.activeInHierarchy && !string.IsNullOrEmpty(t.text))
                Console.WriteLine("  " + (t.transform.parent == null ? "" : t.transform.parent.gameObject.name + "/") + t.gameObject.name + ": " + t.text);
        }
        Console.WriteLine("  Indicator: " + s.indicator.slider.value.ToString("0.00", CultureInfo.InvariantCulture) + (s.indicator.IsHit() ? " (green)" : ""));
    }
}
