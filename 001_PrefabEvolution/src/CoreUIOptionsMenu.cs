/*
 * Builds the static options menu tree in Init. Each entry gets a unique id and the id of its
 * parent, with "root" at the top, "settings" and "version_info" under "system", and "reset" under
 * "settings". Entries carry a term and paragraph for their label, an icon or icon function, and
 * optionally a callback that receives dataObject. The sound, language and update entries depend on
 * app and platform flags. The callbacks toggle sound, open infoboxes, switch the language or wipe
 * the saved settings, and GetOptionsEntry and RemoveOptionsEntry work on optionEntries by
 * uniqueID.
 */
using UnityEngine;

using System.Collections.Generic;



public class CoreUIOptionsMenu
{

	//-------------------------
	
	
	
	//-------------
	
	public static CoreUIOptionsMenuEntry root;
	
	
	public static List<CoreUIOptionsMenuEntry> optionEntries = new List<CoreUIOptionsMenuEntry>();


	private static CoreUIOptionsMenuEntry _currentOptionsEntry = null;
	public static CoreUIOptionsMenuEntry currentOptionsEntry
	{
		get
		{
			return _currentOptionsEntry;
		}
		set
		{
			_currentOptionsEntry = value;
		}
	}

	public static void Init ()
	{

		// Cleared first so a repeated Init rebuilds the list without leftovers, and the current
		// entry goes back to root.
		optionEntries.Clear();
	
		root = new CoreUIOptionsMenuEntry("root",null);
		currentOptionsEntry = root;
		
		CoreUIOptionsMenuEntry entry;
		
		if(CoreBase.appHasSound)
		{
			entry = new CoreUIOptionsMenuEntry("sound","root");
			entry.termID = "core_options";
			entry.paragraphID = "sound";
			entry.callFunction = SoundCallFunction;
			entry.getIconFunction = GetSoundIcon;
		}
		
		
		entry = new CoreUIOptionsMenuEntry("layout","root");
		entry.termID = "core_options";
		entry.paragraphID = "layout";
		entry.callFunction = LayoutCallFunction;
		entry.icon = CoreUIDesign.GetSprite(CoreUISpriteType.ICON_LAYOUT);
		
		
		// The language submenu appears only with more than one language; a null array skips it.
		if(CoreLanguage.languages != null && CoreLanguage.languages.Length > 1)
		{
			entry = new CoreUIOptionsMenuEntry("language","root");
			entry.termID = "core_options";
			entry.paragraphID = "language";
			entry.getIconFunction = GetLanguageIcon;
			foreach(CoreLanguage language in CoreLanguage.languages)
			{
				// One child per language under "language"; dataObject holds the language name that
				// LanguageCallFunction receives as o.
				entry = new CoreUIOptionsMenuEntry("language_" +language.name,"language");
				entry.text = language.nativeName;
				entry.icon = CoreLanguage.GetFlag(language.name);
				entry.dataObject = language.name;
				entry.callFunction = LanguageCallFunction;
			}
		}
		
		entry = new CoreUIOptionsMenuEntry("news","root");
		entry.termID = "core_options";
		entry.paragraphID = "news";
		entry.callFunction = NewsCallFunction;
		entry.icon = CoreUIDesign.GetSprite(CoreUISpriteType.ICON_NEWS);
		
		
		// standalone
		if(CoreBase.isStandalone)
		{
			entry = new CoreUIOptionsMenuEntry("update","root");
			entry.termID = "core_system";
			entry.paragraphID = "update";
			entry.callFunction = UpdateCallFunction;
			entry.icon = CoreUIDesign.GetSprite(CoreUISpriteType.ICON_INFO);
		}
		
		
		entry = new CoreUIOptionsMenuEntry("system","root");
		entry.termID = "core_options";
		entry.paragraphID = "system";
		entry.icon = CoreUIDesign.GetSprite(CoreUISpriteType.ICON_SETTINGS);
		
		entry = new CoreUIOptionsMenuEntry("about","root");
		entry.termID = "core_options";
		// This entry has no callback and supplies extra infobox content from a resource path
		// instead.
		entry.extraContentResourcePath = "CoreUIAboutInfoboxContent";
		
		entry.paragraphID = "about";
		entry.icon = CoreUIDesign.GetSprite(CoreUISpriteType.ICON_INFO);
		
		
		entry = new CoreUIOptionsMenuEntry("settings","system");
		entry.termID = "core_options";
		entry.paragraphID = "settings";
		entry.icon = CoreUIDesign.GetSprite(CoreUISpriteType.ICON_SETTINGS);
		
		entry = new CoreUIOptionsMenuEntry("version_info","system");
		entry.termID = "core_options";
		entry.paragraphID = "version_info";
		entry.extraContentResourcePath = "CoreUIVersionsInfoboxContent";
		entry.icon = CoreUIDesign.GetSprite(CoreUISpriteType.ICON_INFO);
		
		entry = new CoreUIOptionsMenuEntry("reset","settings");
		entry.termID = "core_options";
		entry.paragraphID = "reset_settings";
		entry.callFunction = ResetSettingsCallFunction;
		entry.icon = CoreUIDesign.GetSprite(CoreUISpriteType.ICON_RESET);
	}
	
	
	//-------------------------
	
