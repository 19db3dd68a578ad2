// Stand-in for Unity's audio components: plain holders; no sound is played.
namespace UnityEngine
{
	public class AudioListener : Behaviour
	{
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
	}
}
