/*
 * Instantiates a prefab, collects its MegaMorph components and, each frame, advances a looping
 * phase at bpm beats per minute to drive the first two of them. A button toggles playback and
 * sends the matching "Play" or "Pause" message to blitzEmitter, while blitzKraft is copied to the
 * Blitzer every frame.
 */
using UnityEngine;

public class Book_MuskelgewebeController : CoreSceneController
{
	Blitzer blitzer = null;
	float period = 0;
	private MegaMorph[] gewebe;
	public PrefabInstantiator gewebeInstantiator;

	public GameObject blitzEmitter;

	public CoreUIEventButton playPauseButton;

	public int bpm;
	public int blitzKraft;

	public int wasserschaden;
	private float versatz = 0;

	public bool isPlaying = true;

	protected override void Start()
	{
		GameObject gewebeInstance = gewebeInstantiator.Execute();

		gewebe = gewebeInstance.GetComponentsInChildren<MegaMorph>();

		blitzEmitter.SendMessage(isPlaying ? "Play" : "Pause");
		blitzer = GameObject.Find("BlitzEmitter").GetComponent("Blitzer") as Blitzer;

		playPauseButton.isActive = isPlaying;
		playPauseButton.callbackFunction = PlayPauseButtonCallback;

		base.Start();
	}

	protected override void OnDestroy()
	{
		Destroy(GameObject.Find("Billboard Mesh"));
		base.OnDestroy();
	}

	void PlayPauseButtonCallback()
	{
		isPlaying = !isPlaying;
		playPauseButton.isActive = isPlaying;

		blitzEmitter.SendMessage(isPlaying ? "Play" : "Pause");
	}

	void Update()
	{
		blitzer.numSimultanousSpawns = blitzKraft;

		if (isPlaying)
		{
			// The phase moves bpm/60 cycles per second and wraps into [0,1), so bpm 90 with
			// smoothDeltaTime 0.02 adds 0.03 per frame; while paused it keeps its value and the
			// morphs hold still.
			period = (period + Time.smoothDeltaTime * bpm / 60f) % 1f;
		}

		if (gewebe.Length > 0)
		{
			float setzeAuf = period * 1.6667f;
			// The third argument is 100 minus (wasserschaden-20), clamped to 0..80, divided by
			// 1.5: wasserschaden 50 gives 30/1.5=20, so 80; values at or below 20 give 100 and
			// values at or above 100 give about 46.7.
			gewebe[0].SetAnimNew(0, setzeAuf, 100f - Mathf.Clamp(wasserschaden - 20, 0, 80) / 1.5f);
			gewebe[1].SetAnimNew(0, setzeAuf + versatz, 100f - Mathf.Clamp(wasserschaden - 20, 0, 80) / 1.5f);
		}
	}
}
