using System.Xml.Serialization;
using System.Collections.Generic;
using System;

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

	static public void UpdateLanguagePackages() {
    }

	static private string[] GetLanguagePackageFileNames() {
		List<string> languageNames = new List<string>();

		return languageNames.ToArray();
	}

	static private bool CreateFile() {
		bool didSomething = false;
		return didSomething;
	}

	static public void Uninstall() {
	}
}
