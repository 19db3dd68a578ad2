/*
 * Holds text content: a headline and a continuous text, both resolved from guids by Init. The body
 * is converted to BBCode on first read and cached until the body is set again or Reset is called.
 * A single static current marking, shared by all texts, is switched through SetCurrentMarking,
 * which updates the highlight on the old and new markings.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class BookTextData : BookContentData
{
    public static int maxId = 0;
    [XmlAttribute("headlineId")]
    public string headlineId;
    [XmlAttribute("textId")]
    public string textId;

    private CoreLanguageText headlineTextInstance;
    private CoreLanguageText countiuousTextInstance;

    public bool CleanTexts()
    {
        // Both texts are cleaned before combining.
        var cleanedContent = NGUISupplier.CleanSingleText(ref countiuousTextInstance.currentLanguageEntry.text);
        var cleanedHeadline = NGUISupplier.CleanSingleText(ref headlineTextInstance.currentLanguageEntry.text);

        return cleanedContent || cleanedHeadline;
    }

    public void Init(bool showDefaultTexts)
    {
        // The guids are written back after the lookup, so a missing guid becomes the guid of the
        // returned instance.
        headlineTextInstance = BookLanguageSystem.GetTextByGuid(headlineId, showDefaultTexts ? BookLanguageSystem.text_title : string.Empty);
        countiuousTextInstance = BookLanguageSystem.GetTextByGuid(textId, showDefaultTexts ? BookLanguageSystem.text_continuousText : string.Empty);

        headlineId = headlineTextInstance.guid;
        textId = countiuousTextInstance.guid;
    }

    /// <summary>
    /// Clears only the cached BBCode, so the next read converts the current body again.
    /// </summary>
    public void Reset()
    {
        _bbCodeText = null;
    }

    public void RemoveEmptyTexts()
    {
        if (headlineTextInstance.CleanUp())
        {
            headlineId = null;
        }
        if (countiuousTextInstance.CleanUp())
        {
            textId = null;
        }
    }

    [XmlIgnore]
    public string headline
    {
        get { return headlineTextInstance.currentTextContent; }
        set { headlineTextInstance.currentTextContent = value; }
    }
    
    private string _bbCodeText;

    /// <summary>
    /// The conversion runs once per cache fill. Values written to this property are ignored and
    /// logged as an error.
    /// </summary>
    [XmlIgnore]
    public string bbCodeText
    {
        get
        {
            if (_bbCodeText == null)
            {
                _bbCodeText = CoreLanguageTextConverter.ConvertToBBCode(countiuousTextInstance.currentTextContent);
            }

            return _bbCodeText;
        }
        set
        {
            Debug.LogError("Setting BBCode is not allowed!");
        }
    }

    [XmlIgnore]
    public string originalText
    {
        get { return countiuousTextInstance.currentTextContent; }
        // Setting the body clears the BBCode cache so that the next read reflects the new text.
        set
        {
            countiuousTextInstance.currentTextContent = value;
            _bbCodeText = null;
        }
    }

    [XmlIgnore]
    public List<BookContentTextMarkingData> markingData = new List<BookContentTextMarkingData>();

    private static BookContentTextMarkingData _currentMarking;

    [XmlIgnore]
    public List<BookContentText> contents = new List<BookContentText>();

    public static BookContentTextMarkingData currentMarking
    {
        get { return _currentMarking; }
    }

    /// <summary>
    /// The previous marking is unhighlighted, rebuilt and stops watching for changes, then the new
    /// one is highlighted and rebuilt. Passing null only clears the current marking.
    /// </summary>
    public static void SetCurrentMarking(BookContentTextMarkingData markingData)
    {
        if (_currentMarking != null)
        {
            _currentMarking.highlight = false;
            _currentMarking.RebuildMarkingInstances();
            _currentMarking.lookForMarkingChanges = false;
        }

        _currentMarking = markingData;

        if (_currentMarking != null)
        {
            _currentMarking.highlight = true;
            _currentMarking.RebuildMarkingInstances();
        }
    }

}
