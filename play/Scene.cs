/*
 * Builds the whole game scene in code and hands back the pieces that Program's commands press.
 * Build puts the main controllers together on one System object and wires their public fields. It
 * then adds the shop, the panels, the high-score board, localization, feeds, rating, blacksmith
 * and analytics objects, each with the Texts and buttons its script uses. Engine sends Awake as
 * soon as a component is added to an active object, so those Awakes run before the fields below
 * are set. Start only runs at the first Engine.Step, after Build has returned and every field is
 * in place.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scene, built in code as the editor would hold it: the objects that the scripts find
/// by name or tag, and the public fields that they read. Fonts, sprites and clips are blank.
/// </summary>
public class Scene
{
    public const string storeUrl = "market://details?id=smithy";

    public GameController gameController;
    public GUIHandeler gui;
    public SaveManager saveManager;
    public SmithyIndicator indicator;
    public ComboMultiplayer cm;
    public HSController board;
    public LocalizationManager localization;
    public FeedsManager feeds;
    public RateUs rateUs;
    public EventsManager blacksmith;
    public Button[] items;
    public Button soundButton;
    public Button musicButton;

    public static Scene Build(string serverUrl)
    {
        Scene s = new Scene();
        Font font = new Font { name = "Font" };
        // LanguageID matches the dropdown index that the lang command sets. LanguageIDinDB is how
        // the score server's feed file names a language in its third column.
        Language[] languages =
        {
            new Language { LanguageID = 0, LanguageCode = "en", LanguageIDinDB = "1", LanguageString = "English", font = font },
            new Language { LanguageID = 1, LanguageCode = "ru", LanguageIDinDB = "2", LanguageString = "Русский", font = font },
            new Language { LanguageID = 2, LanguageCode = "kk", LanguageIDinDB = "3", LanguageString = "Қазақша", font = font }
        };

        // All these components share one object, so GetComponent from any of them finds the
        // others, as ComboMultiplayer.Start does for GameController.
        GameObject system = new GameObject("System");
        system.tag = "System";
        GameController gc = s.gameController = system.AddComponent<GameController>();
        GUIHandeler gui = s.gui = system.AddComponent<GUIHandeler>();
        SaveManager sm = s.saveManager = system.AddComponent<SaveManager>();
        s.indicator = system.AddComponent<SmithyIndicator>();
        DataMaster dm = system.AddComponent<DataMaster>();
        SoundManager sound = system.AddComponent<SoundManager>();
        AudioSource soundSource = system.AddComponent<AudioSource>();
        ColorLerp lerp = system.AddComponent<ColorLerp>();
        ComboMultiplayer cm = s.cm = system.AddComponent<ComboMultiplayer>();
        UnityAdsExample ads = system.AddComponent<UnityAdsExample>();

        gc.anim = new GameObject("Anvil").AddComponent<Animator>();
        gc.soundManager = sound;
        gc.dataMaster = dm;
        gc.handleIncidacot = new GameObject("Handle").AddComponent<Image>();
        gc.comboMultiplayer = cm;
        gc.colorLerp = lerp;
        gc.levels = new[] { new GameObject("Level1"), new GameObject("Level2"), new GameObject("Level3") };
        gc.tapKef = 1;
        gc.maxClicks = 100;
        gc.levelClicks = 50;
        gc.origin = new Color(1, 1, 1, 1);
        gc.rightColor = new Color(0, 1, 0, 1);
        gc.errorColor = new Color(1, 0, 0, 1);
        gc.refreshAnimationGO = new GameObject("RefreshAnimation");
        // A FastText template: it is built and given its speed, then Engine.Prefab takes it out of
        // the scene, so the template itself is never updated or shown. Copies made with
        // Instantiate get a fresh Awake and Start.
        GameObject fastText = new GameObject("FastText", typeof(Text), typeof(FastText));
        fastText.GetComponent<FastText>().speed = 30;
        gc.InstantText = Engine.Prefab(fastText);
        // The handle moves 0.8 per second, which is 0.016 a frame at 0.02 s. One sweep from 0 to 1
        // takes 1.25 s, and the green span from 0.4 to 0.6 lasts 0.25 s, about 12 frames, on each
        // pass.
        s.indicator.slider = new GameObject("Indicator").AddComponent<Slider>();
        s.indicator.speed = 0.8f;
        s.indicator.greenFrom = 0.4f;
        s.indicator.greenTo = 0.6f;
        sound.comboClips = Enumerable.Range(1, 5).Select(i => new AudioClip { name = "Combo" + i }).ToArray();
        sound.missClip = new AudioClip { name = "Miss" };
        sm.curData = new PlayerData();
        sm.dm = dm;
        sm.cm = cm;
        cm.duration = 30;
        ads.cm = cm;
        // These are kept in no field. They exist for scripts that look them up by name, and
        // GameObject.Find sees only active objects, so they are left active.
        new GameObject("LevelUpBtn", typeof(Button));
        new GameObject("TextSpanwer");
        new GameObject("MultiplayerText", typeof(Text));
        // SmithyName's label has no key; below, it goes into justChangeFont and not into
        // LTextGroup.
        LText smithyName = Label(Text("SmithyName", null), null);
        Text("DisplayCur", null);
        Text("DisplayCPS", null);
        Text("DisplayTap", null);
        Text("LevelClicksText", null);
        List<LText> labels = new List<LText> { Label(Text("ShopButton", null), "Shop") };

        GameObject buyMenu = Panel("BuyMenu", true);
        Transform shelf = new GameObject("Items").transform;
        shelf.SetParent(buyMenu.transform, false);
        gui.BuyMenu = buyMenu;
        gui.displayTextInStore = Text("StoreClicks", buyMenu.transform);
        // One row per shop item: name, cost, UpgradeCPS and UpgradeTapKef. The numbers are written
        // as double literals because the loop unboxes them with (double); an int such as 10 would
        // throw InvalidCastException.
        object[][] goods = { new object[] { "Hammer", 10.0, 0.0, 1.0 }, new object[] { "Glove", 25.0, 1.0, 0.0 }, new object[] { "Helmet", 150.0, 3.0, 1.0 } };
        s.items = new Button[goods.Length];
        // Item i becomes s.items[i], which the buy and info commands reach as i + 1, so "buy 3" is
        // the Helmet.
        for (int i = 0; i < goods.Length; i++)
        {
            GameObject item = new GameObject((string)goods[i][0] + "Item");
            item.transform.SetParent(shelf, false);
            s.items[i] = item.AddComponent<Button>();
            Items it = item.AddComponent<Items>();
            it.Bname = (string)goods[i][0];
            it.Bcost = (double)goods[i][1];
            it.UpgradeCPS = (double)goods[i][2];
            it.UpgradeTapKef = (double)goods[i][3];
            it.kefCostAfterUpgrade = 1.5;
            labels.Add(Label(Text("Name", item.transform), it.Bname));
            foreach (string name in new[] { "Cost", "Count", "Description", "CPS", "TapKef" })
                Text(name, item.transform);
        }
        gc.buttons = sm.buttons = s.items.Select(b => b.gameObject).ToArray();

        // Of the panels, only BuyMenu, ExitPanel and SettingsPanel start active. The four made
        // with false below stay hidden, and Show skips their Texts, until a script activates them.
        gui.exitPanel = Panel("ExitPanel", true);
        gui.SettingsPanel = Panel("SettingsPanel", true);
        labels.Add(Label(Text("SettingsTitle", gui.SettingsPanel.transform), "Settings"));
        gui.inputField = Child("NameField", gui.SettingsPanel).AddComponent<InputField>();
        s.soundButton = Child("SoundButton", gui.SettingsPanel).AddComponent<Button>();
        s.soundButton.gameObject.AddComponent<Image>();
        s.musicButton = Child("MusicButton", gui.SettingsPanel).AddComponent<Button>();
        s.musicButton.gameObject.AddComponent<Image>();
        Dropdown dropDown = Child("LanguageDropdown", gui.SettingsPanel).AddComponent<Dropdown>();
        Text("Label", dropDown.transform).text = languages[0].LanguageString;
        gui.audioSource = new[] { soundSource, new GameObject("Music").AddComponent<AudioSource>() };
        gui.guiImages = new[] { "SoundOff", "SoundOn", "MusicOff", "MusicOn" }.Select(n => new Sprite { name = n }).ToArray();
        gui.scoreBoardPanel = Panel("ScoreBoardPanel", false);
        gui.WarningPanel = Panel("WarningPanel", false);
        gui.FeedPanel = Panel("FeedPanel", false);
        gui.FistNamePanel = Panel("FirstNamePanel", false);
        gui.firstInputField = Child("FirstNameField", gui.FistNamePanel).AddComponent<InputField>();
        gui.Tutorial = new GameObject("Tutorial");
        foreach (string step in new[] { "Hit the green", "Every hit raises the combo", "Refresh when full" })
            labels.Add(Label(Text("Step", gui.Tutorial.transform), step));
        gui.combobar = new GameObject("ComboBar").AddComponent<Image>();
        gui.healthbar = new GameObject("HealthBar").AddComponent<Image>();
        gui.ScoreBoardImage = new GameObject("ScoreBoardButton").AddComponent<Image>();
        gui.unityAds = ads;
        gui.cm = cm;

        s.board = new GameObject("Social").AddComponent<HSController>();
        // Paths such as best are appended to this URL directly, so it has to end with a slash, as
        // the default does.
        s.board.serverUrl = serverUrl;
        s.board.gameController = gc;
        // Five name rows and five score rows. GetBest fills at most as many rows as bestNames
        // holds, and resetTexts walks bestScores by that same count, so the two arrays need equal
        // length.
        s.board.bestNames = Enumerable.Range(1, 5).Select(i => Text("BestName" + i, gui.scoreBoardPanel.transform)).ToArray();
        s.board.bestScores = Enumerable.Range(1, 5).Select(i => Text("BestScore" + i, gui.scoreBoardPanel.transform)).ToArray();
        s.board.playerResult = Text("YourResult", gui.scoreBoardPanel.transform);

        s.localization = new GameObject("LocalizationManager").AddComponent<LocalizationManager>();
        s.localization.languageGroups = languages;
        s.localization.LTextGroup = labels.ToArray();
        s.localization.justChangeFont = new[] { smithyName };
        s.localization.dropDown = dropDown;

        s.feeds = new GameObject("FeedsManager").AddComponent<FeedsManager>();
        s.feeds.FeedHolder = Child("FeedHolder", gui.FeedPanel).transform;
        GameObject feedItem = new GameObject("FeedItem");
        Text("Title", feedItem.transform);
        Text("Content", feedItem.transform);
        // Title and Content live only in the prefab. Engine.Prefab removes the whole FeedItem tree
        // from the scene, so these Texts are never shown until copied.
        s.feeds.FeedItemPrefab = Engine.Prefab(feedItem);
        s.feeds.FeedBtn = new GameObject("FeedButton").AddComponent<Button>();
        s.feeds.mesNumber = Text("FeedCount", s.feeds.FeedBtn.transform);

        GameObject rateWindow = Child("RateWindow", new GameObject("RatePanel"));
        s.rateUs = Child("RateButton", rateWindow).AddComponent<RateUs>();
        Text("RateText", rateWindow.transform).text = "Rate the game";

        // The types are attached in order, so the Animator and AudioSource are already present
        // when EventsManager is attached and woken; anim and clip are only set after that.
        s.blacksmith = new GameObject("Blacksmith", typeof(Animator), typeof(AudioSource), typeof(EventsManager)).GetComponent<EventsManager>();
        s.blacksmith.anim = s.blacksmith.GetComponent<Animator>();
        s.blacksmith.clip = new AudioClip { name = "Hammering" };

        GameObject analytics = new GameObject("Analytics");
        // The object is made inactive first so that any Awake of DevtoDevAnalytic waits. Adding it
        // to an inactive object sends nothing, and SetActive(true) sends Awake only once
        // androidAppKey is set.
        analytics.SetActive(false);
        analytics.AddComponent<DevtoDevAnalytic>().androidAppKey = "android-app-key";
        analytics.SetActive(true);
        return s;
    }

    static GameObject Child(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    static GameObject Panel(string name, bool active)
    {
        GameObject panel = new GameObject(name);
        panel.tag = "Panel";
        panel.SetActive(active);
        return panel;
    }

    static Text Text(string name, Transform parent)
    {
        Text text = new GameObject(name).AddComponent<Text>();
        text.transform.SetParent(parent, false);
        return text;
    }

    static LText Label(Text text, string key)
    {
        LText label = text.gameObject.AddComponent<LText>();
        label.LocalizationTextID = key;
        label.englishFontSize = 30;
        label.russainFontSize = 28;
        label.kazFontSize = 26;
        return label;
    }
}
