/*
 * Drives one purchasable upgrade button: it holds the price, the owned count and the per-unit
 * gains, finds its child Text labels, and writes formatted, localized values into them. Start runs
 * init, which looks up the labels and rounds values to two decimals, then records startCost and
 * fills the texts. RefreshTexts therefore must not run before init, because the label fields stay
 * null until then. BeInteractable greys out the labels of a button that cannot be bought and has
 * not been opened. SaveManager reads Bcost, Bcount and opened from this component when it builds a
 * first save.
 */
using UnityEngine;
using UnityEngine.UI;

public class Items : MonoBehaviour
{


    public string Bdescription;
    public string Bname;
    public double Bcost = 0;
    [HideInInspector]
    public double Bcount = 0;
    public double UpgradeCPS = 0;
    public double UpgradeTapKef = 0;
    public double kefCostAfterUpgrade = 0;
    /// <summary>
    /// BeInteractable treats 0 as not opened; SaveManager stores the value as a double.
    /// </summary>
    public int opened = 0;
    public GameObject EnvriomentObjects;
    public Button button;

    private Text cost;
    private Text name;
    private Text count;
    private Text description;
    private Text CPS;
    private Text TapKef;
    private Transform[] positions = new Transform[10];

    [HideInInspector]
    public double startCost;

    // Use this for initialization
    void Start()
    {
        init();
        // startCost is taken after FixValue has run inside init, so it holds the rounded price.
        startCost = Bcost;
        RefreshTexts();
    }
    private void init()
    {
        // Takes the Button from this same GameObject, replacing any inspector assignment.
        button = GetComponent<Button>();

        // Each of the six named children must exist and carry a Text component, or init throws
        // before FixValue runs.
        name = gameObject.transform.FindChild("Name").GetComponent<Text>();
        cost = gameObject.transform.FindChild("Cost").GetComponent<Text>();
        count = gameObject.transform.FindChild("Count").GetComponent<Text>();
        description = gameObject.transform.FindChild("Description").GetComponent<Text>();
        CPS = gameObject.transform.FindChild("CPS").GetComponent<Text>();
        TapKef = gameObject.transform.FindChild("TapKef").GetComponent<Text>();

        FixValue();
    }

    public void RefreshTexts()
    {
        // Cost and count are formatted with SIPrefix.GetClicks before they are placed in the
        // labels and the description.
        var costFormatted = SIPrefix.GetClicks(Bcost);
        var countFormatted = SIPrefix.GetClicks(Bcount);
       
        cost.text = costFormatted;
        count.text = countFormatted;

        string upgradeTekst, textComesFrom, textPerTap, cpsTekst, tapTekst, objectName; 

        // When InKaz is true, the words come from LocalizationManager's built-in table by numeric
        // key and the object name is whatever the Name label already shows; otherwise
        // SmartLocalization looks them up by phrase keys, including Bname.
        if (LocalizationManager.Instance.InKaz())
        {
            upgradeTekst = LocalizationManager.Instance.GetKazWordByID("37");
            textComesFrom = LocalizationManager.Instance.GetKazWordByID("27");
            textPerTap = LocalizationManager.Instance.GetKazWordByID("34");
            cpsTekst = LocalizationManager.Instance.GetKazWordByID("10");
            tapTekst = LocalizationManager.Instance.GetKazWordByID("48");
            objectName = name.text;
        }
        else
        {
            upgradeTekst = SmartLocalization.LanguageManager.Instance.GetTextValue("produce");
            textComesFrom = SmartLocalization.LanguageManager.Instance.GetTextValue("iron per second and");
            textPerTap = SmartLocalization.LanguageManager.Instance.GetTextValue("per tap");
            cpsTekst = SmartLocalization.LanguageManager.Instance.GetTextValue("CPS");
            tapTekst = SmartLocalization.LanguageManager.Instance.GetTextValue("TAP");
            objectName = SmartLocalization.LanguageManager.Instance.GetTextValue(Bname);
        }

        // Totals scale with the owned count; for example, Bcount 3, UpgradeCPS 1.5 and
        // UpgradeTapKef 2 describe 4.5 per second and 6 per tap.
        description.text = countFormatted + " " + objectName + " "+ upgradeTekst + " " + SIPrefix.GetClicks(Bcount * UpgradeCPS) + " " + 
            textComesFrom + "  " + SIPrefix.GetClicks(Bcount * UpgradeTapKef) + " " + textPerTap;
        CPS.text = cpsTekst + ": " + SIPrefix.GetClicks(UpgradeCPS);
        TapKef.text = tapTekst + ": " + SIPrefix.GetClicks(UpgradeTapKef);
    
        ChangeAllFont(LocalizationManager.Instance.GetCurLanguage());
    }

    /// <summary>
    /// Does nothing when no language is set yet; the Name label is not included in the font change.
    /// </summary>
    private void ChangeAllFont(Language _lang)
    {
        if (_lang != null)
        {
            cost.font = _lang.font;
            count.font = _lang.font;
            description.font = _lang.font;
            CPS.font = _lang.font;
            TapKef.font = _lang.font;
        }
        
    }

    //If the button cannot be bought i disable it
    // I repeat for every Text in button
    public void BeInteractable(bool inInteract)
    {
        Color activeColor = new Color32(254, 246, 142, 255);
        Color deActiveColor = new Color(1, 1, 1, 255);

        // Only an item that cannot be bought and has never been opened turns grey; an opened item
        // keeps the active color even while its button is disabled.
        if (inInteract == false && opened == 0)
        {
            button.interactable = inInteract;
            cost.color = Color.gray;
            name.color = Color.gray;
            count.color = Color.gray;
        }
        else
        {
            button.interactable = inInteract;
            cost.color = activeColor;
            name.color = activeColor;
            count.color = activeColor;
        }
    }
	
    public void FixValue()
    {
        // Rounding the values to two decimals so the numbers don't get too long
         Bcost =  System.Math.Round(Bcost, 2);
         UpgradeCPS = System.Math.Round(UpgradeCPS, 2);
         UpgradeTapKef = System.Math.Round(UpgradeTapKef, 2);
         kefCostAfterUpgrade = System.Math.Round(kefCostAfterUpgrade, 2);
    }
}
