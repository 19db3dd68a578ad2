/*
 * Its static constructor makes sure a "CoreBaseData" data file exists, filled with default setting
 * lines, and inserts each setting line before the file's end marker using the matching prefix from
 * checkingDataLines.
 */
using UnityEngine;


public class CoreBaseRegistrar
{
    public static readonly string noAppName = "enter_app_name_here";

    /// <summary>
    /// Default declarations for the generated class; applicationName starts as noAppName so
    /// CoreBase can log an error while it is left unchanged.
    /// </summary>
    static string[] dataLines = new string[]
    {
        "public static string applicationName = \"" + noAppName + "\";",
        "public static string applicationVersion = \"1.0\";",
        "public static bool appHasSound = true;",
        "public static bool lookForNews = true;",
        "public static string newsLocation = \"http://intranet.vendor.example/data/news.xml\";",
        "public static bool lookForUpdates = true;",
        "public static string versionsLocation = \"http://intranet.vendor.example/data/versions.xml\";"
    };

    /// <summary>
    /// Paired index for index with dataLines, so both arrays must keep the same order and length;
    /// each prefix stops before the value, so it names the setting whatever value it holds.
    /// </summary>
    static string[] checkingDataLines = new string[]
    {
        "public static string applicationName =",
        "public static string applicationVersion =",
        "public static bool appHasSound =",
        "public static bool lookForNews =",
        "public static string newsLocation =",
        "public static bool lookForUpdates =",
        "public static string versionsLocation ="
    };

    static CoreBaseRegistrar()
    {
        CoreDataManager.CreateDataFile("CoreBaseData", dataLines);

        for (int i = 0; i < dataLines.Length; i++)
        {
            CoreDataManager.AddDataFileLineBeforeMarker("CoreBaseData", "\t" + dataLines[i], "//endMarker - do not alter or delete this line!", checkingDataLines[i]);
        }
    }
}
