/*
 * Holds the selected language and pushes it out to the UI. On Start it restores the ID saved in
 * PlayerPrefs, defaulting to ID 0, syncs the dropdown, and calls SetLanguage. SetLanguage switches
 * SmartLocalization, rewrites every text in LTextGroup and reapplies fonts to justChangeFont. For
 * language ID 2 the SmartLocalization value of each key is itself used as a key into a built-in
 * table. Dropdown changes apply the new language and persist it. InKaz, GetCurFont and
 * GetCurLanguage return false or null until a language has been set.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine.UI;
using PELSARA;
using DevToDev;

public class LocalizationManager : Singleton<LocalizationManager>
{
    public static LocalizationManager Instance
    {
        get { return ((LocalizationManager)mInstance); }
        set { mInstance = value; }
    }

    /// <summary>
    /// Searched in order by getLanguageById, so LanguageIDs should be unique; the first match wins
    /// and no match returns null.
    /// </summary>
    public Language[] languageGroups;

    public LText[] LTextGroup;
    public LText[] justChangeFont;

    public Dropdown dropDown;

    private Language curLanguage;

    void Start()
    {
        LoadLanguage();
    }

    private void LoadLanguage()
    {
        Language defaultLang = getLanguageById(0);
        if (PlayerPrefs.HasKey("Curlang"))
        {
            int langID = PlayerPrefs.GetInt("Curlang");
            defaultLang = getLanguageById(langID);
            dropDown.transform.FindChild("Label").GetComponent<Text>().text = defaultLang.LanguageString;
            dropDown.value = defaultLang.LanguageID;
        }

        SetLanguage(defaultLang);
    }

    private void SaveLanguage()
    {
        PlayerPrefs.SetInt("Curlang", curLanguage.LanguageID);
        PlayerPrefs.Save();
    }

    public void _DropDownChanged()
    {
        // The dropdown index is used directly as the LanguageID.
        Language lang = getLanguageById(dropDown.value);
        SetLanguage(lang);
        SaveLanguage();
    }

    public bool InKaz()
    {
        if (curLanguage!=null)
        {
            // True only for language ID 2.
            return (curLanguage.LanguageID == 2) ? true : false;
        }
        return false;
    }

    public Font GetCurFont()
    {
        if (curLanguage!=null)
        {
            return curLanguage.font;
        }
        return null;
    }

    /// <summary>
    /// For ID 2, the SmartLocalization value is treated as a key into the built-in table; for
    /// example, a lookup that returns "39" shows that table's entry for "39", and a key absent from
    /// the table yields an empty string.
    /// </summary>
    private void ReDraw()
    {      
        for (int i = 0; i < LTextGroup.Length; i++)
        {
            string msg = LanguageManager.Instance.GetTextValue(LTextGroup[i].LocalizationTextID);
            if (InKaz())
            {
                msg = GetKazWordByID(msg);
            }
            LTextGroup[i].Set(msg,curLanguage);
        }
    }

    private void ReDrawFont()
    {
        for (int i = 0; i < justChangeFont.Length; i++)
        {
            if (justChangeFont[i]!=null)
            {
                justChangeFont[i].Set(curLanguage);
            }        
        }
    }

    public void SetLanguage(Language _lang)
    {
        if (_lang!=null)
        {
            // curLanguage is set before ReDraw because ReDraw and InKaz read it, and
            // SmartLocalization is switched first so that GetTextValue returns text in the new
            // language.
            curLanguage = _lang;
            LanguageManager.Instance.ChangeLanguage(curLanguage.LanguageCode);
            ReDraw();
            ReDrawFont();
        }
        else
        {
            // A null language leaves the previous language and all texts unchanged.
            Debug.Log("Lunguage is null");
        }
    }

    public Language GetCurLanguage()
    {
        return curLanguage;
    }

    public Language getLanguageById(int id)
    {
        foreach (Language lang in languageGroups)
        {
            if (lang.LanguageID.Equals(id))
            {
                return lang;
            }
        }
        return null;
    }


    /// <summary>
    /// Builds a fresh dictionary on every call; an unknown key returns string.Empty.
    /// </summary>
    public string GetKazWordByID(string id)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        initDictionary(dic);
        string word = string.Empty;
        if (dic.ContainsKey(id))
        {
            word = dic[id];
        }
        return word;
    }
    /// <summary>
    /// Dictionary.Add throws on a repeated key, so every key here must be unique; the keys run from
    /// "0" to "65".
    /// </summary>
    void initDictionary(Dictionary<string, string> _dic)
    {
        _dic.Add("0",  "Сауыт");
        _dic.Add("1",  "Сауыт");
        _dic.Add("2",  "Кітап");
        _dic.Add("3",  "Кітап");
        _dic.Add("4",  "Жетілдіру бұйымдарын алыңыз");
        _dic.Add("5",  "осы батырманы басыңыз");
        _dic.Add("6",  "Толған сайын жаңарту батырмасын басыңыз");
        _dic.Add("7",  "Секундына шерту саны");
        _dic.Add("8",  "Комбо көбейткіш");
        _dic.Add("9",  "Қызық нәрселер");
        _dic.Add("10", "СШС");
        _dic.Add("11", "Сайтанмен келісім");
        _dic.Add("12", "Сайтанмен келісім");
        _dic.Add("13", "Дыбыстар");
        _dic.Add("14", "Өз атыңызды еңгізіңіз");
        _dic.Add("15", "Сіз шын мәнінде ойыннан шыққыңыз келеді ме?");
        _dic.Add("16", "Хабар");
        _dic.Add("17", "Әрбір дәл тигізу комбоны көбейтеді");
        _dic.Add("18", "Қабылдау");
        _dic.Add("19", "Қолғап");
        _dic.Add("20", "Қолғап");
        _dic.Add("21", "Алға");
        _dic.Add("22", "Іске сәт!");
        _dic.Add("23", "Дулыға");
        _dic.Add("24", "Дулыға");
        _dic.Add("25", "Тоқпақ");
        _dic.Add("26", "Тоқпақ");
        _dic.Add("27", "темір және");
        _dic.Add("28", "Тіл");
        _dic.Add("29", "Метеор");
        _dic.Add("30", "Метеор");
        _dic.Add("31", "Әуен:");
        _dic.Add("32", "Есім");
        _dic.Add("33", "Жоқ");
        _dic.Add("34", "шерту өндіреді");
        _dic.Add("35", "Тұнба");
        _dic.Add("36", "Тұнба");
        _dic.Add("37", "секундына");
        _dic.Add("38", string.Empty);
        _dic.Add("39", "Жаңарту");
        _dic.Add("40", "Нұскауларды кайта карау");
        _dic.Add("41", "Мықтылар кестесі");
        _dic.Add("42", "Бұрама қағаз");
        _dic.Add("43", "Бұрама қағаз");
        _dic.Add("44", "Баптаулар");
        _dic.Add("45", "Дүкен");
        _dic.Add("46", "Тұмар");
        _dic.Add("47", "Тұмар");
        _dic.Add("48", "Шерту");
        _dic.Add("49", "Жалғастыру үшін осында басыңыз");
        _dic.Add("50", "Шертулер");
        _dic.Add("51", "King of Smiths ойынына қош келдіңіз!");
        _dic.Add("52", "Селтеуіш жасыл алаңшаға түскенде");
        _dic.Add("53", "Иә");
        _dic.Add("54", "Сіздің ұпайларыңыз");
        _dic.Add("55", "5 мықты");
        _dic.Add("56", "Сіздің нәтижеңіз");
        _dic.Add("57", "Бұл максимум");
        _dic.Add("58", "Комбо");
        _dic.Add("59", "Келесі деңгейге дейін ұпай саны");
        _dic.Add("60", "Бонусты алу үшін сізге видео қарау қажет...Кешіріңіз");
        _dic.Add("61", "Келесі деңгей");
        _dic.Add("62", "Жоқ");
        _dic.Add("63", "Жақсы");
        _dic.Add("64", "Ойын ұнады ма?");
        _dic.Add("65", "Әрбір пікір біз үшін маңызды. Рақмет!");     
    }
}
