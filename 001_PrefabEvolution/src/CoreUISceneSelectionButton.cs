/*
 * Renders one cell of the scene selection grid. SetStructurePosition stores the cell's column and
 * row and reads CoreSceneManager.sceneStructure at [row, column]. It turns on the connector images
 * toward existing neighbours, plus a thumbnail for scenes other than the home scene. Empty cells
 * hide their button but may still draw a line passing through them, so links between scenes
 * further apart stay continuous. The magnifier is shown on hover, except on mobile.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CoreUISceneSelectionButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {

    public Image linkLeft;
    public Image linkRight;
    public Image linkTop;
    public Image linkBottom;
    public GameObject button;
    public Image thumb;
    public Image noThumb;
    public Image magnifier;

    [HideInInspector]
    public CoreSceneLink coreSceneLink;

    [HideInInspector]
    public int positionX;
    [HideInInspector]
    public int positionY;

    public void OnPointerEnter(PointerEventData e)
    {
        if (magnifier != null  && !CoreBase.isMobile)
        {
            magnifier.enabled = true;
        }
    }

    public void OnPointerExit(PointerEventData e)
    {
        if (magnifier != null)
        {
            magnifier.enabled = false;
        }
    }

    public void SetStructurePosition(int positionX, int positionY)
    {
        this.positionX = positionX;
        this.positionY = positionY;
        // The structure array is indexed row first, so positionY selects the first dimension.
        coreSceneLink = CoreSceneManager.sceneStructure[positionY,positionX];

        // All four connectors start off; only the checks below turn them on.
        linkLeft.enabled = false;
        linkRight.enabled = false;
        linkTop.enabled = false;
        linkBottom.enabled = false;

        //wenn eine szene vorhanden ist
        if (coreSceneLink != null)
        {
            linkLeft.enabled = coreSceneLink.leftNeighbour != null;
            linkRight.enabled = coreSceneLink.rightNeighbour != null;

            linkTop.enabled = coreSceneLink.topNeighbour != null;
            linkBottom.enabled = coreSceneLink.bottomNeighbour != null;

            if (coreSceneLink != CoreSceneManager.homeScene)
            {
                // A missing thumbnail shows the noThumb image instead. Otherwise a new sprite is
                // created on each call, covering the whole texture and pivoted at its lower left
                // corner.
                Texture2D t = coreSceneLink.GetThumbnail();

                if (t == null)
                {
                    thumb.enabled = false;
                    noThumb.enabled = true;
                }
                else
                {
                    thumb.sprite = Sprite.Create(t, new Rect(0.0f, 0.0f, t.width, t.height), Vector2.zero);
                    noThumb.enabled = false;
                }
            }
            else
            {
                // The home scene shows no placeholder, and its thumb image is left as it is.
                noThumb.enabled = false;
            }
        }
        else
        { //falls keine szene vorhanden ist
            //button deaktivieren
			button.SetActive(false);
            //prüfe ob irgendwo links eine szene vorhanden ist und dass diese eine nachbarin hat
            for(int x=positionX-1; x>-1; x--)
            {
                // Scans left to the nearest scene in this row. If that scene has a right
                // neighbour, a horizontal line runs through this empty cell. Example: in a row A,
                // empty, B where A's right neighbour is set, the empty cell finds A at x 0 and
                // shows both horizontal links. Only the nearest scene is checked, and the scan
                // stops there either way.
                var n = CoreSceneManager.sceneStructure[positionY, x];
                if(n!=null){
                    //sind nachbarn vorhanden

                    if (n.rightNeighbour != null)
                    {
                        linkLeft.enabled = true;
                        linkRight.enabled = true;
                    }
                    break;
                }
            }

            //prüfe top
            for (int y = positionY-1; y > -1; y--)
            {
                // The same pass-through check upward: if the nearest scene above has a bottom
                // neighbour, a vertical line runs through this cell.
                var n = CoreSceneManager.sceneStructure[y, positionX];
                if( n!= null)
                {
                    if (n.bottomNeighbour != null)
                    {
                        linkTop.enabled = true;
                        linkBottom.enabled = true;
                    }
                    break;
                }
            }
        }
    }
}
