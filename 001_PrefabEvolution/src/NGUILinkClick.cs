/*
 * On click, reads the link under the last UI hit in the child label. Links starting with "event:"
 * fire a global 3D scene event, links starting with "anchor:" jump to the page carrying that
 * anchor, and any other link is opened as a URL. Update keeps looking for the label until one is
 * found.
 */
using System;
using UnityEngine;

public class NGUILinkClick : MonoBehaviour
{
	public UILabel uiLabel;
	
	void Update(){
		if(uiLabel == null){
			uiLabel = gameObject.GetComponentInChildren<UILabel>();
		}
	}

	public void OnClick ()
	{
		if (uiLabel != null){
			string url = uiLabel.GetUrlAtPosition(UICamera.lastHit.point);
			if (!string.IsNullOrEmpty(url))
			{
				if(url.StartsWith("event:")){
					// Drops the six-character "event:" prefix. The anchor branch below drops the
					// seven-character "anchor:" prefix the same way.
					string eventTarget = url.Substring(6);
					Debug.Log(eventTarget);
					Book3DSceneManager.TriggerGlobalEvent(eventTarget);
				}else if(url.StartsWith("anchor:")){
					string anchor = url.Substring(7);
					
					BookPageData pageData = BookData.GetPageByAnchor(anchor);
					if(pageData != null){
						Debug.LogFormat("<size=" + 15 + ">Going to anchor \"" + anchor + "\"</size>");
						BookControl.SetView(BookView.PageView, pageData.parentChapterData.index, pageData.indexInChapter);
						
					}else{
						Debug.LogWarningFormat("<size=" + 15 + ">No page found with anchor \"" + anchor + "\"</size>");
					}
				}else{
					Application.OpenURL(url);
				}
			}
		}
	}

}