	public static CoreUIOptionsMenuEntry GetOptionsEntry (string uniqueID)
	{
		// Returns the first entry whose uniqueID matches, or null.
		if(optionEntries != null)
		foreach(CoreUIOptionsMenuEntry entry in optionEntries)
		{
			if(StringSupplier.CheckStringsEqual(uniqueID, entry.uniqueID))
			{
				return entry;
			}
		}
		return null;
	}
	
	public static void RemoveOptionsEntry (string uniqueID)
	{
		foreach(CoreUIOptionsMenuEntry entry in optionEntries)
		{
			if(StringSupplier.CheckStringsEqual(uniqueID, entry.uniqueID))
			{
				// The loop stops right after removing because continuing a foreach over a modified
				// List throws; only the first match is removed.
				optionEntries.Remove(entry);
				break;
			}
		}
	}
	
	
	//-------------------------
	
	private static Sprite GetSoundIcon ()
	{
		// The icon is chosen on each call, so it follows the current mute state.
		return CoreBasePrefs.soundMuted ? CoreUIDesign.GetSprite(CoreUISpriteType.ICON_SOUND_OFF) : CoreUIDesign.GetSprite(CoreUISpriteType.ICON_SOUND_ON);
	}


	private static Sprite GetLanguageIcon ()
	{
		return CoreLanguage.GetFlag(CoreLanguage.actualLanguage.name);
	}
	
		

	//-------------------------
	
	private static void SoundCallFunction (object o)
	{
		CoreBasePrefs.soundMuted = !CoreBasePrefs.soundMuted;
	}
	
	private static void LayoutCallFunction (object o)
	{
		// The infobox returns to its term content, when one exists, before the new infobox is
		// created.
		if(CoreUIMainInfoboxContent.instance != null)
		{
			CoreUIMainInfoboxContent.instance.ShowLanguageTermContent();
		}
		CoreUIInfoboxManager.CreateLayoutInfobox();
	}
	
	private static void TutorialCallFunction (object o)
	{
		
	}
	
	private static void NewsCallFunction (object o)
	{
		if(CoreUIMainInfoboxContent.instance != null)
		{
			CoreUIMainInfoboxContent.instance.ShowLanguageTermContent();
		}
		CoreUIInfoboxManager.CreateNewsInfobox();
	}
	
	private static void UpdateCallFunction (object o)
	{
		if(CoreUIMainInfoboxContent.instance != null)
		{
			CoreUIMainInfoboxContent.instance.ShowLanguageTermContent();
		}
		CoreUpdateManager.CheckForUpdates(true);
	}
	
	
	
	private static void MailCallFunction (object o)
	{
		if(CoreUIMainInfoboxContent.instance != null)
		{
			CoreUIMainInfoboxContent.instance.ShowLanguageTermContent();
		}
		CoreUIInfoboxManager.CreateMailInfobox();
	}
	
	private static void ResetSettingsCallFunction (object o)
	{
		// Deletes every PlayerPrefs key of the app, then resets the layout and moves
		// currentOptionsEntry one level up, which must therefore not be null.
		PlayerPrefs.DeleteAll();
		CoreUILayout.Reset();
		
		currentOptionsEntry = currentOptionsEntry.parent;
	}
	
	
	private static void LanguageCallFunction (object o)
	{
		// o must be the language name passed via dataObject. Terms are reloaded before
		// "language_changed" is dispatched, so listeners see the new language.
		CoreLanguage.SetActualLanguage(o.ToString());
		if(CoreUIMainInfoboxContent.instance != null)
		{
			CoreUIMainInfoboxContent.instance.ShowLanguageTermContent();
		}
		CoreUITextSetter.ReloadAllTerms();
		CoreLanguageTermUser.ReloadAllTerms();
		CoreEventSystem.DispatchEvent("language_changed");
	}
	

	//-------------------------
}
