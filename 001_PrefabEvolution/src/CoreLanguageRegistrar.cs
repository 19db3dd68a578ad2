using System.Xml.Serialization;
using System.Collections.Generic;
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public class CoreLanguageRegistrar {
	static private string [] dataLines;
	static private string[] checkingDataLines;

	public CoreLanguageRegistrar () {
	}

	static CoreLanguageRegistrar() {
		dataLines = new string[] {
			"public static string[] supportedLanguages = new string[] {" + Environment.NewLine + "\t\tCoreLanguage.ENGLISH" + Environment.NewLine + "\t};" + Environment.NewLine,
			"public static string startLanguage = CoreLanguage.ENGLISH;",
			"public static string fallbackLanguage = CoreLanguage.ENGLISH; // if a text is not found it will again be searchend in the fallback language",
			"public static string[] resourcesToImport = new string[] {" + Environment.NewLine + "\t};" + Environment.NewLine,
			"public static bool loadAutoImportedResources = true;",
			"public static string[] autoImportedResources = new string[] { //autoImportedResources updates itself, so do not edit this" + Environment.NewLine + "\t}"
		};

		checkingDataLines = new string[] {
			"public static string[] supportedLanguages = new string[] {",
			"public static string startLanguage =",
			"public static string fallbackLanguage =",
			"public static string[] resourcesToImport = new string[] {",
			"public static bool loadAutoImportedResources =",
			"public static string[] autoImportedResources ="
		};
	}

	/// <summary>
	/// Creates CoreLanguageData if needed and lists every package saved under
	/// CoreLanguageSystem.loadedLanguagesPath in its autoImportedResources block.
	/// </summary>
	static public void UpdateLanguagePackages() {
		CreateFile();

		List<string> lines = new List<string>();
		lines.Add("\t" + dataLines[5].Substring(0, dataLines[5].IndexOf(Environment.NewLine)));
		foreach (string languageName in GetLanguagePackageFileNames()) {
			lines.Add("\t\t\"" + languageName + "\",");
		}
		lines.Add("\t};");

		CoreDataManager.ReplaceLinesIfChanged("CoreLanguageData", lines.ToArray(), checkingDataLines[5], "}");
    }

	/// <summary>
	/// The resource names of the saved packages, relative to the resources folder that holds them.
	/// </summary>
	static private string[] GetLanguagePackageFileNames() {
		List<string> languageNames = new List<string>();

		string path = Path.Combine(Path.GetDirectoryName(Application.dataPath), CoreLanguageSystem.loadedLanguagesPath);
		if (Directory.Exists(path)) {
			foreach (string file in Directory.GetFiles(path, "*_LanguagePackage.xml").OrderBy(f => f, StringComparer.Ordinal)) {
				languageNames.Add("language/" + Path.GetFileNameWithoutExtension(file));
			}
		}

		return languageNames.ToArray();
	}

	static private bool CreateFile() {
		bool didSomething = CoreDataManager.CreateDataFile("CoreLanguageData", dataLines);
		for (int i = 0; i < dataLines.Length; i++) {
			CoreDataManager.AddDataFileLineBeforeMarker("CoreLanguageData", "\t" + dataLines[i], CoreDataManager.endMarker, checkingDataLines[i]);
		}
		CoreModuleManager.AddModuleInitializer(CoreLanguage.moduleName);
		return didSomething;
	}

	static public void Uninstall() {
		CoreModuleManager.RemoveModuleInitializer(CoreLanguage.moduleName);
	}
}
