/*
 * Shows the current scene's title, or its language term, and the left and right switch buttons. It
 * refreshes on Start and on every "CoreSceneEvent_sceneStateChange" event. The buttons clear the
 * navigation selection and load the neighbouring scene. Clicking the text pushes the scene's term
 * into the main infobox. The static instance is set in Awake and cleared in OnDestroy, together
 * with the event listener.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoreUINavigator : CoreUIObject
{
	
	
	//-------------------------------------

	public RectTransform sceneName;
	
	public CoreUITextSetter textSetter;
	public LayoutElement textLayoutElement;
	
	

	
	public Button switchLeftButton;
	public Button switchRightButton;
	
	

	public static CoreUINavigator instance;

	public void Awake ()
	{
		CoreEventSystem.AddEventListener("CoreSceneEvent_sceneStateChange",SceneStateChange);
		instance = this;
	}

	protected override void  OnDestroy ()
	{
		CoreEventSystem.RemoveEventListener("CoreSceneEvent_sceneStateChange",SceneStateChange,true);
		instance = null;
		base.OnDestroy();
	}



	protected override void Start ()
	{
		base.Start();
		
		UpdateContent();
	}
	
	
	
	private void SceneStateChange ()
	{
		UpdateContent();
		// A scene change also pushes the new scene's term into the main infobox.
		NavigatorTextClick();
	}
	
	//-------------------------------------
	
	

	//-------------------------------------
	
	
	
	 
	public void UpdateContent ()
	{
		// The text is set only when a current scene exists; the neighbour checks below treat a
		// missing current scene as having no neighbours.
		if(CoreSceneManager.currentScene != null)
		{
			if(CoreSceneManager.currentScene is CoreSceneTermLink)
			{
				textSetter.SetTermText((CoreSceneManager.currentScene as CoreSceneTermLink).termID);
			}
			else
			{
				textSetter.SetNormalText(CoreSceneManager.currentScene.title);
			}
		}
		
		bool leftActive = CoreSceneManager.currentScene != null && CoreSceneManager.currentScene.leftNeighbour != null;
		bool rightActive = CoreSceneManager.currentScene != null && CoreSceneManager.currentScene.rightNeighbour != null;
		
		// Each button is interactable only for its own side, but both are shown when either
		// neighbour exists, and both are hidden when neither does.
		switchLeftButton.interactable = leftActive;
		switchRightButton.interactable = rightActive;
		
		switchLeftButton.gameObject.SetActive(leftActive || rightActive);
		switchRightButton.gameObject.SetActive(leftActive || rightActive);
			
		
	}
	
	
	


	//-------------------------
	
	protected override void Update ()
	{ 	
		base.Update();
		
		// The text's preferred height tracks the font size every frame.
		textLayoutElement.preferredHeight = textSetter.textField.fontSize;
	}
	
	//-------------------------
	
	public void NavigatorTextClick ()
	{
		// The type check is false for a null scene, so nothing happens then.
		if(CoreSceneManager.currentScene is CoreSceneTermLink)
		{
			CoreUIMainInfoboxContent.languageTerm = CoreLanguage.GetLanguageTerm((CoreSceneManager.currentScene as CoreSceneTermLink).termID);
		}
	}
	
	public void SwitchLeft ()
	{
		// The selection is cleared even when there is no left neighbour; currentScene must not be
		// null here, unlike in UpdateContent.
		CoreUISupplier.RemoveNavigationSelection();
		if(CoreSceneManager.currentScene.leftNeighbour != null)
		{
			CoreSceneManager.LoadScene(CoreSceneManager.currentScene.leftNeighbour);
		}
	}
	
	public void SwitchRight ()
	{
		CoreUISupplier.RemoveNavigationSelection();
		if(CoreSceneManager.currentScene.rightNeighbour != null)
		{
			CoreSceneManager.LoadScene(CoreSceneManager.currentScene.rightNeighbour);
		}
	}

	public void SwitchUp ()
	{
		
	}
	
	
	public void SwitchDown ()
	{
	
	
	}
	
	//-------------------------------------
	
	//-------------------------------------
}
