/*
 * Drives a crab enemy that is also a Ship. Each frame it picks the nearest non-defeated, non-tower
 * ship within 160 units, plays its death animation once when its Ship is defeated, and otherwise
 * steps an animation state machine held in cmd. States change only when the current clip has
 * finished: 1 means walking, 2 marks a started attack, and 0 is neither. While it has a target, it
 * turns toward it, walks sideways in one of two directions and reverses when a downward ray hits
 * something, and it times a camera shake and water splash after each attack.
 */
using UnityEngine;

public class Crab_AI : MonoBehaviour
{

    bool DIED = false;
    public int cmd;
    public AudioSource DeathSound;
    public Transform SplashHit;
    public float TimeToHit;
    public Telegraph Attack;
    public Ship MyShip;
    public bool Backward; //если направление хотьбы - задним ходом =true, если перёд =false
    public float BackBlock = 4;

    Ship NearestEnemyShip;
    float NearestEnemyShip_dst;

    // Use this for initialization
    void Start()
    {
        GetComponent<Animation>().Play("CRAB");
        Vector3 po = transform.position;
        po.y = -0.01307723f;
        transform.position = po;
        MyShip = GetComponent<Ship>();
        MyShip.FracIndex = 500;
    }
    /// <summary>
    /// minDst shrinks to each closer distance, so the result is the nearest ship strictly under the
    /// starting limit. The crab's own object is skipped. With no match, NearestEnemyShip is null
    /// and NearestEnemyShip_dst keeps its old value.
    /// </summary>
    public void FindNearesShip(float minDst = 110)
    {

        NearestEnemyShip = null;
        foreach (GameObject n in Ship.ShipsArray)
        {
            if (n == gameObject) continue;
            Ship sp = n.GetComponent<Ship>();
            if (sp.DEFEATED) continue;
            if (sp.IsTower) continue;

            float dst = H_math.FindDistance2D_opt(new Vector2(transform.position.x, transform.position.z),
                                                  new Vector2(n.transform.position.x, n.transform.position.z));

            if (dst < minDst)
            {
                minDst = dst;
                NearestEnemyShip_dst = dst;
                NearestEnemyShip = sp;
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        FindNearesShip(160);
        // DIED_DBG keeps the previous flag, so the death branch runs only on the frame DIED first
        // turns true; disabling the component then stops Update.
        bool DIED_DBG = DIED;
        if (GetComponent<Ship>().DEFEATED == true)
            DIED = true;

        if (DIED != DIED_DBG && DIED == true)
        {
            DeathSound.Play();
            GetComponent<Animation>().Stop();
            GetComponent<Animation>().Play("CRAB_DIE");
            enabled = false;
        }

        // Example with a walking crab reaching 3 units: the finished CRAB_MOVE clip leads to
        // CRAB_Fin (cmd 0), then CRAB_Attack (cmd 2), then CRAB (cmd 0), then another attack, for
        // as long as the target stays within 4.
        if (GetComponent<Animation>().isPlaying == false && DIED == false)
        {
            if (NearestEnemyShip == null)
            {
                if (cmd == 1)
                {
                    GetComponent<Animation>().Play("CRAB_Fin");
                    cmd = 0;
                }
                else
                {
                    cmd = 0;
                    GetComponent<Animation>().Play("CRAB");
                }
            }
            else
            {
                if (NearestEnemyShip_dst > 4)
                {
                    if (cmd == 0 || cmd == 2)
                    {
                        GetComponent<Animation>().Play("CRAB_Start");
                        cmd = 1;
                    }
                    else if (cmd == 1)
                    {
                        GetComponent<Animation>().Play("CRAB_MOVE");
                        cmd = 1;
                    }
                }
                else
                {
                    if (cmd == 1)
                    {
                        GetComponent<Animation>().Play("CRAB_Fin");
                        cmd = 0;
                    }
                    else if (cmd == 0)
                    {
                        GetComponent<Animation>().Play("CRAB_Attack");
                        // The shake and splash below follow 0.8 s after this clip starts.
                        TimeToHit = 0.8f;
                        Attack.SetVisible(true);
                        cmd = 2;
                    }
                    else if (cmd == 2)
                    {

                        cmd = 0;
                        GetComponent<Animation>().Play("CRAB");
                    }
                }
            }

        }

        //hit
        if (!DIED)
        {
            if (TimeToHit > 0)
            {
                TimeToHit -= Time.deltaTime;
                // Fires once as TimeToHit crosses zero, with a stronger shake when the target's
                // is_Me is set.
                if (TimeToHit <= 0)
                {
                    if (NearestEnemyShip != null && NearestEnemyShip.is_Me == true)
                        H_camera.ShakeOnce(120);
                    else H_camera.ShakeOnce(60);
                    T_Core.MySelf.PutEpicWaterSplash(SplashHit.position, 1.2f);
                }
            }

            if (NearestEnemyShip != null)
            {
                // The target bearing plus PI05 is the wanted yaw, and the current yaw is
                // interpolated toward it with factor 0.5 each frame.
                float Angle = H_math.GetAngle2D(transform.position.x, transform.position.z, NearestEnemyShip.transform.position.x, NearestEnemyShip.transform.position.z) + H_math.PI05;
                float Mine = transform.rotation.eulerAngles.y * H_math.GradToRad;
                H_math.AngularInterpol_RAD(ref Mine, Angle, 0.5f);
                transform.rotation = Quaternion.Euler(0, Mine * H_math.RadToGrad, 0);
                if (cmd == 1)
                {
                    H_camera.ShakeRegular(3);
                    // BackBlock counts up to 5 seconds, and a ray hit reverses direction only once
                    // it exceeds 4, so after a reversal the crab keeps the new direction for at
                    // least 4 s. Because it starts at 4, the first reversal can come almost at
                    // once.
                    if (BackBlock < 5)
                        BackBlock += Time.deltaTime;
                    if (Backward)
                    {
                        // Each direction moves 0.4 sideways and 1 along z per second in local
                        // space, with opposite z signs. Its ray starts 1.4 above the crab, is 3.5
                        // long, tilts down and is turned 0.6 rad. A hit plays CRAB_Fin and resets
                        // cmd to 0.
                        transform.Translate(0.4f * Time.deltaTime, 0, 1f * Time.deltaTime, Space.Self);
                        Vector3 Pos = transform.position + new Vector3(0, 1.4f, 0);
                        Vector3 Dir = new Vector3(-H_math.RADsin(Mine + H_math.PI + 0.6f), -0.45f, -H_math.RADcos(Mine + H_math.PI + 0.6f));
                        Debug.DrawLine(Pos, Pos + Dir * 3.5f, Color.green);
                        if (BackBlock > 4 && Physics.Raycast(Pos, Dir, 3.5f))
                        {
                            Backward = false;
                            BackBlock = 0;
                            GetComponent<Animation>().Play("CRAB_Fin");
                            cmd = 0;
                        }
                    }
                    else
                    {
                        transform.Translate(0.4f * Time.deltaTime, 0, -1f * Time.deltaTime, Space.Self);
                        Vector3 Pos = transform.position + new Vector3(0, 1.4f, 0);
                        Vector3 Dir = new Vector3(-H_math.RADsin(Mine - 0.6f), -0.45f, -H_math.RADcos(Mine - 0.6f));
                        Debug.DrawLine(Pos, Pos + Dir * 3.5f, Color.red);
                        if (BackBlock > 4 && Physics.Raycast(Pos, Dir, 3.5f))
                        {
                            Backward = true;
                            BackBlock = 0;
                            GetComponent<Animation>().Play("CRAB_Fin");
                            cmd = 0;
                        }
                    }

                }
                else
                {
                    H_camera.ShakeRegular(1);
                };

            }
        }
    }
}
