/*
 * Acts as a singleton that sequences five sub-controllers through CS_IStateControl. Awake resets
 * them all, and Start enters the Start state when no state is set. UI events step to the previous
 * or next state in enum order, skip the current intro, or switch the view. SetState first finishes
 * any running intro. It resets the old controller unless that controller is the new one's
 * predecessor, then initialises the new one. The intro runs only when the state is reached forward
 * from that predecessor without setImmediate.
 */
using UnityEngine;

public class CS_GlobalControl : CoreSceneController {

	public static CS_GlobalControl instance;
	public static string termIDOHBridge = "hydrogen_bond";
	public static string termIDVitC = "vitamin_c";
	public CS_StartControl startControl;
	public CS_ChromosomeControl chromosomeControl;
	public CS_DNAControl dNAControl;
	public CS_ERControl eRControl;
	public CS_CollagenCombineControl combineControl;
	private CS_IStateControl currentControl;

	public CoreUIObject skipIntroButton;

	public CoreUIEventButton previousStateButton;
	public CoreUIEventButton nextStateButton;
	public CoreUIEventButton switchViewButton;
	
	public enum States{
		None,
		Start,
		Chromosome,
		DNA,
		ER,
		Combine
	}

	public States state;

	protected override void Awake ()
	{
		// Assigned before base.Awake, so instance is already set while the base Awake runs.
		instance = this;
		base.Awake();
		startControl.Reset();
		chromosomeControl.Reset();
		dNAControl.Reset();
		eRControl.Reset();
		combineControl.Reset();
		skipIntroButton.hidden = true;
	}

	protected override void OnDestroy() {
		CS_GlobalControl.instance = null;
		base.OnDestroy();
	}

	/// <summary>
	/// A static no-op when no instance exists; sub-controllers such as the ER and start controllers
	/// call it when their intro ends.
	/// </summary>
	public static void HideSkipButton() {
		if(CS_GlobalControl.instance != null){
			CS_GlobalControl.instance.skipIntroButton.hidden = true;
			CS_GlobalControl.instance.UpdateSwitchViewButton();
		}
	}

	private void UpdateSwitchViewButton() {
		// Switch view can be used only while the skip button is hidden, that is, when no intro is
		// running, and the button is hidden in the Start state.
		this.switchViewButton.interactable = this.skipIntroButton.hidden;
		this.switchViewButton.hidden = this.state == CS_GlobalControl.States.Start;
	}

	protected override void Start ()
	{
		base.Start();
		if(this.state == States.None){
			this.SetState("Start", true);
		}
	}

	public override void TriggerEvent (string eventName)
	{
		switch(eventName) {
		case "CS_skipIntro":
			if(this.currentControl != null){
				this.currentControl.FinishIntro();
			}
			CS_GlobalControl.HideSkipButton();
			break;
		case "CS_switchView":
			this.currentControl.SwitchView();
			break;
		case "CS_previousState":
			// Each step goes to the neighbouring state; Start has no previous state and Combine
			// has no next state, so those events do nothing.
			switch(this.state){
			case CS_GlobalControl.States.Chromosome:
				this.SetState("Start", false);
				break;
			case CS_GlobalControl.States.DNA:
				this.SetState("Chromosome", false);
				break;
			case CS_GlobalControl.States.ER:
				this.SetState("DNA", false);
				break;
			case CS_GlobalControl.States.Combine:
				this.SetState("ER", false);
				break;
			}
			break;
		case "CS_nextState":
			switch(this.state){
			case CS_GlobalControl.States.Start:
				this.SetState("Chromosome", false);
				break;
			case CS_GlobalControl.States.Chromosome:
				this.SetState("DNA", false);
				break;
			case CS_GlobalControl.States.DNA:
				this.SetState("ER", false);
				break;
			case CS_GlobalControl.States.ER:
				this.SetState("Combine", false);
				break;
			}
			break;
		}
	}

	public override void SetState (string stateName, bool setImmediate)
	{
		// Finishing first makes an intro in progress build its full scene before it is reset or
		// left as the predecessor.
		if(this.currentControl != null){
			this.currentControl.FinishIntro();
		}

		this.previousStateButton.interactable = true;
		this.nextStateButton.interactable = true;

		switch(stateName){
		case "Start":
			if(currentControl != null){
				currentControl.Reset();
			}
			state = CS_GlobalControl.States.Start;
			CS_CollagenCombineControl.isMainControl = false;
			this.combineControl.Init(false);
			this.startControl.Init(false);
			this.currentControl = this.startControl;
			this.previousStateButton.interactable = false;
			break;
		case "Chromosome":
			// The predecessor is not reset because the new controller's intro starts from its
			// scene; for example, the ER intro plays the DNA overlook camera and resets the DNA
			// controller itself.
			if(currentControl != null && currentControl != startControl) {
				currentControl.Reset();
			}
			state = CS_GlobalControl.States.Chromosome;
			// Going next from Start gives true; SetState("Chromosome", true) from Start gives
			// false, and so does arriving from any other state.
			this.chromosomeControl.Init(this.currentControl == this.startControl && !setImmediate);
			this.skipIntroButton.hidden = !(this.currentControl == this.startControl && !setImmediate);
			this.currentControl = this.chromosomeControl;
			break;
		case "DNA":
			if(currentControl != null && currentControl != chromosomeControl) {
				currentControl.Reset();
			}
			state = CS_GlobalControl.States.DNA;
			this.dNAControl.Init(this.currentControl == this.chromosomeControl && !setImmediate);
			this.skipIntroButton.hidden = !(this.currentControl == this.chromosomeControl && !setImmediate);
			this.currentControl = this.dNAControl;
			// Combine is reset here, in the ER state, and before Start re-inits it with
			// isMainControl false.
			this.combineControl.Reset();
			break;
		case "ER":
			if(currentControl != null && currentControl != dNAControl) {
				currentControl.Reset();
			}
			state = CS_GlobalControl.States.ER;
			this.eRControl.Init(this.currentControl == this.dNAControl && !setImmediate);
			this.skipIntroButton.hidden = !(this.currentControl == this.dNAControl && !setImmediate);
			this.currentControl = this.eRControl;
			this.combineControl.Reset();
			break;
		case "Combine":
			if(currentControl != null && currentControl != eRControl) {
				currentControl.Reset();
			}
			state = CS_GlobalControl.States.Combine;
			CS_CollagenCombineControl.isMainControl = true;
			this.combineControl.Init(this.currentControl == this.eRControl && !setImmediate);
			this.skipIntroButton.hidden = !(this.currentControl == this.eRControl && !setImmediate);
			this.currentControl = this.combineControl;
			this.nextStateButton.interactable = false;
			break;
		}

		this.UpdateSwitchViewButton();
	}
}
