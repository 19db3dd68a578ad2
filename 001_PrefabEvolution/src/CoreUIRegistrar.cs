/*
 * Registers the CoreUI module's settings, a loading scene and a module initializer through
 * CoreDataManager and CoreModuleManager. The static constructor first passes the settings, written
 * as C# field declarations, to a data file named CoreUIData. It then hands each line again,
 * tab-indented, to AddDataFileLineBeforeMarker, together with the end-marker comment text and the
 * matching declaration prefix from checkingDataLines.
 */
using UnityEngine;

public class CoreUIRegistrar {

	/// <summary>
	/// Each entry is one complete field declaration as source text. The button array is joined with
	/// Environment.NewLine so that it stays a single element.
	/// </summary>
	static string[] dataLines = new string[] {
		"public static bool showWelcomeScreen = true;",
		"public static bool createMainInfobox = true;",
		"public static CoreUIMainInfoboxPanelContent.ButtonType[] mainInfoBoxPanelButtons = new CoreUIMainInfoboxPanelContent.ButtonType[] {" + System.Environment.NewLine +
		"\t\tCoreUIMainInfoboxPanelContent.ButtonType.RESET," + System.Environment.NewLine +
		"\t\tCoreUIMainInfoboxPanelContent.ButtonType.PLAY_PAUSE," + System.Environment.NewLine +
		"\t\tCoreUIMainInfoboxPanelContent.ButtonType.FAST_FORWARD," + System.Environment.NewLine +
		"\t\tCoreUIMainInfoboxPanelContent.ButtonType.SHOW_HIDE_MARKER," + System.Environment.NewLine +
		"\t\tCoreUIMainInfoboxPanelContent.ButtonType.SCENE_SELECTION," + System.Environment.NewLine +
		"\t\tCoreUIMainInfoboxPanelContent.ButtonType.SETTINGS," + System.Environment.NewLine +
		"\t};" + System.Environment.NewLine,
		"public static bool createNavigator = true;",
		"public static bool showCloseInfobox = true;",
		"public static bool scaleWithScreenSize = true;",
		"public static Vector2 referenceScreenSize = new Vector2(1280f, 720f);"
	};

	/// <summary>
	/// Declaration prefixes that pair with dataLines index for index. Each one stops before the
	/// value, or at the opening brace for the array, so both arrays must keep the same length and
	/// order.
	/// </summary>
	static string[] checkingDataLines = new string[] {
		"public static bool showWelcomeScreen =",
		"public static bool createMainInfobox =",
		"public static CoreUIMainInfoboxPanelContent.ButtonType[] mainInfoBoxPanelButtons = new CoreUIMainInfoboxPanelContent.ButtonType[] {",
		"public static bool createNavigator =",
		"public static bool showCloseInfobox =",
		"public static bool scaleWithScreenSize =",
		"public static Vector2 referenceScreenSize ="
	};

	/// <summary>
	/// A static constructor runs once, before the class is first used, so this registration happens
	/// at most once per domain load.
	/// </summary>
	static CoreUIRegistrar()
	{
		CoreDataManager.CreateDataFile ("CoreUIData", dataLines);
		// checkingDataLines is read with the index of dataLines, so a shorter checking array
		// throws IndexOutOfRangeException here.
		for (int i = 0; i < dataLines.Length; i++) {
			CoreDataManager.AddDataFileLineBeforeMarker ("CoreUIData", "\t" + dataLines [i], "//endMarker - do not alter or delete this line!", checkingDataLines [i]);
		}
		CoreDataManager.AddSceneToBuildSettings ("Assets/_core/_modules/ui/LoadingScene", 0);
		CoreModuleManager.AddModuleInitializer ("CoreUI");
	}

	public static void Uninstall ()
	{

	}
}
