using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

public class CoreUpdateManager : MonoBehaviour
{
	#region static functions

	/// <summary>
	/// Check versions.xml on server for new versions
	/// </summary>
	/// <param name="checkByUser">If set to <c>true</c> check by user. Used to convert from a cached result to a fresh result</param>
	public static void CheckForUpdates(bool checkByUser = false)
	{
		// Cached results are reused unless the user asks; a user check also fires the event when
		// no newer version is found, so the caller always gets a reply.
		if(versionsLoaded && !checkByUser)
		{
			return;
		}
		
		string versionLocation = ClassSupplier.GetStaticFieldOfClass("CoreBaseData", "versionsLocation", "http://intranet.example/data/versions.xml").ToString();
			
		//Attaches a CoreUpdateManager component to the core object and starts a coroutine on that component, so that it can be destroyed after having finished.
		instance = CoreBase.instance.gameObject.AddComponent<CoreUpdateManager>();
		instance.StartCoroutine(CoreUpdateManager.LoadVersionsXMLFromURL(versionLocation + "?r=" + UnityEngine.Random.Range(0, 100000), checkByUser));
	}
	
	private static IEnumerator LoadVersionsXMLFromURL(string url, bool dispatchEventIfFails)
	{
		newVersion = null;
		
		//Loads XML from the url given
		WWW xmlText = new WWW(url);
		yield return xmlText;
		
		//handle versions file
		if(xmlText.error == null)
		{
			//Load from XML
			CoreVersionEntryContainer versionEntryContainer = XMLSupplier.DeserializeObject<CoreVersionEntryContainer>(xmlText.text, true);
			
			//Check XML for the applications name and versions higher than the running version
			if(versionEntryContainer.entriesArray.entries != null)
			{
                Debug.Log(versionEntryContainer.entriesArray.entries.Length);
				foreach(CoreVersionEntry versionEntry in versionEntryContainer.entriesArray.entries)
				{
					// The event is dispatched for each matching newer entry, and newVersion holds
					// the last one.
					if (versionEntry.id == CoreBase.applicationName &&
						versionEntry.version != CoreBase.applicationVersion &&
						CoreUpdateManager.CheckNewVersion(versionEntry.version))
					{
						newVersion = versionEntry;
						
						//Call the event on the server reply to check for new version
						CoreEventSystem.DispatchEvent("coreBase_newVersion");
					}
				}
			}
        }
		if(newVersion == null && dispatchEventIfFails)
		{
			CoreEventSystem.DispatchEvent("coreBase_newVersion");
		}
		
		versionsLoaded = true;

		Destroy(instance);
		instance = null;
	}
	
	/// <summary>
	/// Parts are missing-padded with 0 and compared one by one from the left; for example 1.2 is
	/// older than 1.10. Non-numeric parts throw from int.Parse.
	/// </summary>
	private static bool CheckNewVersion(string newVersionString)
	{
		string[] runningVersionParts = CoreBase.applicationVersion.Split(new char[] {'.'});
		string[] newVersionParts = newVersionString.Split(new char[] {'.'});

		//prevent a formula error if string length mismatch
		int[] runningVersionInt = new int[Mathf.Max(runningVersionParts.Length, newVersionParts.Length)];
		int[] newVersionInt = new int[Mathf.Max(runningVersionParts.Length, newVersionParts.Length)];
		
		for (int i = 0; i < runningVersionParts.Length; i++) 
		{
			runningVersionInt[i] = int.Parse(runningVersionParts[i]);
		}
		for (int i = 0; i < newVersionParts.Length; i++) 
		{
			newVersionInt[i] = int.Parse(newVersionParts[i]);
		}
		
		//Compare version parts from the left
		for (int i = 0; i < runningVersionInt.Length; i++) 
		{
			if (newVersionInt[i] != runningVersionInt[i])
			{
				return newVersionInt[i] > runningVersionInt[i];
			}
		}
		
		return false;
	}
	#endregion

	#region public fields
	
	public static CoreVersionEntry newVersion;
	
	#endregion
	#region private fields

	private static bool versionsLoaded;
	private static CoreUpdateManager instance;

	#endregion
}

#region data classes
[XmlRoot("VersionEntries")]
public class CoreVersionEntryContainer
{
	[XmlElement("entries")]
	public CoreVersionEntryArray entriesArray;
}

public class CoreVersionEntryArray
{
	[XmlElement("VersionEntry")]
	public CoreVersionEntry[] entries;
}

public class CoreVersionEntry
{
	[XmlAttribute("id")]
	public string id;
	
	[XmlAttribute("version")]
	public string version;
	
	[XmlAttribute("download")]
	public string download;

	[XmlAttribute("whatsNew")]
	public string whatsNew;
}
#endregion
