/*
 * Drives a horizontal compass strip from the camera's yaw, showing cardinal markers, enemy and
 * ally ship markers, and up to four nearest event points. CheckNearestPoints runs on enable and
 * fills the static NearestmapPoints array. FixedUpdate hides every marker, then places the ones in
 * use, turning each bearing into an x offset with ang_to_coord.
 */
using UnityEngine;
using UnityEngine.UI;

public class Compass : MonoBehaviour {

	public GameObject[] TownsPoints;

	public GameObject[] Enemy;
	public GameObject[] Allay;
	public GameObject N, S, W, E;

	public static GameObject[] NearestmapPoints = new GameObject[4];
	static float[] NearestmapDst = new float[4];

	void OnEnable () {
		CheckNearestPoints();
	}

	/// <summary>
	/// Angles of 180 or more have 360 subtracted, up to three times, and the result is mirrored at
	/// 1.7 per degree. For example, 270 becomes -90 and then 153.
	/// </summary>
	float ang_to_coord(float ang){
		float res = ang;
		if (res >= 180)
			res -= 360;
		if (res >= 180)
			res -= 360;
		if (res >= 180)
			res -= 360;

		return -res * 1.7f;
	}

	/// <summary>
	/// Points are ranked by squared xz distance from the map's ShipPoint. An empty slot takes a
	/// point, while a filled slot lets a nearer point replace the farthest stored one. Once a
	/// visual is stored, the rest of that event's visuals are skipped.
	/// </summary>
	public static void CheckNearestPoints(){
		
		for (int r = 0; r < NearestmapDst.Length; r++)
			NearestmapPoints[r] = null;

		float px = H_camera.CurCamera.transform.position.x;
		float pz = H_camera.CurCamera.transform.position.z;

		foreach (NewEvent ev in Events.Singletone.NewEventsList){
			if (ev.ENABLE.Get() == 1){
				for (int r = 0; r < ev.SCR.Length; r++){
					if (ev.SCR[r].visualComponent != null && ev.SCR[r].visualComponent.activeSelf){
						Vector3 tct = ev.SCR[r].visualComponent.transform.position;
						float dst = (new Vector2(NewGlobalMap.singletone.ShipPoint.transform.position.x, NewGlobalMap.singletone.ShipPoint.transform.position.z) - new Vector2(tct.x,tct.z)).sqrMagnitude;
						bool break3 = false;
						for (int i = 0; i < NearestmapDst.Length; i++){	
							if (NearestmapPoints[i] == null){
								NearestmapPoints[i] = ev.SCR[r].visualComponent;
								NearestmapDst[i] = dst;
								break3 = true;
								break;
							}else{
								int mid = -1; float mdst = 0;
								for (int v = 0; v < 4; v++){
									if (NearestmapPoints[v] != null)
										if (NearestmapDst[v] > mdst){
											mdst = NearestmapDst[v];
											mid = v;
										}
								}
								if (NearestmapDst[mid] > dst){
									NearestmapPoints[mid] = ev.SCR[r].visualComponent;
									NearestmapDst[mid] = dst;
									break3 = true;
									break;
								}
							}
						}
						if (break3) break;
					}
				}
			}
		}
	}

	void FixedUpdate () {

		N.transform.localPosition = new Vector3(ang_to_coord(H_camera.CurCamera.Targ_Rot_Z), 0.9f, 0);
		S.transform.localPosition = new Vector3(ang_to_coord(H_camera.CurCamera.Targ_Rot_Z + 180), 0.9f, 0);
		W.transform.localPosition = new Vector3(ang_to_coord(H_camera.CurCamera.Targ_Rot_Z + 90), 0.9f, 0);
		E.transform.localPosition = new Vector3(ang_to_coord(H_camera.CurCamera.Targ_Rot_Z - 90), 0.9f, 0);

		for (int r = 0; r < Enemy.Length; r++){
			Enemy[r].SetActive(false);
			Allay[r].SetActive(false);
		}

		for (int r = 0; r < TownsPoints.Length; r++)
			TownsPoints[r].SetActive(false);

		float px = H_camera.CurCamera.transform.position.x;
		float pz = H_camera.CurCamera.transform.position.z;

		int curI = 0;
		int curALI = 0;
		for (int r = 0; r < Ship.ShipsArray.Length; r++)
		if (Ship.ShipsArray[r].activeSelf)
		if (Ship.ShipsArray[r] != T_Core.MyShip.gameObject)
		if (!Ship.ShipsArray[r].GetComponent<Ship>().DEFEATED){
			// The angle from GetAngle2D is converted from radians to degrees, shifted by the
			// camera yaw plus 180, and wrapped into (-180, 180).
			float angle_to_ship = -H_math.GetAngle2D(px, pz, Ship.ShipsArray[r].transform.position.x, Ship.ShipsArray[r].transform.position.z) * 57.29578f;
			angle_to_ship += H_camera.CurCamera.Targ_Rot_Z + 180;
			while (angle_to_ship >= 180) angle_to_ship -= 360;
			while (angle_to_ship <= -180) angle_to_ship += 360;

			// Faction indexes more than 50 apart count as enemies. Once a marker array is full,
			// further ships get no marker.
			if ((curI < Enemy.Length) && (Mathf.Abs(Ship.ShipsArray[r].GetComponent<Ship>().FracIndex - T_Core.MyShip.FracIndex) > 50)){
				Enemy[curI].transform.localPosition = new Vector3(ang_to_coord(angle_to_ship), 0.9f, 0);
				Enemy[curI].SetActive(true);
				curI++;
			}else{
				if (curALI < Allay.Length){
					Allay[curALI].transform.localPosition = new Vector3(ang_to_coord(angle_to_ship), 0.9f, 0);
					Allay[curALI].SetActive(true);
					curALI++;
				}
			}
		}



		for (int i = 0; i < 4; i++){
			if (NearestmapPoints[i] != null){
				TownsPoints[i].SetActive (true);
				TownsPoints[i].GetComponent<Image>().sprite = NearestmapPoints[i].GetComponent<SpriteRenderer>().sprite;

				// Event points are in map space, so they are scaled by SCALE_COORD and compared
				// with the camera position plus OFFSET.
				Vector3 np = NearestmapPoints[i].transform.position * NewGlobalMap.SCALE_COORD;

				float angle = -H_math.GetAngle2D(px + NewGlobalMap.OFFSET.x, pz + NewGlobalMap.OFFSET.z, np.x, np.z) * 57.29578f;
				angle += H_camera.CurCamera.Targ_Rot_Z + 180;
				while (angle >= 180) angle -= 360;
				while (angle <= -180) angle += 360;

				TownsPoints[i].transform.localPosition = new Vector3(ang_to_coord(angle), 0.3f, 0);
			}
		}
	}
}
