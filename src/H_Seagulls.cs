/*
 * Steers the particles of the attached ParticleSystem in slow circles by rewriting their
 * velocities every frame. On the first frame that has particles, each one gets a heading: its
 * angle around the origin in degrees, shifted by a random 80–100 degrees. The shift is subtracted
 * for every third particle and added for the rest. Later frames turn each heading by 45 degrees
 * per second and turn it into a velocity.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class H_Seagulls : MonoBehaviour
{
    ParticleSystem MyPFX;

    private bool SetupadRotStart;

    /// <summary>
    /// Headings in degrees, by particle index, for up to ten particles.
    /// </summary>
    float[] Rot = new float[10];

    void Start()
    {
        MyPFX = GetComponent<ParticleSystem>();
    }

    void Update()
    {
        // The buffer is sized one past particleCount; GetParticles returns how many it filled, and
        // that count drives both loops.
        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[MyPFX.particleCount + 1];
        int lock_x = 0;
        int len = MyPFX.GetParticles(particles);

        if (!SetupadRotStart)
        {
            if (len!=0)
            {
                SetupadRotStart = true;
                // lock_x is shared with the loop below: after setup it equals len, so steering
                // starts on the following frame.
                for (; lock_x < len; lock_x++)
                    if (lock_x%3==0)
                    {
                        // Dividing by PI and multiplying by 180 turns the angle into degrees.
                        Rot[lock_x] = H_math.GetAngle2D(particles[lock_x].position.x, particles[lock_x].position.y, 0,0) / H_math.PI*180 - UnityEngine.Random.Range(80f,100f);
                    }
                    else
                    {
                        Rot[lock_x] = H_math.GetAngle2D(particles[lock_x].position.x, particles[lock_x].position.y, 0,0) / H_math.PI*180 + UnityEngine.Random.Range(80f,100f);
                    }

            }
        }
        for (; lock_x < len; lock_x++)
        {
            if (lock_x % 3 == 0)
            {
                // Every third particle circles the opposite way. For example, a heading of 1 with
                // deltaTime 0.05 drops to -1.25 and wraps to 358.75.
                Rot[lock_x] -= 45 * Time.deltaTime;
                if (Rot[lock_x] < 0)
                    Rot[lock_x] += 360;
            }
            else
            {
                Rot[lock_x] += 45 * Time.deltaTime;
                if (Rot[lock_x] > 360)
                    Rot[lock_x] -= 360;
            }
            // The heading sets a horizontal speed of 0.3, plus a small z drift of 0.1 times its
            // sine.
            particles[lock_x].velocity = new Vector3(H_math.GRADsin(Rot[lock_x]) * 0.3f, H_math.GRADcos(Rot[lock_x]) * 0.3f, H_math.GRADsin(Rot[lock_x]) * 0.1f);
        }

        // Only the len particles actually read are written back.
        MyPFX.SetParticles(particles, len);
    }
}
