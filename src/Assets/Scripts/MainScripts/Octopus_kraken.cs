/*
 * Animates a kraken built from twelve tentacles (Laps) and a head, tied to the Ship Me. Each
 * tentacle has a raised pose (LapsOnWater), a current and a target position, and a fade speed.
 * Update eases current toward target and sends a tentacle back down once it reaches its target
 * height. While Me finds a nearest enemy ship, the head rises and every 3 s the next tentacle in
 * turn rises. Odd tentacles move to a telegraphed strike point ahead of the enemy. With no enemy,
 * everything sinks.
 */
using UnityEngine;

public class Octopus_kraken : MonoBehaviour {
  Vector3[] LapsOnWater = new Vector3[12];
  Vector3[] LapsTarg = new Vector3[12];
  float[] LapsSped = new float[12];
  Vector3[] LapsCurr = new Vector3[12];
  public float TimeToHit=1;
  public AudioSource DeathSound;
  public AudioSource CrabSound;

  bool DIED;
  public Telegraph Attack;
  public Transform Head;
  float TargetY;
  public Ship Me;
  public GameObject[] Laps;
  void Awake () {
    // Laps must hold exactly 12 entries, because the arrays are sized 12 and Update indexes 0..11
    // whatever Laps.Length is.
    for (int i = 0; i < Laps.Length; i++) {
      GameObject G=Laps[i];
      G.GetComponent<Animation>().Play();
      G.GetComponent<Animation>()["Take 001"].speed = Random.Range(0.11f, 0.18f);
      G.GetComponent<Animation>()["Take 001"].time = Random.Range(0, G.GetComponent<Animation>()["Take 001"].length);
      G.GetComponent<Animation>()["Take 001"].wrapMode = WrapMode.Loop;
      LapsCurr[i] = LapsTarg[i] = LapsOnWater[i] = G.transform.localPosition;
      // Tentacles start submerged at y -1.9 but keep their raised x and z.
      LapsCurr[i].y = LapsTarg[i].y=-1.9f;
      G.transform.localPosition = LapsCurr[i];
      LapsSped[i] = 0;
    }
    Head.localPosition=new Vector3(0,-0.8f,0);
    TargetY=-0.8f;
  }
  void Start () {
    Vector3 v3=transform.position;
    v3.y=0;
    transform.position=v3;
    Me.FracIndex=500;
    Attack.DmgStartAditionalFunc=delegate () {
    T_Core.MySelf.PutEpicWaterSplash( Attack.transform.position,Random.Range(0.2f, 0.7f));
  
    };
  }
  int AttackWithLap;
  void Update () {
    // Keeps the previous flag so the death sound plays only on the frame DIED first turns true.
    bool a=DIED;
    if (Me.DEFEATED) {
     DIED=true;
    }
    if (DIED!=a) {
    if (DIED) {
      DeathSound.Play();
      CrabSound.Stop();
    }
    }
    for (int i = 0; i < 12; i++) {
      H_math.Fade(ref LapsCurr[i].x, LapsTarg[i].x, LapsSped[i]);
      H_math.Fade(ref LapsCurr[i].y, LapsTarg[i].y, LapsSped[i]);
      
      // Reaching the target height flips the tentacle back to sinking. Even tentacles sink slowly
      // (0.02) and odd ones faster (0.18).
      if (LapsCurr[i].y == LapsTarg[i].y) {
        LapsTarg[i].y=-1.9f;
        if (i%2==0) {
        LapsSped[i]=0.02f;
        }
        else {
        LapsSped[i]=0.18f;
        }
      }
      H_math.Fade(ref LapsCurr[i].z, LapsTarg[i].z, LapsSped[i]);
      Laps[i].transform.localPosition = LapsCurr[i];
    }
    Me.FindNearesShip(false,40,false,false);
    if ((Me.NearestEnemyShip==null)||Me.DEFEATED) {
    H_math.Fade(ref TargetY,-0.8f,0.35f);
    for (int i = 0; i < 12; i++){
    LapsSped[i]=0.16f;
      LapsTarg[i].y=-1.9f;
    }
    }
    else {
    H_math.Fade(ref TargetY,0,0.3f);
    TimeToHit-=Time.deltaTime;
    if (TimeToHit<0) {
    // Two-int Random.Range excludes its upper bound, so this resets to 3.
    TimeToHit=Random.Range(3,4);
    
    LapsTarg[AttackWithLap]=LapsOnWater[AttackWithLap];
    if (AttackWithLap%2==0) {
        LapsSped[AttackWithLap]=0.25f;
    }
    else {
    LapsSped[AttackWithLap]=0.5f;
 
      // The strike point is the enemy position jittered by up to 0.35 on x and z, plus its
      // velocity times 3.2 as a lead.
      Attack.transform.position=new Vector3(Me.NearestEnemyShip.transform.position.x+Random.Range(-0.35f,0.35f),0,Me.NearestEnemyShip.transform.position.z+Random.Range(-0.35f,0.35f))+Me.NearestEnemyShip.GetComponent<Rigidbody>().velocity*3.2f;
      Attack.SetVisible(true);
      LapsCurr[AttackWithLap].x = LapsTarg[AttackWithLap].x = Attack.transform.localPosition.x;
      LapsCurr[AttackWithLap].z = LapsTarg[AttackWithLap].z = Attack.transform.localPosition.z;
    }
     Vector3 angle=Attack.transform.position;
     angle.y=0;
     Attack.transform.position=angle;
     // Cycles 0..11, so each tentacle takes its turn once in every twelve hits.
     AttackWithLap+=1;
     if (AttackWithLap==12) {
            AttackWithLap=0;
      }
      }
    
    }
    Vector3 v3=Head.localPosition;
    H_math.Flow(ref v3.y, TargetY, 9, 10, false);
    Head.localPosition=v3;
  }
}
