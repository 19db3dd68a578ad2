/*
 * Full-screen infobox that lays out CoreSceneManager.sceneStructure as a grid of
 * CoreUISceneSelectionButton cells, with one header text per column, so the user can jump to
 * another scene. Start clones the text and button templates from the structure and records where
 * the current scene sits. Update keeps the header row aligned with the scrolled grid and draws a
 * highlight over the current cell. Clicking a cell loads it at once when the current scene is not
 * in the grid. Otherwise the highlight slides to the clicked cell, and the scene loads once the
 * movement finishes.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoreUISceneSelectionInfoboxContent : CoreUIInfoboxContent {

    public GridLayoutGroup buttonGridGroup;
    public GameObject textInstance;
    public GameObject buttonInstance;
    public GameObject activeButtonInstance;

    public RectTransform highLight;
    public HorizontalLayoutGroup textGridLayoutGroup;
    RectTransform buttonGridRectTransform;

    bool moveToGoal;
    int goalPositionX;
	int goalPositionY;
    CoreSceneLink goalSceneLink;

    /// <summary>
    /// Column and row of the current scene. Both stay -1 when it is not found, which hides the
    /// highlight and skips the slide on click.
    /// </summary>
    int actualPositionX = -1;
    int actualPositionY = -1;

    TimeSupplier highlightMovementTimer = new TimeSupplier(0.5f, false, 0f);

	public CoreUISceneSelectionInfoboxContent() { }
	
	public void Start () {
        Init();

        infobox.gameObject.name = "SceneSelectionInfobox";

		//infobox optionen setzen, um den titel, den close button und den semi transparenten hintergrund zu aktivieren
		infobox.SetOptions(false, false, false, true, false, false, true, false);

		//position und größe der infobox einstellen
		infobox.SetRelativePosition (0, 0, 1, 1);

		//den titel setzen
		infobox.titleTextSetter.SetTermText("core_scene_selection");



        CoreSceneLink[,] s = CoreSceneManager.sceneStructure;

        if (s != null)
        {
            // width holds the length of the first dimension, which the buttons and the highlight
            // treat as the vertical position. height holds the second, horizontal one.
            int width = s.GetLength(0);
            int height = s.GetLength(1);

            buttonGridGroup.constraintCount = height;


			// One pass per column. Its header text comes from the scene in the first row of that
			// column and is left blank when that cell is empty.
			for (int w = 0; w < height; w++) {

				CoreSceneLink sceneLink = s [0, w];

                GameObject textObj = GameObject.Instantiate(textInstance);
				textObj.transform.SetParent(textInstance.transform.parent, false);


                CoreUITextSetter textSetter = textObj.GetComponentInChildren<CoreUITextSetter>();
                if (sceneLink == null)
                {
                    textSetter.useLanguageTerm = false;
                    textSetter.text = string.Empty;
                }else if(sceneLink is CoreSceneTermLink) { 
                    textSetter.SetTermText((sceneLink as CoreSceneTermLink).termID);
                }
                else{
                    textSetter.SetNormalText(sceneLink.title);
                }
				

				// Example: a structure with 2 rows and 3 columns gives 3 header texts and 6
				// buttons, with cell [h, w] getting position (w, h).
				for (int h = 0; h < width; h++) {

					sceneLink = s [h, w];

					GameObject gridObjectInstance;

					// The current scene gets the active-button template, and its position is
					// stored for the highlight.
					if (sceneLink != null && sceneLink == CoreSceneManager.currentScene)
					{
						gridObjectInstance = GameObject.Instantiate(activeButtonInstance);
                        actualPositionX = w;
                        actualPositionY = h;
					}else{
						gridObjectInstance = GameObject.Instantiate(buttonInstance);
					}

					// Clones go under the template's parent with their local layout values kept.
					// The templates are deactivated after the loops so that only the clones show.
					gridObjectInstance.transform.SetParent(buttonInstance.transform.parent, false);

					CoreUISceneSelectionButton button = gridObjectInstance.GetComponentInChildren<CoreUISceneSelectionButton>();
					button.SetStructurePosition (w, h);
				}
			}
		}

		textInstance.SetActive(false);
		buttonInstance.SetActive(false);
        activeButtonInstance.SetActive(false);

        buttonGridRectTransform = buttonGridGroup.GetComponent<RectTransform>();
        // Placing the highlight last draws it on top of the grid cells.
        highLight.SetAsLastSibling();
        if (actualPositionX == -1 && actualPositionY == -1) highLight.gameObject.SetActive(false);
    }

    public void Update()
    {
        // When the grid scrolls horizontally, its x offset is copied into the header row's left
        // padding and the negated value into the right padding. The layout group is then disabled
        // and re-enabled so it lays out again with the new padding.
        if (textGridLayoutGroup.padding.left != (int)buttonGridRectTransform.anchoredPosition.x)
        {
            textGridLayoutGroup.padding.left = (int)buttonGridRectTransform.anchoredPosition.x;
            textGridLayoutGroup.padding.right = -(int)buttonGridRectTransform.anchoredPosition.x;
            textGridLayoutGroup.enabled = false;
            textGridLayoutGroup.enabled = true;
        }


        // Each cell spans 8 layout units, and the highlight sits half a unit in; downward
        // positions are negative y. Example: with layoutSize 10 and the current scene at column 2,
        // row 1, the position is (165, -85).
        Vector2 startPosition = new Vector2(actualPositionX * CoreUILayout.layoutSize * 8 + CoreUILayout.layoutSize * 0.5f, actualPositionY * CoreUILayout.layoutSize * -8 + CoreUILayout.layoutSize * -0.5f);

        if (moveToGoal)
        {
            float percent = Transition.Calc(4, 2, highlightMovementTimer.percent);
            Vector2 goalPosition = new Vector2(goalPositionX * CoreUILayout.layoutSize * 8 + CoreUILayout.layoutSize * 0.5f, goalPositionY * CoreUILayout.layoutSize * -8 + CoreUILayout.layoutSize * -0.5f);

            highLight.anchoredPosition = MathSupplier.LerpWithOverflow(startPosition, goalPosition, percent);

            // Loading happens once the eased percent reaches exactly 1. The isClosing check keeps
            // it from firing again on later frames while the infobox closes.
            if(percent == 1 && !infobox.isClosing){  
                CoreSceneManager.LoadScene(goalSceneLink);
                infobox.Close();
            }

        }else{
            highLight.anchoredPosition = startPosition;
        }
    }
    

	/// <summary>
	/// Receives the clicked cell's GameObject. Anything else, or an object without a
	/// CoreUISceneSelectionButton, is ignored.
	/// </summary>
	public void ButtonClick(Object button){
		GameObject go = button as GameObject;
        if(go != null){
            CoreUISceneSelectionButton b = go.GetComponent<CoreUISceneSelectionButton>();
			if (b != null) {
                goalSceneLink = b.coreSceneLink;
                if(actualPositionX == -1 && actualPositionY == -1)
                {
                    CoreSceneManager.LoadScene(goalSceneLink);
                    infobox.Close();
                }
                else
                {
                    goalPositionX = b.positionX;
                    goalPositionY = b.positionY;

                    moveToGoal = true;
                }
				
			}
		}
	}

  


	public void HighLighterClick(){
        // Clicking the highlight reloads the current scene, but not while a slide to another cell
        // is under way.
        if (!moveToGoal)
        {
            CoreSceneManager.LoadScene(CoreSceneManager.currentScene);
			infobox.Close();
		}
	}
}
