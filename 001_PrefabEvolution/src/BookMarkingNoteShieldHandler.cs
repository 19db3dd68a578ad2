/*
 * Turns a shield click into a select for the note panel, and otherwise forwards only deselects.
 */
using UnityEngine;

public class BookMarkingNoteShieldHandler : MonoBehaviour
{
  public void OnClick()
  {
    BookMarkingNote.instance.OnSelect(true);
  }
  
  public void OnSelect(bool selected)
  {
    if(!selected)
      BookMarkingNote.instance.OnSelect(selected);
  }
}
