/*
 * Forwards the input's focus changes to the shared note panel.
 */
using UnityEngine;

public class BookMarkingNoteFocusHandler : MonoBehaviour
{
	public void OnSelect(bool selected)
  {
    BookMarkingNote.instance.OnSelect(selected);
  }
}
