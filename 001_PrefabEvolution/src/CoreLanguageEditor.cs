/*
 * Keeps a single scene instance and two shared static lists, one of editor panels and one of links
 * between panels, and creates panels and links from prefabs. Awake runs the language system's
 * init, stores the instance and opens a packages-info panel, and every static helper after that
 * reads prefabs and containers through that instance. A panel created from another panel sits
 * directly after it and is registered as that panel's follow-up.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class CoreLanguageEditor : MonoBehaviour
{
    public static CoreLanguageEditor instance;
    public RectTransform panelContent;
    public RectTransform linkContainer;
    public GameObject panelPrefab;
    public GameObject linkPrefab;
    public static List<CoreLanguageEditorPanel> allPanels = new List<CoreLanguageEditorPanel>();
    public static List<CoreLanguageEditorPanelLink> allLinks = new List<CoreLanguageEditorPanelLink>();

    /// <summary>
    /// Loops over an array copy of allPanels, so Close may change the list without disturbing the
    /// loop.
    /// </summary>
    public static void CloseAllPanels()
    {
        CoreLanguageEditorPanel[] array = CoreLanguageEditor.allPanels.ToArray();
        for (int i = 0; i < array.Length; i++)
        {
            CoreLanguageEditorPanel coreLanguageEditorPanel = array[i];
            coreLanguageEditorPanel.Close();
        }
    }

    /// <summary>
    /// Needs instance to be set by Awake first. It adds the new panel to allPanels only after
    /// SetContent and SetLink have run.
    /// </summary>
    public static CoreLanguageEditorPanel CreatePanel(CoreLanguageEditorPanel.ContentType contentType, string data = null, RectTransform linkTransform = null, CoreLanguageEditorPanel linkPanel = null, string linkData = null)
    {
        CoreLanguageEditorPanel component = UnityEngine.Object.Instantiate<GameObject>(CoreLanguageEditor.instance.panelPrefab).GetComponent<CoreLanguageEditorPanel>();
        TransformSupplier.SetParentAndReset(component.transform, CoreLanguageEditor.instance.panelContent, true, true, true);
        // Placing the new panel at the index just after linkPanel keeps a follow-up next to its
        // source, e.g. a source at sibling index 2 puts the new panel at 3.
        if (linkPanel != null)
        {
            component.transform.SetSiblingIndex(linkPanel.transform.GetSiblingIndex() + 1);
            linkPanel.SetFollowUpPanel(component);
        }
        component.SetContent(contentType, data);
        component.SetLink(linkTransform, linkPanel, linkData);
        CoreLanguageEditor.allPanels.Add(component);
        // Moves the link container to the end of its parent's children, where Unity UI draws it
        // after its earlier siblings.
        CoreLanguageEditor.instance.linkContainer.SetAsLastSibling();
        return component;
    }

    public static CoreLanguageEditorPanelLink CreateLink(CoreLanguageEditorPanel linkedPanel)
    {
        CoreLanguageEditorPanelLink component = UnityEngine.Object.Instantiate<GameObject>(CoreLanguageEditor.instance.linkPrefab).GetComponent<CoreLanguageEditorPanelLink>();
        TransformSupplier.SetParentAndReset(component.transform, CoreLanguageEditor.instance.linkContainer, true, true, true);
        component.linkedPanel = linkedPanel;
        CoreLanguageEditor.allLinks.Add(component);
        return component;
    }

    /// <summary>
    /// Destroy only takes effect at the end of the frame, but the link leaves allLinks at once.
    /// </summary>
    public static void RemoveLink(CoreLanguageEditorPanelLink link)
    {
        UnityEngine.Object.Destroy(link.gameObject);
        CoreLanguageEditor.allLinks.Remove(link);
    }

    public static void UpdateAllPanels()
    {
        foreach (CoreLanguageEditorPanel coreLanguageEditorPanel in CoreLanguageEditor.allPanels)
        {
            coreLanguageEditorPanel.UpdateContent();
        }
    }

    private void Awake()
    {
        CoreLanguageSystem.StaticInit();
        // The instance must be assigned before CreatePanel, which reads its prefab and container.
        CoreLanguageEditor.instance = this;
        CoreLanguageEditorPanel coreLanguageEditorPanel = CoreLanguageEditor.CreatePanel(CoreLanguageEditorPanel.ContentType.PackagesInfo, null, null, null, null);
    }
}
