/*
 * Drives one button of the options menu. When optionsEntry is set before Start, the button takes
 * its label, icon and enabled state from that entry. A click then either runs the entry's callback
 * or makes the entry the current menu level in CoreUIOptionsMenu. Without an entry, a click only
 * runs callFunction.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class CoreUIOptionsButton : MonoBehaviour {

    public Button button;
    public Image image;
    public Text text;
    public CoreUITextSetter textSetter;

    public CoreUIOptionsMenuEntry optionsEntry;
    public Action callFunction;

    bool _interactable = true;
    public bool interactable
    {
        get { return _interactable; }
        set
        {
            _interactable = value;
            // Disabled buttons keep their white tint, but the icon and label drop to 15 percent
            // opacity.
            image.color = value ? Color.white : new Color(1, 1, 1, 0.15f);
            text.color = value ? Color.white : new Color(1, 1, 1, 0.15f);
            button.interactable = value;
        }
    }

    public void Start() {
        if(optionsEntry != null){
            // A term ID selects language-term text, together with a paragraph ID when one is
            // given. Otherwise the entry's plain text is shown.
            if(optionsEntry.termID != null) { 
                if(optionsEntry.paragraphID != null){
                    textSetter.SetTermText(optionsEntry.termID , optionsEntry.paragraphID);
                }else{
                    textSetter.SetTermText(optionsEntry.termID);
                }
            }else{
                textSetter.SetNormalText(optionsEntry.text);
            }

            // A getIconFunction takes priority over the fixed icon. The image is hidden when
            // neither yields a sprite.
            if(optionsEntry.getIconFunction != null){
                image.sprite = optionsEntry.getIconFunction();
            }else{
                image.sprite = optionsEntry.icon;
            }
            image.enabled = image.sprite != null;

            interactable = !optionsEntry.deactivated;
        }    
    }

    public void ButtonClick(){
        if(optionsEntry != null){
            if(optionsEntry.callFunction != null){
                optionsEntry.callFunction(optionsEntry.dataObject);
            }else{
                // Entries without a callback act as submenus. Setting the static current entry is
                // picked up by the options menu content, which then lists this entry's children.
                CoreUIOptionsMenu.currentOptionsEntry = optionsEntry;
            }

            // The icon is fetched again after the click so that an icon depending on the changed
            // setting is updated.
            if(optionsEntry.getIconFunction != null){
                image.sprite = optionsEntry.getIconFunction();
                image.enabled = image.sprite != null;
            }
        }else if(callFunction != null){
            callFunction();
                
        }
    }
}
