using UnityEngine;

/// <summary>
/// Arrows at the heart's vessels, flow in (entries) and out (exits); the flags choose which show.
/// </summary>
public class HeartArrows : MonoBehaviour
{
	public GameObject[] entries;
	public GameObject[] exits;
	public bool[] showEntries;
	public bool[] showExits;

	void Update()
	{
		Show(entries, showEntries);
		Show(exits, showExits);
	}

	/// <summary>
	/// An arrow without a flag stays as it is.
	/// </summary>
	void Show(GameObject[] arrows, bool[] show)
	{
		for (int i = 0; i < arrows.Length && i < show.Length; i++)
		{
			if (arrows[i].activeSelf != show[i])
			{
				arrows[i].SetActive(show[i]);
			}
		}
	}
}
