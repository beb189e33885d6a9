/*
 * Loads the text rows of Cfg/Language once and gives the text for an id; an unknown id throws,
 * because Find returns null.
 */
using System.Collections.Generic;
using ClientCore;

public class Language
{
    List<LanguageText> _texts = Utils.LoadXML<LanguageText>("Cfg/Language");

    public static Language instance
    {
        get { return TSingleton<Language>.Singleton; }
    }

    public string GetText(int id)
    {
        return _texts.Find(t => t.id == id).text;
    }
}

public class LanguageText
{
    public int id;
    public string text;
}
