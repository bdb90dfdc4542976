/*
 * Attaches to a UI Text and applies a language's font, its font size and optionally a message to
 * it; LocalizationManager calls Set on these components whenever the language changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class LText : MonoBehaviour
{
    public string LocalizationTextID; // this value should be corresponding to the key in csv or any Localization data source

    private Text textComponent;
    public bool WithoutTranslate;

    public int englishFontSize;
    public int russainFontSize;
    public int kazFontSize;


    public void Set(Language lang)
    {
        // Init caches the Text on first use, so Set works even if it is called before this
        // component's own start-up.
        Init();
        textComponent.font = lang.font;
        textComponent.fontSize = GetFontSizeByLangID(lang.LanguageID);
    }

    public void Set(string msg, Language lang)
    {
        Init();

        textComponent.text = msg;
        textComponent.font = lang.font;
        textComponent.fontSize = GetFontSizeByLangID(lang.LanguageID);
    }

    public int GetFontSizeByLangID(int _langId)
    {
        int fontSize = 0;
        // Language IDs 0, 1 and 2 pick the three size fields; any other ID falls back to the
        // English size, and a size left unset in the inspector is 0.
        switch (_langId)
        {
            case 0:
                fontSize = englishFontSize;
                break;
            case 1:
                fontSize = russainFontSize;
                break;
            case 2:
                fontSize = kazFontSize;
                break;
            default:
                fontSize = englishFontSize;
                break;
        }
        return fontSize;
    }

    private void Init()
    {
        if (textComponent==null)
        {
            textComponent = GetComponent<Text>();
        }
    }

}
