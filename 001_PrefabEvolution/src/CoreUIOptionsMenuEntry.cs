/*
 * Defines one node of the options menu tree. The constructor registers the node in
 * CoreUIOptionsMenu.optionEntries and links it into its parent's child list, looked up by ID. A
 * parent must therefore be constructed before its children, and a null parentID makes a root
 * entry. The fields feed CoreUIOptionsButton: text or term IDs for the label, a fixed or computed
 * icon, and an optional callback that receives dataObject.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class CoreUIOptionsMenuEntry {

    public string uniqueID;
    public Sprite icon;
    public Func<Sprite> getIconFunction;
    public Action<object> callFunction;
    public string text;
    public string termID;
    public string paragraphID;
    public object dataObject;
    public string extraContentResourcePath;
    public bool deactivated;

    public CoreUIOptionsMenuEntry parent;

    private List<CoreUIOptionsMenuEntry> childs = new List<CoreUIOptionsMenuEntry>();

    public CoreUIOptionsMenuEntry(string uniqueID, string parentID, string insertAfterEntryID = null){
        this.uniqueID = uniqueID;

        // A duplicate ID logs an error and returns before linking or registering, leaving an
        // object that no lookup will find.
        if(CoreUIOptionsMenu.GetOptionsEntry(uniqueID)!=null){
            Debug.LogError("OptionsEntry with id = '" + uniqueID + "' already exists. adding prevented.");
            return;
        }

        if(parentID != null){
            parent = CoreUIOptionsMenu.GetOptionsEntry(parentID);

            // A missing parent is logged, but the entry is still registered. Its parent stays
            // null, so it is never listed as a child and shows no back button.
            if(parent == null){
                Debug.LogError("parent optionsEntry with id = '"+parentID+"' not found. entry will not be reachable.");
            }else{

                if(insertAfterEntryID == null){
                    parent.childs.Add(this);
                }else{
                    CoreUIOptionsMenuEntry insertAfterEntry = parent.GetChild(insertAfterEntryID);
                    if (insertAfterEntry == null)
                    {
                        Debug.LogError("cant add OptionsEntry after '" + insertAfterEntryID + "' because no such entry was found. adding at end.");
                        parent.childs.Add(this);
                    }
                    else
                    {
                        // Example: with children a, b, c and insertAfterEntryID a, the new entry
                        // goes to index 1, giving a, new, b, c.
                        parent.childs.Insert(parent.childs.IndexOf(insertAfterEntry) +1, this);
                    }
                }

            }

        }

        CoreUIOptionsMenu.optionEntries.Add(this);
    }

    public CoreUIOptionsMenuEntry[] GetChilds(){
        // Returns a new array, so callers cannot change the child list through it.
        return childs.ToArray();
    }

    public CoreUIOptionsMenuEntry GetChild(string uniqueID)
    {
        if (childs != null)
        {
            foreach (CoreUIOptionsMenuEntry e in childs)
            {
                // Linear search that returns the first child whose ID matches.
                if (StringSupplier.CheckStringsEqual(uniqueID,e.uniqueID)) return e;
            }
        }

        return null;
    }
}
