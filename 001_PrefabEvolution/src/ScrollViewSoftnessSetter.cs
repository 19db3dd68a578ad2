/*
 * Fades the top and bottom of a scrolling text field each frame by setting two overlay panels'
 * clip softness from the scroll position. Clipping and dragging are enabled only when the label is
 * taller than the view.
 */
using UnityEngine;

public class ScrollViewSoftnessSetter : MonoBehaviour
{
  public UIPanel topPanel;
  public UIPanel bottomPanel;
  
  UIScrollView uiScrollView;
  UIPanel scrollViewPanel;
  
  public UILabel uiLabel;
  
  void Start()
  {
    uiScrollView = GetComponentInChildren<UIScrollView>();
    scrollViewPanel = uiScrollView.GetComponent<UIPanel>();
  }
  
	void Update()
  {
    
    float fadeHeight = BookLayout.scrollingTextFieldFadeHeight;
    float fadeDistance = BookLayout.scrollingTextFieldFadeDistance;
    
    
    Vector4 finalClipRegion = scrollViewPanel.finalClipRegion;
    
    float scrollDistanceFromMiddle = uiScrollView.bounds.max.y - (finalClipRegion.y + finalClipRegion.w * 0.5f);
    
    // Softness grows linearly over the first fadeDistance of scroll: fadeHeight 30, fadeDistance
    // 50 and 25 scrolled give 15. The bottom fade uses the distance still left to scroll.
    topPanel.clipSoftness = new Vector2(0, Mathf.Lerp(0, fadeHeight, Mathf.Clamp(scrollDistanceFromMiddle, 0 ,fadeDistance) / fadeDistance));
    bottomPanel.clipSoftness = new Vector2(0, Mathf.Lerp(0, fadeHeight, Mathf.Clamp(-uiLabel.drawingDimensions.y - finalClipRegion.w - scrollDistanceFromMiddle, 0 ,fadeDistance) / fadeDistance));
    
    topPanel.bottomAnchor.absolute = (int) -fadeHeight;
    bottomPanel.topAnchor.absolute = (int) fadeHeight;
    
    // -drawingDimensions.y serves as the label's height here.
    bool clipCameras = -uiLabel.drawingDimensions.y > uiScrollView.panel.finalClipRegion.w;
    topPanel.clipping = clipCameras ? UIDrawCall.Clipping.SoftClip : UIDrawCall.Clipping.ConstrainButDontClip;
    bottomPanel.clipping = clipCameras ? UIDrawCall.Clipping.SoftClip : UIDrawCall.Clipping.ConstrainButDontClip;
    scrollViewPanel.clipping = clipCameras ? UIDrawCall.Clipping.SoftClip : UIDrawCall.Clipping.ConstrainButDontClip;
    uiScrollView.dragEffect = clipCameras ?  UIScrollView.DragEffect.MomentumAndSpring : UIScrollView.DragEffect.None;
    
    
	}
}
