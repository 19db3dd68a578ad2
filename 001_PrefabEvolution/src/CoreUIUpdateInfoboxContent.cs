/*
 * Tells the user whether CoreUpdateManager has found a newer version. Start reads
 * CoreUpdateManager.newVersion once. With no newer version, it shows a no-update text and offers
 * reload and ok. Otherwise it fills in the current version, the new version and the changes, and
 * offers ignore and download. Reload only sets a flag and closes; the new check starts in
 * OnDestroy, after the infobox is gone.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoreUIUpdateInfoboxContent : CoreUIInfoboxContent{

    public static CoreUIUpdateInfoboxContent instance;

    public CoreUITextSetter description;
    public CoreUITextSetter currentVersion;
    public CoreUITextSetter newVersion;
    public CoreUITextSetter whatsNew;
    public RectTransform content;

	CoreVersionEntry entry;
	bool recheck;

    public CoreUIUpdateInfoboxContent (){}

    public void Start(){

        Init ();

		instance = this;

		// Captured once, so later changes to the manager's value do not affect this box.
		entry = CoreUpdateManager.newVersion;

        infobox.gameObject.name = "UpdateInfobox";

		//den titel setzen
		infobox.titleTextSetter.SetTermText("core_update_notification");

		//infobox optionen setzen, um den titel, den close button und den semi transparenten hintergrund zu aktivieren
		infobox.SetOptions(true,false,true,true,true,true,true,true);

		//position und größe der infobox einstellen
		infobox.SetRelativePosition(0.2f, 0.2f, 0.8f, 0.8f);





        if (entry == null){
			description.SetTermText("core_update_notification", "no_update");
			content.gameObject.SetActive (false);

			infobox.AddTermTextButton("core_system", "reload", ReloadButtonClick);
			infobox.AddTermTextButton("core_system", "ok", infobox.Close, true);
        }else{
			currentVersion.SetNormalText(CoreBase.applicationVersion);
			newVersion.SetNormalText(entry.version);
			whatsNew.SetNormalText(entry.whatsNew);

			infobox.AddTermTextButton("core_update_notification", "ignore", infobox.Close);
			infobox.AddTermTextButton("core_update_notification", "download", DownloadButtonClick, true, (entry != null));
		}
    }

	public void OnDestroy(){
		instance = null;

		if(recheck){
			CoreUpdateManager.CheckForUpdates(true);
		}
	}

	void DownloadButtonClick(){
		// Closes the box right after handing the download address to the platform.
		Application.OpenURL (entry.download);
		infobox.Close ();
	}

	void ReloadButtonClick(){
		recheck = true;
		infobox.Close ();
	}
}
