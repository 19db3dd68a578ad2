/*
 * Fills a list with the application's name and version, followed by the version of each module in
 * CoreModuleManager.moduleVersions, one row per cloned moduleInfo template.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoreUIVersionsInfoboxContent : MonoBehaviour {

	public GameObject moduleInfo;

    public CoreUIVersionsInfoboxContent(){}

    void AddEntry(string name,string version){
        GameObject g = CoreUISupplier.InstantiateObject(moduleInfo, transform, false);
        // The template must hold at least two text setters: the first gets the name and the second
        // the version.
        CoreUITextSetter[] t = g.GetComponentsInChildren<CoreUITextSetter>();
        t[0].SetNormalText(name);
        t[1].SetNormalText(version);
    }

    public void Start(){

        AddEntry("Application:",string.Empty);
        AddEntry("\t"+CoreBase.applicationName,CoreBase.applicationVersion);
        AddEntry(string.Empty, string.Empty);
        AddEntry("System:", string.Empty);
        foreach(CoreVersionEntry entry in CoreModuleManager.moduleVersions)
        {
            AddEntry("\t"+entry.id,entry.version);
        }

		// The template is destroyed after cloning so it does not show as an extra row.
		Destroy (moduleInfo);
    }
}
