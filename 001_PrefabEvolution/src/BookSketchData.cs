/*
 * Keeps every book page's sketch data in one static instance, stored as XML in the persistent data
 * path under the current book's id plus "_SketchData". LoadData reads that file and writes a blank
 * one when none is found. GetPageSketchData loads lazily and looks a page up by guid. SaveData
 * rebuilds the list from each page's sketchData before writing, so it relies on instance already
 * having been loaded.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class BookSketchData
{
    private static BookSketchData instance;

    [XmlElement("p")]
    public List<BookPageSketchData> pageDatas = new List<BookPageSketchData>();

    public static void SaveData()
    {
        Debug.Log("<color=#99ff00>Saving sketch data</color>");
        // go through all pages, save their sketch data
        instance.pageDatas.Clear();

        var allPages = BookData.GetAllPages();
        foreach (var t in allPages)
        {
            instance.pageDatas.Add(t.sketchData);
        }
        XMLSupplier.SerializeObjectToFileInPersistentDataPath(instance, BookData.instance.id + "_SketchData", false);
    }

    public static void LoadData()
    {
        // load data from persistant data path
        instance = XMLSupplier.DeserializeObjectFromFileInPersistentDataPath<BookSketchData>(BookData.instance.id + "_SketchData", true);

        // if null, create new blank
        if (instance == null)
        {
            Debug.LogWarning("<color=#ffff00>No sketch data found in persistant data path. creating new data</color>");
            instance = new BookSketchData();
            XMLSupplier.SerializeObjectToFileInPersistentDataPath(instance, BookData.instance.id + "_SketchData", false);
        }
    }

    public static BookPageSketchData GetPageSketchData(string pageGuid)
    {
        if (instance == null)
        {
            LoadData();
        }

        foreach (var t in instance.pageDatas)
        {
            if (t.pageGuid == pageGuid)
            {
                return t;
            }
        }
        // A page with no saved data gets a fresh object carrying its guid, but that object is not
        // added to pageDatas here.
        return new BookPageSketchData { pageGuid = pageGuid };
    }
}
