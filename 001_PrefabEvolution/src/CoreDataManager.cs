using UnityEngine;


/// <summary>
/// Every method here returns its fixed value and changes nothing.
/// </summary>
public class CoreDataManager
{
    public const string dataPath = "Assets/_coreData/";

    public const string insertMarker = "//insertMarker - do not alter or delete this line!";
    public const string endMarker = "//endMarker - do not alter or delete this line!";

    /// <summary>
    /// Always returns false and writes no file.
    /// </summary>
    public static bool CreateDataFile(string fileName, string[] lines)
    {
        bool fileCreated = false;

        return fileCreated;
    }

    public static void AddDataFileLineBeforeMarker(
        string fileName,
        string newLine,
        string markerLine = endMarker,
        string dontAddIfExists = null)
    {
    }

    /// <summary>
    /// Always returns true.
    /// </summary>
    public static bool ReplaceLinesIfChanged(
            string fileName,
            string[] linesToReplace,
            string startLineContains,
            string endLineContains)
    {
        return true;
    }

    public static void RemoveDataFileLineBeforeMarker(
            string fileName,
            string lineContains,
            bool updateAssetDatabase = true)
    {
    }

    public static void RemoveDataFileLines(string fileName, string lineContains, string lastLineContains, bool refreshAssetDatabase = true)
    {
    }

    public static void AddSceneToBuildSettings(string path, int preferredPosition = -1)
    {
    }
}
