/*
 * Each LateUpdate rewrites particle lifetimes. The first PercentHP share of particles get values
 * derived from camera yaw and the shared static angle table, and the rest get 2.
 */
using UnityEngine;


public class PFX_Officers : MonoBehaviour
{
    private static UnityEngine.Color ShootColor = new UnityEngine.Color(0.83f, 0.89f, 1f);
    private ParticleSystem MyPFX;
    private ParticleSystem MyPFX_shoot;
    public static int[] angle = new int[7];
    private int Rotation = 9;
    public float PercentHP = 1f;
    private int[] angleOut = new int[7];

    private void Start()
    {
        MyPFX = GetComponent<ParticleSystem>();
    }

    private void LateUpdate()
    {
        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[MyPFX.particleCount + 1];
        // Camera yaw in reversed 10-degree steps: a yaw of 95 gives 36 - 9.5 = 26.5, truncated to
        // 26.
        int num = (int)(36f - Auto_camera.singletone.MainCamera.transform.rotation.eulerAngles.y / 10f);
        for (int i = 0; i < 7; i++)
        {
            this.angleOut[i] = (num + this.Rotation + angle[i]) % 36;
            if (this.angleOut[i] < 0)
            {
                this.angleOut[i] += 36;
            }
            // After wrapping to 0..35, an offset of 5 puts these values in 5..40.
            this.angleOut[i] += 5;
        }
        int j = 0;
        int particles2 = MyPFX.GetParticles(particles);
        while ((float)j < (float)particles2 * this.PercentHP)
        {
            // With 10 particles and PercentHP 0.6, particles 0–5 cycle through the seven values
            // and 6–9 fall to the loop below.
            particles[j].lifetime = (float)this.angleOut[j % 7];
            j++;
        }
        while ((float)j >= (float)particles2 * this.PercentHP && j < particles2)
        {
            particles[j].lifetime = 2f;
            j++;
        }
        MyPFX.SetParticles(particles, particles2);

    }
}
