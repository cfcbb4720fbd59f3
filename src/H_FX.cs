/*
 * Plays a particle effect, with an optional sound, on demand. Awake caches the AudioSource and its
 * loop flag, turns emission off and disables the component. PlayFX then restarts emission and
 * sound. LateUpdate runs only while the component is enabled; it counts the timer down to stop
 * emission and, if asked to, destroys the object once no particles remain.
 */
using UnityEngine;

public class H_FX : MonoBehaviour
{
	public bool PlayOnAwake = false;
	public float PlayOnAwake_Sec = 0.0f;
	public int FxPercentWithSound = 100;
	public bool DeleteWhenNoParticles = false;
	public float seconds = 0;
	AudioSource mySFX;
	bool SndLoop;

	public void PlayFX(float Sec = 0.0f)
	{
		seconds = Sec;		
		// Only a timer or self-deletion wakes the component, and so LateUpdate. With Sec 0 and no
		// deletion, nothing here turns emission off again.
		if(Sec > 0 || DeleteWhenNoParticles) enabled = true;		
		GetComponent<ParticleSystem>().enableEmission = true;		
		// Random.Range on ints gives 0 to 99, so 100 always plays and 50 plays for 51 of 100
		// draws.
		if(mySFX != null && Random.Range(0,  100) <= FxPercentWithSound)
		{
			// Restores the loop flag read in Awake, since LateUpdate clears it when a timed run
			// ends.
			mySFX.loop = SndLoop;
			mySFX.Play();
		}
	}
	
	void  Awake()
	{
		if(GetComponent<AudioSource>() != null)
		{
			mySFX = GetComponent<AudioSource>();
			SndLoop = mySFX.loop;
		}		
		GetComponent<ParticleSystem>().enableEmission = false;
		enabled = false;
		if(PlayOnAwake)
		{
			PlayFX(PlayOnAwake_Sec);
		}
	}
	
	
	void  LateUpdate()
	{
		if(seconds > 0)
		{
			seconds -= Time.deltaTime;
			if( seconds < 0)
			{
				GetComponent<ParticleSystem>().enableEmission = false;
				if(!DeleteWhenNoParticles) enabled = false;
				// Turning looping off lets the clip now playing finish rather than repeat.
				if(mySFX != null) mySFX.loop = false;
			}
		}
		if(DeleteWhenNoParticles && GetComponent<ParticleSystem>().particleCount == 0 && !GetComponent<ParticleSystem>().enableEmission)  Destroy(this.gameObject);
	}
}
