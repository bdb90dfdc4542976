/*
 * A serializable record of one language's IDs, display name and font, filled in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Language
{
    public int LanguageID;
    public string LanguageCode;
    public  string LanguageIDinDB;

    public string LanguageString;
    public Font font;
}
