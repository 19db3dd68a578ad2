/*
 * Holds one language's id, English name and native name as read from XML, and statically serves
 * the list of languages plus lookups by id, name or system language. Init must run first: it loads
 * the flag sprites and deserializes the list from a text resource, and until then every lookup
 * logs an error and returns null. GetIdByName and GetNameByID use fixed tables that need no Init,
 * and GetFlag picks a sprite from the loaded array by a fixed index per id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

public class CoreLanguageInfo {

	static CoreLanguageInfoContainer infoContainer;
	public static Sprite[] flags;
	static bool initialized = false;

	public CoreLanguageInfo() { }

	[XmlAttribute("id")]
	public CoreLanguageID id;

	[XmlAttribute("name")]
	public string name;

	[XmlAttribute("nativeName")]
	public string nativeName;

	/// <summary>
	/// Returns the loaded languages as an array, or null with a logged error when Init has not run.
	/// </summary>
	public static CoreLanguageInfo[] languageInfos {
		get {
			if (infoContainer != null) {
				return infoContainer.infos.ToArray();
			} else {
				Debug.LogErrorFormat(DebugSupplier.GetMessage("No language Information found", DebugType.ERROR, DebugImportance.MEDIUM));
				return null;
			}
		}
	}

	/// <summary>
	/// Linear scan for the first matching id; logs and returns null both when nothing matches and
	/// when Init has not run.
	/// </summary>
	public static CoreLanguageInfo GetLanguageInfoById(CoreLanguageID id) {
		if (infoContainer != null) {
			foreach (CoreLanguageInfo info in infoContainer.infos) {
				if (info.id == id) {
					return info;
				}
			}

			Debug.LogErrorFormat(DebugSupplier.GetMessage("No language Information found with id = " + id, DebugType.ERROR, DebugImportance.MEDIUM));
			return null;

		} else {
			Debug.LogErrorFormat(DebugSupplier.GetMessage("No language Information found", DebugType.ERROR, DebugImportance.MEDIUM));
			return null;
		}
	}

	/// <summary>
	/// Uses the name of Unity's system language value, e.g. German, so it only finds an info whose
	/// name holds that exact English name.
	/// </summary>
	public static CoreLanguageInfo GetLanguageInfoBySystemLanguage() {
		return GetLanguageInfoByName(Application.systemLanguage.ToString());
	}

	public static CoreLanguageInfo GetLanguageInfoByName(string name) {
        if (infoContainer != null) {
            foreach (CoreLanguageInfo info in infoContainer.infos) {
                if (info.name == name) {
                    return info;
                }
            }

            Debug.LogErrorFormat(DebugSupplier.GetMessage("No language Information found with name = " + name, DebugType.ERROR, DebugImportance.MEDIUM));
            return null;

        } else {
            Debug.LogErrorFormat(DebugSupplier.GetMessage("No language Information found", DebugType.ERROR, DebugImportance.MEDIUM));
            return null;
        }
    }

	public static CoreLanguageInfo[] GetLanguageInfosByNames(string[] names) {

		// When All is present the result is languageInfos itself, which is null before Init, so
		// callers must handle null as well as an empty array.
		List<CoreLanguageInfo> infos = new List<CoreLanguageInfo>();

		// add all infos if in case the filter array contains the value "All" at any position
		if(Array.IndexOf(names, "All") != -1)
			return languageInfos;


		// add all named languages
		foreach(string s in names) {

			// Unknown names are skipped, each with a logged error; a repeated name yields its info
			// twice, e.g. {German, Foo, German} gives two entries.
			CoreLanguageInfo info = GetLanguageInfoByName(s);
			if(info != null)
				infos.Add(info);

		}

		return infos.ToArray();
	}

	/// <summary>
	/// True only for CoreLanguageID.A, the id GetIdByName assigns to Arabic.
	/// </summary>
	public bool isRightToLeft {
		get {
			return id == CoreLanguageID.A;
		}
	}

	/// <summary>
	/// Exact, case-sensitive match on the English name; anything else, including null or "english",
	/// gives CoreLanguageID.undefined.
	/// </summary>
	public static CoreLanguageID GetIdByName(string name) {
		CoreLanguageID id = CoreLanguageID.undefined;

		switch (name) {
			case "English": id = CoreLanguageID.EN; break;
			case "German": id = CoreLanguageID.DE; break;
			case "Greek": id = CoreLanguageID.GR; break;
			case "Italian": id = CoreLanguageID.IT; break;
			case "Spanish": id = CoreLanguageID.ES; break;
			case "French": id = CoreLanguageID.FR; break;
			case "Dutch": id = CoreLanguageID.NL; break;
			case "Ukrainian": id = CoreLanguageID.UA; break;
			case "Polish": id = CoreLanguageID.PL; break;
			case "Hungarian": id = CoreLanguageID.HU; break;
			case "Romanian": id = CoreLanguageID.RO; break;
			case "Arabic": id = CoreLanguageID.A; break;
			case "Russian": id = CoreLanguageID.RU; break;
			case "Turkish": id = CoreLanguageID.TR; break;
			case "All": id = CoreLanguageID.ALL; break;
			
		}

		return id;
	}

	/// <summary>
	/// Inverse of GetIdByName; ids without a case, such as undefined, give null.
	/// </summary>
	public static string GetNameByID(CoreLanguageID id) {
		string name = null;

		switch (id) {
			case CoreLanguageID.EN: name = "English"; break;
			case CoreLanguageID.DE: name = "German"; break;
			case CoreLanguageID.GR: name = "Greek"; break;
			case CoreLanguageID.IT: name = "Italian"; break;
			case CoreLanguageID.ES: name = "Spanish"; break;
			case CoreLanguageID.FR: name = "French"; break;
			case CoreLanguageID.NL: name = "Dutch"; break;
			case CoreLanguageID.UA: name = "Ukrainian"; break;
			case CoreLanguageID.PL: name = "Polish"; break;
			case CoreLanguageID.HU: name = "Hungarian"; break;
			case CoreLanguageID.RO: name = "Romanian"; break;
			case CoreLanguageID.A: name = "Arabic"; break;
			case CoreLanguageID.RU: name = "Russian"; break;
			case CoreLanguageID.TR: name = "Turkish"; break;
			case CoreLanguageID.ALL: name = "All"; break;

		}

		return name;
	}

	public static Sprite GetFlag(CoreLanguageInfo languageInfo) {
		return GetFlag(languageInfo.id);
	}

	/// <summary>
	/// Loads the sprites lazily if Init has not, then uses a fixed index per id, so the resource
	/// folder must yield at least 14 sprites in this order; ALL, undefined and other ids return
	/// null.
	/// </summary>
	public static Sprite GetFlag(CoreLanguageID languageId) {
		if (flags == null) {
			flags = Resources.LoadAll<Sprite>("CoreLanguageFlags");
		}

		Sprite s = null;

		switch (languageId) {
			case CoreLanguageID.A : s = flags[0]; break;
			case CoreLanguageID.EN : s = flags[1]; break;
			case CoreLanguageID.FR : s = flags[2]; break;	
			case CoreLanguageID.DE : s = flags[3]; break;
			case CoreLanguageID.GR : s = flags[4]; break;
			case CoreLanguageID.HU : s = flags[5]; break;	
			case CoreLanguageID.IT : s = flags[6]; break;
			case CoreLanguageID.PL : s = flags[7]; break;
			case CoreLanguageID.RO : s = flags[8]; break;	
			case CoreLanguageID.RU : s = flags[9]; break;
			case CoreLanguageID.ES : s = flags[10]; break;
			case CoreLanguageID.TR : s = flags[11]; break;	
			case CoreLanguageID.UA : s = flags[12]; break;
			case CoreLanguageID.NL : s = flags[13]; break;	
		}

		return s;
	}

	/// <summary>
	/// The flag is set before loading, so no later call retries even if a load fails; flags loaded
	/// here make GetFlag skip its own load.
	/// </summary>
	public static void Init() {
		if (!initialized) {
			initialized = true;
			flags = Resources.LoadAll<Sprite>("CoreLanguageFlags");
			infoContainer = XMLSupplier.DeserializeObject<CoreLanguageInfoContainer>(ResourceSupplier.LoadText("CoreLanguageInfos"), true);
		}
	}
}
