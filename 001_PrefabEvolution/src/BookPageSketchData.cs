/*
 * Holds one page's sketch strokes, keyed by page guid, with a separate stroke array per language.
 * Reading or writing currentLineStates goes through the container for CoreLanguageSystem's current
 * language. That container is created and appended when missing, so even a read adds an empty
 * container whose lineStates is null.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

public class BookPageSketchData
{
    [XmlAttribute("i")]
    public string pageGuid;

    [XmlElement("s")]
    public List<BookSketchDataLocalizedContainer> localizedContainers = new List<BookSketchDataLocalizedContainer>();

    private BookSketchDataLocalizedContainer currentContainer
    {
        get
        {
            // find container with matching language id
            foreach (var t in localizedContainers)
            {
                if (t.languageId == CoreLanguageSystem.currentLanguage.id)
                {
                    return t;
                }
            }

            var newContainer = new BookSketchDataLocalizedContainer { languageId = CoreLanguageSystem.currentLanguage.id };
            localizedContainers.Add(newContainer);
            return newContainer;
        }
    }

    [XmlIgnore]
    public BookSketchLineState[] currentLineStates
    {
        get { return currentContainer.lineStates; }
        set { currentContainer.lineStates = value; }
    }
}
