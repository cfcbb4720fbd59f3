/*
 * Plays background music and one-shot sounds. After a start delay, the track chosen by playTrack
 * fades in toward the global music volume, while every other playing track fades out and stops.
 * PlayClipAt plays a clip on a temporary GameObject that is destroyed after the clip's length.
 * Awake sets singletone and disables the component when AllTracks is empty.
 */
using UnityEngine;
using UI = UnityEngine.UI;
public class H_Sound_Music : MonoBehaviour
{
  public static H_Sound_Music singletone;

  public AudioSource[] AllTracks;

  public bool AllowSlowMotionOnMusic;

  public float StartMusicAfterSeconds = 3;
  /// <summary>
  /// -1 matches no track index, so until playTrack is called, all playing tracks fade out.
  /// </summary>
  public int PlayIt = -1;
  public static void PlayClipAt (AudioClip clip, Vector3 pos, float _Volume = 1, float minDst = 3f, float maxDst = 25)
  {
    var go = new GameObject ("s");
    go.transform.position = pos;
    var source = go.AddComponent<AudioSource> ();
    source.clip = clip;
    source.volume = _Volume;
    source.minDistance = minDst;
    source.maxDistance = maxDst;
    source.Play ();
    // The temporary object lives exactly as long as the clip.
    Destroy (go, clip.length);
  }

  public static void playTrack (int Index)
  {
    singletone.PlayIt = Index;
  }

  void Awake ()
  {
    singletone = this;
    if (AllTracks.Length > 0)
    {
      if (AllowSlowMotionOnMusic)
      {
        transform.position = new Vector3 (0, 0, 0.4f);
      }
      else
      {
        transform.position = new Vector3 (0, 0, 0);
      }
    }
    else this.enabled = false;
  }

  void Update ()
  {
    // The delay counts down in scaled time and then stays at zero, so it happens only once.
    if (StartMusicAfterSeconds != 0)
    {
      StartMusicAfterSeconds -= Time.deltaTime;
      if (StartMusicAfterSeconds <= 0)
      {
        StartMusicAfterSeconds = 0;
      }
    }
    else
    {

      for (int i = 0; i < AllTracks.Length; i++)
      {
        if (i == PlayIt)
        {
          // The track starts at volume 0 so that it fades in, and it is not started while music
          // volume is 0. Ignoring listener volume keeps the sound setting on AudioListener from
          // scaling the music.
          if (!AllTracks[i].isPlaying && H_Settings.VolumeMus != 0)
          {
            AllTracks[i].volume = 0;
            AllTracks[i].Play ();
            AllTracks[i].ignoreListenerVolume = true;
          }
          float v = AllTracks[i].volume;
          if (v != H_Settings.VolumeMus)
          {
            H_math.Fade (ref v, H_Settings.VolumeMus, 0.15f);
            AllTracks[i].volume = v;
          }

        }
        else
        {
          if (AllTracks[i].isPlaying)
          {
            float v = AllTracks[i].volume;
            H_math.Fade (ref v, 0, 0.15f);
            AllTracks[i].volume = v;
            // A track stops only once its fade has reached exactly 0.
            if (v == 0)
              AllTracks[i].Stop ();

          }
        }
      }
    }
  }
}
