/*
 * Edits the note of one text marking in a single shared panel. SetMarkingData loads and shows the
 * note. An empty note gets input focus at once; a filled one sits behind an enabled shield
 * collider, and a click on the shield hands focus to the input. Focus events from the input and
 * the shield all reach OnSelect. LateUpdate hides the panel in any frame with an unselect but no
 * select, writing the text back and saving. Update and OnChange keep the caret inside the scrolled
 * view.
 */
using UnityEngine;

public class BookMarkingNote : MonoBehaviour
{
  public static bool isActive;
  public static BookMarkingNote instance;
  public UIPanel panel;
  public UIScrollView scrollView;
  public UIWidget minSpace;

  public UIInput input;
  public UISprite background;
  public BoxCollider shieldCollider;
  
  private BookContentTextMarkingData markingData;
    
  /// <summary>
  /// Set by OnSelect and cleared in each LateUpdate, so focus moving within the panel during one
  /// frame does not close it.
  /// </summary>
  bool gotUnselectedInfo;
  bool gotSelectedInfo;
  
  Vector2 size = new Vector2(400, 250);
  
  public float springStrength = 8f;

  /// <summary>
  /// Starts at -1 so the first cursor position seen counts as a change.
  /// </summary>
  private int lastCursorPosition = -1;

  void Awake()
  {
    instance = this;
    
    panel.baseClipRegion = new Vector4(0, 0, size.x, size.y);
    minSpace.SetDimensions((int) size.x, (int) (size.y - 10f));
    // The spacer is 10 shorter than the panel and lifted by half its height: a height of 250 gives
    // 240, placed at y 120.
    minSpace.transform.localPosition = new Vector3(0, (size.y - 10f) * 0.5f, 0);
    
    input.selectAllTextOnFocus = false;
    input.hideInput = true;
    
  }
  
  void Start()
  {
    scrollView.ResetPosition();
    gameObject.SetActive(false);
  }
  
  public void SetMarkingData(BookContentTextMarkingData markingData)
  {
    Debug.Log(markingData);
    this.markingData = markingData;
    scrollView.ResetPosition();
    input.value = markingData.note;
    scrollView.ResetPosition();
    
    gameObject.SetActive(true);
    background.color = BookContentTextMarkingInstance.GetColor(markingData.color, false);
    
    
    
    bool empty = string.IsNullOrEmpty(markingData.note);

    if(empty)
      input.isSelected = true;
    else
      UICamera.selectedObject = shieldCollider.gameObject;
    
    shieldCollider.enabled = !empty;
    isActive = true;
  }
  
  public void OnChange()
  {
    Transform caret = input.transform.FindChild("Input Caret");
    
    
    if (caret == null) return;
    
    var vert = caret.GetComponent<UITexture>().geometry.verts[1];
    
    var corners = scrollView.panel.cachedTransform;
    
    var pos = scrollView.panel.worldCorners;
    var worldMidPoint = (pos[2] + pos[0]) * 0.5f;
    var midPoint = corners.InverseTransformPoint(worldMidPoint);
    
    var move = (vert - midPoint);
    
    if(!scrollView.canMoveHorizontally)
      move.x = 0;
    
    if(!scrollView.canMoveVertically)
      move.y = 0;
    
    move.z = 0;
    
    // A caret above the panel's middle pulls the content by the full offset. An offset below
    // -size.y + 20 + fontSize is first shifted by size.y - fontSize - 20: size 250, font 20 and
    // move.y -230 leave -20.
    if(move.y > 0)
      SpringPanel.Begin(scrollView.panel.cachedGameObject, corners.localPosition - move, springStrength);
    else if(move.y < -size.y + 20f + input.label.fontSize)
    {
      move.y += size.y - input.label.fontSize - 20;
      SpringPanel.Begin(scrollView.panel.cachedGameObject, corners.localPosition - move, springStrength);
    }
  }
  
  void Update()
  {
    size = new Vector2(panel.baseClipRegion.z, panel.baseClipRegion.w);
    minSpace.SetDimensions((int) size.x, (int) (size.y - 10f));
    minSpace.transform.localPosition = new Vector3(0, (size.y - 10f) * 0.5f, 0);
    
    // Collapses any selection to the caret each frame. Caret following runs only while the primary
    // mouse button is up.
    input.selectionStart = input.selectionEnd = input.cursorPosition;
    
    if(lastCursorPosition != input.cursorPosition)
    {
      lastCursorPosition = input.cursorPosition;
      
      if(!Input.GetMouseButton(0))
        OnChange();
    }
    
    
    
  }
  
  public void OnSelect(bool selected)
  {
    if(selected && shieldCollider.enabled)
    {
      
      shieldCollider.enabled = false;
      input.isSelected = true;
    }
    if(selected)
      gotSelectedInfo = true;
    else
      gotUnselectedInfo = true;
  }
  
  void LateUpdate()
  {
    if(!gotSelectedInfo && gotUnselectedInfo)
      Hide();

    gotSelectedInfo = false;
    gotUnselectedInfo = false;
    
  }
  
  public void Hide()
  {
    markingData.note = input.value;
    BookLanguageSystem.SaveMarkings();
    markingData.RebuildMarkingInstances();
    
    gameObject.SetActive(false);
    isActive = false;
    
  }
}
