/*
 * Builds the main panel's row of control buttons from a list of ButtonType values and ties each
 * click to shared static state or a global event. SetButtons hides every button, then shows and
 * orders the chosen ones, and stores the list. UpdateButtons then uses that list to decide which
 * half of each paired toggle (play/pause, show/hide marker) is visible. The click handlers change
 * the shared values and call UpdateButtons again, so SetButtons must run first; Start does this
 * after Init.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class CoreUIMainInfoboxPanelContent : CoreUIInfoboxContent{
	
    public enum ButtonType{RESET, PLAY_PAUSE, FAST_FORWARD, SHOW_HIDE_MARKER, SCENE_SELECTION, SETTINGS}
    /// <summary>
    /// Selection read by UpdateButtons. It is null until SetButtons runs, and never null
    /// afterwards, because a null argument is replaced by an empty array, which leaves every button
    /// hidden.
    /// </summary>
    private ButtonType[] buttonTypes;

    public Button resetButton;
    public Button playButton;
    public Button pauseButton;
    public Button settingsButton;
    public Button showMarkerButton;
    public Button hideMarkerButton;
    public Button fastForwardButton;
    public Button sceneSelectionButton;

    public CoreUIMainInfoboxPanelContent (){ }

    public void SetButtons(ButtonType[] buttonTypes){

        if (buttonTypes == null) buttonTypes = new ButtonType[0];

        this.buttonTypes = buttonTypes;

        //deaktiviere alle buttons
		resetButton.gameObject.SetActive (false);
		playButton.gameObject.SetActive (false);
		pauseButton.gameObject.SetActive (false);
		settingsButton.gameObject.SetActive (false);
		showMarkerButton.gameObject.SetActive (false);
		hideMarkerButton.gameObject.SetActive (false);
		fastForwardButton.gameObject.SetActive (false);
        sceneSelectionButton.gameObject.SetActive(false);

        //aktiviere die ausgewählten buttons
        foreach (ButtonType t in buttonTypes)
        {
            //setze buttons in gewünschter anordnung
            switch (t){
                // Each chosen button is moved to the end of its siblings in list order, so the
                // final order follows the array. For {SETTINGS, RESET}, settings is moved last
                // first and reset then goes after it. A type listed twice ends up at its last
                // position.
                case ButtonType.RESET:
				    resetButton.gameObject.SetActive (true);
				    resetButton.transform.SetAsLastSibling ();
				    break;
			    // Paired toggles are only reordered here, with pause placed after play. Which one
			    // of the pair is active is left to UpdateButtons.
			    case ButtonType.PLAY_PAUSE:
				    playButton.transform.SetAsLastSibling ();
				    pauseButton.transform.SetAsLastSibling ();
				    break;
			    case ButtonType.FAST_FORWARD:
				    fastForwardButton.gameObject.SetActive (true);
				    fastForwardButton.transform.SetAsLastSibling ();
				    break;
			    case ButtonType.SHOW_HIDE_MARKER:
				    showMarkerButton.transform.SetAsLastSibling ();
				    hideMarkerButton.transform.SetAsLastSibling ();
				    break;
                case ButtonType.SCENE_SELECTION:
                    sceneSelectionButton.gameObject.SetActive(true);
                    sceneSelectionButton.transform.SetAsLastSibling();
                    break;
			    case ButtonType.SETTINGS:
				    settingsButton.gameObject.SetActive (true);
				    settingsButton.transform.SetAsLastSibling ();
				    break;
            }
        }
        UpdateButtons();
    }

    //Button clicks
	public void ResetButtonClick(){
		CoreEventSystem.DispatchEvent (new CoreSceneEvent("CoreSceneEvent_restartScene"));
	}

	public void PlayPauseButtonClick(){
		// The shared pause flag is flipped before the visible play/pause button is swapped and
		// before the playPause event is dispatched.
		CoreBasePrefs.applicationPaused = !CoreBasePrefs.applicationPaused;
		UpdateButtons ();
		CoreEventSystem.DispatchEvent ("playPause");
	}

	public void SettingsButtonClick(){
		// Toggles the main infobox between its options view and its language term view. Nothing
		// happens when no main infobox instance exists.
		if(CoreUIMainInfoboxContent.instance != null){
            if(CoreUIMainInfoboxContent.instance.showingOptions){
                CoreUIMainInfoboxContent.instance.ShowLanguageTermContent();
            }else{
                CoreUIMainInfoboxContent.instance.ShowOptionsContent();
            }
		}
	}

	/// <summary>
	/// Fast forward stays on only while the caller keeps passing true; passing false on release
	/// turns it off.
	/// </summary>
	public void FastForwardButtonPointer(bool pointerDown){
		CoreBasePrefs.fastForward = pointerDown;
	}

	public void ShowHideMarkerButtonClick(){
		// Switches only between NONE and ALL. Any other display type is left as it is, but
		// UpdateButtons still runs.
		switch (CoreMarker.displayType) {
			case CoreMarkerDisplayType.NONE:
				CoreMarker.displayType = CoreMarkerDisplayType.ALL;
				break;
			case CoreMarkerDisplayType.ALL:
				CoreMarker.displayType = CoreMarkerDisplayType.NONE;
				break;
		}

		UpdateButtons ();
	}
    
    public void SceneSelectionButtonClick()
    {
        CoreUIInfoboxManager.CreateSceneSelectionInfobox();
    }

    //checks the current status and updates the buttons
    void UpdateButtons(){
		// Array.IndexOf throws on a null array, so this relies on SetButtons having stored a list.
		// Play is visible while paused and pause while running.
		if(Array.IndexOf(buttonTypes,ButtonType.PLAY_PAUSE)!=-1){
            playButton.gameObject.SetActive(CoreBasePrefs.applicationPaused);
            pauseButton.gameObject.SetActive(!CoreBasePrefs.applicationPaused);
        }

		// ALL shows showMarkerButton and NONE shows hideMarkerButton; any other display type hides
		// both.
		if(Array.IndexOf (buttonTypes, ButtonType.SHOW_HIDE_MARKER) != -1) {
			showMarkerButton.gameObject.SetActive (CoreMarker.displayType == CoreMarkerDisplayType.ALL);
			hideMarkerButton.gameObject.SetActive (CoreMarker.displayType == CoreMarkerDisplayType.NONE);
		}
	}



    public void Start()
    {
        Init();
        SetButtons(CoreUI.mainInfoBoxPanelButtons);
    }
}
