/*
 * Plays a reveal of ten decor parts. Enabling hides them, sets each to its start Z rotation and
 * plays the sound. Update then shows them in stages by elapsed time: part 0 at once, 1 after 0.25
 * s, 4 and 7 after 0.6, 3 and 6 after 0.7, 2 and 5 after 0.8, and 8 and 9 after 1.1. Each shown
 * part eases toward its final Z angle.
 */
using UnityEngine;

public class SwordAnimation : MonoBehaviour
{
    
    public Transform[] Decor;
    public float[] Rot_Start;
    public float[] Rot_Fin;
    public AudioClip OldAchiveSound;
    float Period;
    float[] Rot_Curr = new float[10];

	void OnEnable()
	{
        for(int i=0; i<10; i++)
        {
            Decor[i].gameObject.SetActive(false);
            Decor[i].localRotation = Quaternion.Euler(0, 0, Rot_Start[i]);
            Rot_Curr[i] = Rot_Start[i];
        }
        Period = 0;
        H_Sound_Music.PlayClipAt(OldAchiveSound, Vector3.zero, 1f, 3f, 25f);
	}

    void Update()
    {
        Period += Time.deltaTime;

        for(int i=0; i<10; i++)
        {
            if(i==0 ||
                (i == 1 && Period > 0.25f) ||
                ((i == 2 || i == 5) && Period > 0.8f) ||
                ((i == 3 || i == 6) && Period > 0.7f) ||
                ((i == 4 || i == 7) && Period > 0.6f) ||
                (i >= 8 && Period > (1.1f)))
            {
                Decor[i].gameObject.SetActive(true);
                H_math.Flow(ref Rot_Curr[i], Rot_Fin[i], 1, 2);
                H_math.Flow(ref Rot_Curr[i], Rot_Fin[i], 2, 3);
                H_math.Fade(ref Rot_Curr[i], Rot_Fin[i], 3);

                Decor[i].localRotation = Quaternion.Euler(0, 0, Rot_Curr[i]);
            }
        }
    }
}
