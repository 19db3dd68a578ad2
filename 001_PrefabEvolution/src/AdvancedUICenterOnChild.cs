using UnityEngine;

public class AdvancedUICenterOnChild : UICenterOnChild{
    void Awake(){
        springStrength = BookLayout.pageChangeSpringStrength;
		nextPageThreshold = Screen.width * BookLayout.relativeDrawSwitchTreshold;
    }
	
	public static new bool ignore;
	SpringPanel springPanel = null;
	
	public override void CenterOn(Transform target, Vector3 panelCenter)
	{
		if (target != null) Debug.Log(target.name);
#if UNITY_4_6_5
		if (mScrollView == null && !ResolveScrollView()) return;
#endif
#if UNITY_4_6_7
		if (mScrollView == null) return;
#endif

		if (target != null)
		{
			base.CenterOn(target, panelCenter);
			
			
			
			var chapter = target.GetComponent<BookChapter>();
			var page = target.GetComponent<BookPage>();
		
			if(!ignore){
				if(chapter != null){
					BookChapterView.SetActiveChapter(chapter, true);
				}
			
				if(page != null){			
					BookPageView.SetActivePage(page.pageData, true);
				}
			}
		}
	}
}
