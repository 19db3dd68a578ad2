using UnityEngine;


/// <summary>
/// Writes the CoreSceneData template from its static constructor, which runs the first time this
/// class is touched.
/// </summary>
public class CoreSceneManagerRegistrar {
	// ############ HEY YOU! #################
	// DON'T EDIT THIS FILE- it is created for you when you import this module.
	// Edit CoreSceneData.cs to configure the module. 
	// Only if you do NOT import this package but create the /Scripts/Data folder yourself
	// you can change the SceneStructure inside this file. 
	//
	// Caution: make sure the scene structure does not contain scenes (incl. state names) twice.
	// If the same scene is registered twice with different state names
	// the scene manager always returns the first one in the list.
    //
    // Register your scenes in CoreSceneData.cs, NOT in this file - otherwise your changes will be deleted on update or on remove
    //
    // HEI DU!
    // Denne filen skal du IKKE endre selv, den blir opprettet for deg i /Scripts/Data nå du importerer denne modulen.
    // Endre heller CoreSceneData.cs for å konfigurere denne modulen.
    // Du kan bare endre scenestrukturen i denne filen hvis du IKKE bruker createDataFolder - og tar ansvaret for å lage mappen selv. 
	//
	// Caution: sjekk at du ikke har registrert en scene (inkl. eventuell stateName) to ganger. Da vil denne alltid starte den første scenen som ble registrert med samme navn.

    // Registrer scenene dine i CoreSceneData.cs, IKKE i denne filen - ellers vil endringene dine bli slettet ved updates og ved remove.



    static string[] dataLines = {
		"public static CoreSceneLink[,] sceneStructure = new CoreSceneLink[,] {" + System.Environment.NewLine + 
		"\t\t{ //row" + System.Environment.NewLine + 
		"\t\t\tnew CoreSceneLink(\"homeSceneName\", \"Home\"), //column (name of the scene, title that will be shown in the navigator and scene selection)" + System.Environment.NewLine + 
		"\t\t\tnew CoreSceneLink(\"scene1Name\", \"Scene 1\"), " + System.Environment.NewLine + 
		"\t\t\tnew CoreSceneLink(\"scene2Name\", \"Scene 2\"), " + System.Environment.NewLine + 
		"\t\t}, {" + System.Environment.NewLine + 
		"\t\t\tnull, //no scene here" + System.Environment.NewLine + 
		"\t\t\tnew CoreSceneLink(\"scene1aName\", \"Scene 1a\"), " + System.Environment.NewLine + 
		"\t\t\tnew CoreSceneTermLink(\"scene2aName\", \"scene2aTermID\"), //column (name of the scene, id of the term that will be linked to the scene (requires module: language))" + System.Environment.NewLine + 
		"\t\t}" + System.Environment.NewLine + 
		"\t};" + System.Environment.NewLine +
		string.Empty,

		"public static CoreSceneLink homeScene = sceneStructure[0,0]; //if a home scene is used", 
		"public static CoreSceneLink startScene = sceneStructure[0,0]; //which scene to load first. if there is a home scene it is typical the same", 
		"public static bool useLoadingScene = true; //load a loading scene before loading the desired scene.", 
		"public static bool useLoadingSceneWhenSwitchingStates = false; //load a loading scene before loading the same scene with a different state.",
		"public static string loadingSceneName = \"LoadingScene\"; //the name of the loading scene.",
		"public static bool autoCreateThumbnails = false; //if set to true, a thumbnail will be generated after each scene- or state-change. ",
		"public static bool saveThumbnailsToPlayerPrefs = false;",
		"public static bool saveThumbnailsToAssets = true; //only works in edit mode",
		"public static bool thumbnailCropEmptySpace = true; //if set to true the empty space of the thumbnaiul will be cropped",
		"public static int thumbnailWidth = 128;",
		"public static int thumbnailHeight = 128;"
	};

	/// <summary>
	/// Entry i is the opening text of dataLines[i]. The loop reads both arrays with the same index,
	/// so they must keep the same length and order; one more entry in dataLines would throw an
	/// index exception.
	/// </summary>
	static string[] checkingDataLines = {
		"public static CoreSceneLink[,] sceneStructure = new CoreSceneLink[,] {",
		"public static CoreSceneLink homeScene =",
		"public static CoreSceneLink startScene =",
		"public static bool useLoadingScene =",
		"public static bool useLoadingSceneWhenSwitchingStates =",
		"public static string loadingSceneName =",
		"public static bool autoCreateThumbnails =",
		"public static bool saveThumbnailsToPlayerPrefs =",
		"public static bool saveThumbnailsToAssets =",
		"public static bool thumbnailCropEmptySpace =",
		"public static int thumbnailWidth =",
		"public static int thumbnailHeight ="
	};

	static CoreSceneManagerRegistrar() {

		// The first dataLines entry holds the whole sample sceneStructure declaration, joined with
		// Environment.NewLine. The rest are one setting each.
		CoreDataManager.CreateDataFile("CoreSceneData", dataLines);

		for(int i = 0; i < dataLines.Length; i++) {
			// Every default line is indented with a tab and placed before the end-marker line.
			// This string has to stay identical to the marker in the data file.
			CoreDataManager.AddDataFileLineBeforeMarker("CoreSceneData", "\t" + dataLines[i], "//endMarker - do not alter or delete this line!", checkingDataLines[i]);
		}

        // add core module init class

		CoreModuleManager.AddModuleInitializer("CoreSceneManager");
	}

	static public void Uninstall() {

	}
}
