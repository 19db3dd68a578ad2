/*
 * Holds switch content: link and event strings and one title text. Init resolves the title guid
 * into a language instance, writes its guid back and shows the default title only when asked.
 * RemoveEmptyTexts drops the guid of a cleaned-up title, and CleanTexts reports whether the title
 * changed.
 */
using UnityEngine;
using System.Xml.Serialization;
public class BookSwitchData : BookContentData
{
    
    // extern
    public static int maxId = 0;
    [XmlAttribute("linkID")]
    public string linkID = string.Empty;
    [XmlAttribute("eventString")]
    public string eventString = string.Empty;
    [XmlAttribute("textId")]
    public string titleId;
    [XmlAttribute("linkedToWidget")]
    public bool linkedToWidget;

    // intern
    private CoreLanguageText titleTextInstance;
    
    [XmlIgnore]
    public string title
    {
        get { return titleTextInstance.currentTextContent; }
        set { titleTextInstance.currentTextContent = value; }
    }

    public void Init(bool showDefaultTexts)
    {
        titleTextInstance = BookLanguageSystem.GetTextByGuid(titleId, showDefaultTexts ? BookLanguageSystem.text_title : string.Empty);
        titleId = titleTextInstance.guid;
    }

    public void RemoveEmptyTexts()
    {
        if (titleTextInstance.CleanUp())
        {
            titleId = null;
        }
    }

    public bool CleanTexts()
    {
        bool cleaned = NGUISupplier.CleanSingleText(ref titleTextInstance.currentLanguageEntry.text);

        return cleaned;
    }
}
