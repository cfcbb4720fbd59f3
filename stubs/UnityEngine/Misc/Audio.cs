// Stand-in for the Unity engine: audio that sounds nothing; a source is playing for its clip's length in game time.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		float startedAt;
		bool playing;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public bool ignoreListenerVolume { get; set; }
		public bool isPlaying => playing && clip != null && (loop || Time.time - startedAt < clip.length);

		public void Play() { playing = clip != null; startedAt = Time.time; }
		public void Pause() { playing = false; }
		public void Stop() { playing = false; }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f) { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}
}
