/*
 * Drives the main screen UI on top of GameController. Each frame it formats clicks, the cap,
 * per-second and per-tap values into the HUD and fills the health and combo bars. Button handlers
 * open one panel at a time, buy upgrades, raise the level, rename the smithy and toggle audio.
 * Panels are kept exclusive by CloseOtherWindows. The tutorial is a row of child objects under
 * Tutorial, shown one at a time through the shared index field. Finishing it for the first time
 * opens the name panel, and submitting that panel marks the tutorial passed and saves.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GUIHandeler : MonoBehaviour
{
    #region Public Fields
    public GameObject BuyMenu;
    public GameObject exitPanel;
    public GameObject Tutorial;
    public GameObject SettingsPanel;
    public GameObject scoreBoardPanel;
    public InputField inputField;
    public InputField firstInputField;
    public GameObject FistNamePanel;
    public GameObject WarningPanel;
    public GameObject FeedPanel;
    public Image combobar;
    public Image healthbar;
    public UnityAdsExample unityAds;
    public ComboMultiplayer cm;
    public AudioSource[] audioSource;
    public Sprite[] guiImages;
    public Text displayText;
    public Text displayTextInStore;
    #endregion

    #region Private Fields
    //Hiden For Unity
    Text displayCPS;
    Text displayTAP;
    Text levelClicks;
    public Text SmithyName;
    GameController gameController;
    HSController dataBase;
    bool isBueMenu;
    string curentClicks;
    int subInt;
    /// <summary>
    /// Mirror of whether FeedPanel is shown; CloseOtherWindows resyncs it from the panel's real
    /// state.
    /// </summary>
    bool isOpenFeed;
    /// <summary>
    /// Position of the next tutorial step to show; nextT advances it and _ReplayTutorial resets it
    /// to 0.
    /// </summary>
    int index;
    public Image ScoreBoardImage;
    #endregion

    void Start()
    {
        init();
        Tutorial.SetActive(true);
        curentClicks = gameController.clicks.ToString();
        // The coroutine waits one frame before reading factoryName and passedTutorial from
        // GameController.
        StartCoroutine("waitForLoading");
    }

    IEnumerator waitForLoading()
    {
        yield return null;
        SmithyName.text = gameController.factoryName;

        // passedTutorial stays 0 until _SubmitFirstNamePanel sets it to 1, so a new player starts
        // the tutorial at step index 0.
        if (gameController.passedTutorial == 0)
        {
            Tutorial.SetActive(true);
            nextT(index);
        }
        else
        {
            FistNamePanel.SetActive(false);
            Tutorial.SetActive(false);
        }

    }

    //Initialitate fields
    #region Init
    void init()
    {
        gameController = GetComponent<GameController>();
        // BuyMenu is deactivated one frame later by offBuiMenu, not here.
        StartCoroutine("offBuiMenu");
        exitPanel.SetActive(false);
        SettingsPanel.SetActive(false);

        dataBase = GameObject.Find("Social").GetComponent<HSController>();

        SmithyName = GameObject.Find("SmithyName").GetComponent<Text>();
        displayText = GameObject.Find("DisplayCur").GetComponent<Text>();
        displayCPS = GameObject.Find("DisplayCPS").GetComponent<Text>();
        displayTAP = GameObject.Find("DisplayTap").GetComponent<Text>();
        levelClicks = GameObject.Find("LevelClicksText").GetComponent<Text>();
    }


    #endregion

    IEnumerator offBuiMenu()
    {
        yield return null;
        BuyMenu.SetActive(false);
    }

    #region Main Methods

    /// <summary>
    /// Refreshes the displayed values and opens the exit panel on Escape.
    /// </summary>
    void Update()
    {
        // SIPrefix.GetClicks formats the raw double for display, and the same string feeds both
        // the HUD and the store.
        curentClicks = SIPrefix.GetClicks(gameController.clicks);
        displayText.text = curentClicks + " / " + SIPrefix.GetClicks(gameController.maxClicks);
        displayTextInStore.text = curentClicks;

        levelClicks.text = SIPrefix.GetClicks(gameController.levelClicks);

        // Both bars are recomputed every frame: health from clicks over maxClicks, combo from the
        // hit streak shag.
        HealthBar(gameController.clicks);
        ComboBar(gameController.shag);

        string cps;
        // The CPS label comes from the Kazakh word table (ID 10) when that language is active, and
        // otherwise from SmartLocalization's "CPS" key.
        if (LocalizationManager.Instance.InKaz())
        {
            cps = LocalizationManager.Instance.GetKazWordByID("10");
        }
        else
        {
            cps = SmartLocalization.LanguageManager.Instance.GetTextValue("CPS");
        }


        displayTAP.text = SIPrefix.GetClicks(gameController.tapKef);
        displayCPS.text = SIPrefix.GetClicks(gameController.clicksPerSecond) + " " + cps;

        // Escape, which is also the Android back button in Unity, only opens the exit panel; it is
        // closed through NoButton or OpenCloseExitPanel.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            exitPanel.SetActive(true);
        }

        // Fonts are reapplied every frame, so a language change shows on the next frame; a null
        // language leaves them as they are.
        ChangeAllFont(LocalizationManager.Instance.GetCurLanguage());
    }

    private void ChangeAllFont(Language _lang)
    {
        if (_lang != null)
        {
            displayTAP.font = _lang.font;
            displayCPS.font = _lang.font;

        }
    }

    #endregion

    void Quit()
    {
        gameController.Save();
        Application.Quit();
    }
    #region Buttons
    /// <summary>
    /// Open Closes ExitPanel.
    /// </summary>
    public void OpenCloseExitPanel()
    {
        // Other panels are closed first, then this one flips between shown and hidden.
        CloseOtherWindows(exitPanel);

        bool op = exitPanel.activeSelf ? false : true;
        exitPanel.SetActive(op);
    }
    /// <summary>
    /// Open closes High Score Panel
    /// </summary>
    public void OpenCloseScoreBoardPanel()
    {
        CloseOtherWindows(scoreBoardPanel);

        bool op = scoreBoardPanel.activeSelf ? false : true;
        scoreBoardPanel.SetActive(op);
        // Toggling the score board also resets the leaderboard texts and pushes the current
        // maxClicks score.
        dataBase.resetTexts();
        gameController.UpdateData();        
    }
    /// <summary>
    /// Open closes Buy menu, where you can buy all upgrades
    /// </summary>
    public void OpenCloseBuyMenu()
    {
        CloseOtherWindows(BuyMenu);
        // Upgrade labels are refreshed before the menu is shown, and its first child is toggled
        // together with the menu.
        gameController.setTextInButtons();
        bool Open_Close = BuyMenu.activeSelf ? false : true;
        BuyMenu.transform.GetChild(0).gameObject.SetActive(Open_Close);
        BuyMenu.SetActive(Open_Close);
    }

    public void _GetBonusX4()
    {
        CloseOtherWindows(WarningPanel);
        Debug.Log("Unity: " + unityAds.IsReady() + " Bonus: " + (cm.GetBonusCount % 2 == 0) + " cm.GetBonusCount: " + cm.GetBonusCount);

       // If an ad is ready and GetBonusCount is above 2, the warning panel asks first and
       // _AcceptCombo shows a rewarded ad. Otherwise the multiplier starts at once, and when no ad
       // is ready GetBonusCount is first raised by 2.
       if (unityAds.IsReady() && cm.GetBonusCount > 2)
        {
            WarningPanel.SetActive(true);

        }
        else
        {

            if (!unityAds.IsReady())
            {
                cm.GetBonusCount += 2;
            }
            cm.OnMultiplayer();



        }


    }

    public void _OpenCloseFeedPanel()
    {
        // The flag is flipped before CloseOtherWindows, which then overwrites it with FeedPanel's
        // actual state.
        isOpenFeed = !isOpenFeed;
        FeedPanel.SetActive(isOpenFeed);
        CloseOtherWindows(FeedPanel);
    }
    /// <summary>
    /// Open closes Setting Menu
    /// </summary>
    public void OpenCloseSetting()
    {
        CloseOtherWindows(SettingsPanel);
        bool Open_Close = SettingsPanel.activeSelf ? false : true;
        SettingsPanel.SetActive(Open_Close);
    }
    public void CloseOtherWindows(GameObject _windows)
    {
        // FindGameObjectsWithTag returns only active objects, so panels that are already hidden
        // are not touched.
        GameObject[] setActivePanels = GameObject.FindGameObjectsWithTag("Panel");
        for (int i = 0; i < setActivePanels.Length; i++)
        {
            if (setActivePanels[i] == _windows)
                continue;
            setActivePanels[i].SetActive(false);
        }
        // Closing panels may have hidden FeedPanel, so the flag is re-read here.
        isOpenFeed=FeedPanel.activeSelf;
    }
    public void NoButton()
    {
        exitPanel.SetActive(false);
    }

    public void YesButton()
    {
        Quit();
    }
    
    public void OnOffSound(Button soundBtn)
    {
        // The sound toggle uses audioSource[0] with sprite 0 when disabled and sprite 1 when
        // enabled.
        audioSource[0].enabled = !audioSource[0].enabled;

        if (audioSource[0].enabled == false)
            soundBtn.gameObject.GetComponent<Image>().sprite = guiImages[0];
        else
            soundBtn.gameObject.GetComponent<Image>().sprite = guiImages[1];
    }

    public void OnOffMusic(Button musicBtn)
    {
        // The music toggle uses audioSource[1] with sprite 2 when disabled and sprite 3 when
        // enabled.
        audioSource[1].enabled = !audioSource[1].enabled;

        if (audioSource[1].enabled == false)
            musicBtn.gameObject.GetComponent<Image>().sprite = guiImages[2];
        else
            musicBtn.gameObject.GetComponent<Image>().sprite = guiImages[3];
    }



    //input field
    public void SubmitNameButton()
    {
        // An empty name is rejected with a log message, and nothing is saved.
        if (!inputField.text.Equals(string.Empty))
        {
            gameController.factoryName = inputField.text;
            SmithyName.text = gameController.factoryName;
            gameController.Save();
            SettingsPanel.SetActive(false);

        }
        else
            Debug.Log("Should be at least one letter");
    }

    //image fill
    void HealthBar(double amount)
    {
        // Fill is rounded to two decimals, so 750 of 1000 clicks gives 0.75; GameController's
        // Update caps clicks at maxClicks.
        double fill = System.Math.Round(amount / gameController.maxClicks, 2);
        healthbar.fillAmount = (float)fill;
    }

    public void _AcceptCombo()
    {
        WarningPanel.SetActive(false);
        unityAds.ShowRewardedAd();
    }
    public void _DeclineCombo()
    {
        WarningPanel.SetActive(false);
    }

    void ComboBar(int amount)
    {
        // Twelve hits fill the bar, so shag 6 gives 0.5; float division keeps the fraction.
        combobar.fillAmount = amount / 12.0f;
    }
    /// <summary>
    /// This method buys the upgrade bound to the button
    /// </summary>
    public void UpgradeButton(Button button)
    {
        Items i = button.gameObject.GetComponent<Items>();
        // Buys only when clicks cover the cost, after which the price is multiplied by
        // kefCostAfterUpgrade; for example, Bcost 100 with factor 1.5 becomes 150 for the next
        // purchase.
        if (gameController.clicks >= i.Bcost)
        {
            Debug.Log("Can buy");
            gameController.clicks -= i.Bcost;
            gameController.tapKef += i.UpgradeTapKef;
            gameController.clicksPerSecond += i.UpgradeCPS;
            i.Bcost = i.Bcost * i.kefCostAfterUpgrade;
            i.Bcount++;
            i.RefreshTexts();
        }

        else
            Debug.Log("Enough money");
    }

    /// <summary>
    /// This method upgrades whole level
    /// </summary>
    public void UpgradeLevel()
    {
        // The level is raised before EnableLevels so the next level object shows. updateLvlClicks
        // runs after Save, so the new level target is stored by the following save.
        gameController.curLevel++;
        gameController.EnableLevels();
        gameController.LvlButton.SetActive(false);
        gameController.Save();
        gameController.updateLvlClicks();
    }
    /// <summary>
    /// When we need to clear all clicks and add it to max clicks
    /// </summary>
    public void RefreshButton()
    {
        // Moves all current clicks into maxClicks, raising the cap by that amount and emptying the
        // counter; 500 of 1000 becomes 0 of 1500.
        gameController.updateMaxSize();
        gameController.Save();
    }

    /// <summary>
    /// This method calls "Click" from gamecontroller class, when we click on smithy
    /// </summary>
    public void ClickButton()
    {
        gameController.Click();
    }

    /// <summary>
    /// Placeholder for social media posting.
    /// </summary>
    public void PostTwitter()
    {
        Debug.Log("posted");
    }

    public void infoButton(Button button)
    {

        Items upgr = button.gameObject.GetComponent<Items>();
        upgr.RefreshTexts();
    }
    public void nextTuttor() {
        nextT(index);
    }
    #endregion
    void nextT(int _index)
    {
        ScoreBoardImage.enabled = false;
        // Each call hides the score board image and every step, shows the step at _index and
        // advances index. Once past the last child, the tutorial closes, the image returns and, on
        // a first run, the name panel opens.
        if (_index < Tutorial.transform.childCount)
        {
            foreach (Transform child in Tutorial.transform)
            {
                child.gameObject.SetActive(false);
            }

            Tutorial.transform.GetChild(_index).gameObject.SetActive(true);
            index++;
        }
        else
        {
            Tutorial.SetActive(false);
            ScoreBoardImage.enabled = true;
            if (gameController.passedTutorial == 0)
            {
                FistNamePanel.SetActive(true);
            }



        }


    }

    void nextTNew(int _index)
    {

        // Replay variant of nextT: it shows one step but neither hides ScoreBoardImage nor closes
        // the tutorial at the end; later steps go through nextTuttor.
        if (index < Tutorial.transform.childCount)
        {
            foreach (Transform child in Tutorial.transform)
            {
                child.gameObject.SetActive(false);
            }

            Tutorial.transform.GetChild(_index).gameObject.SetActive(true);
            index++;
        }


    }


    public void _SubmitFirstNamePanel()
    {
        // Setting passedTutorial to 1 and saving keeps the tutorial and this panel from opening on
        // later launches.
        if (!string.IsNullOrEmpty(firstInputField.text))
        {
            gameController.factoryName = firstInputField.text;
            SmithyName.text = gameController.factoryName;
            gameController.passedTutorial = 1;
            gameController.Save();
            FistNamePanel.SetActive(false);

        }

    }


    public void _ReplayTutorial()
    {
        SettingsPanel.SetActive(false);
        Tutorial.SetActive(true);
        // Restarts at step 0; nextTNew shows that step and moves index to 1 for the next
        // nextTuttor call.
        index = 0;
        nextTNew(index);
    }

}
