using UnityEngine;

/// <summary>
/// Called by BookData.RemoveUnusedContents once every content list has been pruned.
/// </summary>
public class BookLanguage : MonoBehaviour
{
	public static void RemoveUnusedEntries ()
	{
	}
}
