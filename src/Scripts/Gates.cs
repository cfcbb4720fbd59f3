/*
 * Once Opened is set and the win-result panel is not showing, slides the first two children apart
 * to ±0.439 on local x, starting the four particle systems under them and the opening sound on the
 * first step and stopping the particles when fully open.
 */
using UnityEngine;

public class Gates : MonoBehaviour 
{
	public bool Opened;
	public AudioSource OpeningSound;
	float OpenProc = 0;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (Opened && !M_Event_ResultWin.singletone.MySelf.activeSelf)
		{
			if (OpenProc != 0.439f)
			{
				// OpenProc is zero only before the first step, so the particles, sound and the
				// H_Network.SetOpenDoor call, keyed by the gate's rounded x and z, run once per
				// opening.
				if (OpenProc == 0)
				{
					transform.GetChild(0).GetChild(0).GetComponent<ParticleSystem>().enableEmission = true;
					transform.GetChild(0).GetChild(1).GetComponent<ParticleSystem>().enableEmission = true;
					transform.GetChild(1).GetChild(0).GetComponent<ParticleSystem>().enableEmission = true;
					transform.GetChild(1).GetChild(1).GetComponent<ParticleSystem>().enableEmission = true;
					OpeningSound.Play();
					H_Network.SetOpenDoor(Mathf.RoundToInt(transform.position.x), Mathf.RoundToInt(transform.position.z));
				}
				H_math.Fade(ref OpenProc, 0.439f, 0.05f);
				transform.GetChild(0).localPosition = new Vector3(OpenProc, 0f, 0f);
				transform.GetChild(1).localPosition = new Vector3(-OpenProc, 0f, 0f);
				// Once OpenProc lands exactly on 0.439 the outer check skips all further work.
				if (OpenProc == 0.439f)
				{
					transform.GetChild(0).GetChild(0).GetComponent<ParticleSystem>().enableEmission = false;
					transform.GetChild(0).GetChild(1).GetComponent<ParticleSystem>().enableEmission = false;
					transform.GetChild(1).GetChild(0).GetComponent<ParticleSystem>().enableEmission = false;
					transform.GetChild(1).GetChild(1).GetComponent<ParticleSystem>().enableEmission = false;
				}
			}
		}
	}
}
