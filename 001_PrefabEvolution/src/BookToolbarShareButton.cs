/*
 * Hides the toolbar without animation, then starts a native screenshot share.
 */
using UnityEngine;

public class BookToolbarShareButton : MonoBehaviour {
	public void Share() {
		BookToolbar.Hide(false);
		BookShare.CreateShare(BookShare.ShareType.NATIVE_SHARE_SCREENSHOT);
	}
}
