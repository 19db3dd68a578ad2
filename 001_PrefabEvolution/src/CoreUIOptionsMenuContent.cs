/*
 * Shows the level of the options menu named by the static CoreUIOptionsMenu.currentOptionsEntry.
 * LateUpdate compares it with the level last shown and calls UpdateContent when they differ.
 * UpdateContent destroys the old buttons and extra content, adds or removes a back button
 * depending on whether the level has a parent, loads optional extra content, and creates one
 * CoreUIOptionsButton per child entry. Navigation happens only by changing the static entry, as
 * BackClick does.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoreUIOptionsMenuContent : CoreUIInfoboxContent {

    CoreUIOptionsButton backButton;
    GameObject extraContent;

    public GameObject contentContainer;

    CoreUIOptionsMenuEntry currentOptionsEntry;

    /// <summary>
    /// Starts empty so the first UpdateContent has nothing to destroy.
    /// </summary>
    CoreUIOptionsButton[] activeButtons = new CoreUIOptionsButton[0];

    public CoreUIOptionsMenuContent() { }

    public void LateUpdate()
    {
        // This is a reference comparison, so a rebuild happens only when a different entry object
        // becomes current.
        if(currentOptionsEntry != CoreUIOptionsMenu.currentOptionsEntry){
            UpdateContent();
        }
    }

    public void UpdateContent(){

        foreach(CoreUIOptionsButton g in activeButtons) Destroy(g.gameObject);

        // The static entry must be non-null here, since its parent is read below without a check.
        currentOptionsEntry = CoreUIOptionsMenu.currentOptionsEntry;

        if(extraContent!=null){
            Destroy(extraContent);
        }

        // The back button is created once and kept across all levels below the root; reaching a
        // root level removes it.
        if(backButton != null){
            if(currentOptionsEntry.parent == null){
                Destroy(backButton.gameObject);
                backButton = null;
            }
        }else{
            if(currentOptionsEntry.parent != null){
                var g = GameObject.Instantiate(CoreUILayout.coreUIOptionsMenuButton);
                g.transform.SetParent(transform);
                backButton = g.GetComponent<CoreUIOptionsButton>();
                backButton.image.sprite = CoreUIDesign.GetSprite(CoreUISpriteType.ICON_BACK);
                backButton.textSetter.SetTermText("core_options", "back");
                backButton.callFunction = BackClick;
            }
        }

        if(!string.IsNullOrEmpty(currentOptionsEntry.extraContentResourcePath)){
            var extraResource = ResourceSupplier.LoadGameObject(currentOptionsEntry.extraContentResourcePath);
			if (extraResource != null) {
				extraContent = CoreUISupplier.InstantiateObject (extraResource, contentContainer.transform, false);
			}
        }



        var buttons = currentOptionsEntry.GetChilds();
        activeButtons = new CoreUIOptionsButton[buttons.Length];

        for (int i = 0; i < buttons.Length; i++){
            CoreUIOptionsButton g = CoreUISupplier.InstantiateObject<CoreUIOptionsButton>(CoreUILayout.coreUIOptionsMenuButton, contentContainer.transform, false);
            // The entry is assigned before the button's Start runs, because Start reads it to set
            // text, icon and state.
            g.optionsEntry = buttons[i];

            activeButtons[i] = g;
        }
    }

    public void BackClick()
    {
        CoreUIOptionsMenu.currentOptionsEntry = currentOptionsEntry.parent;
    }
}
