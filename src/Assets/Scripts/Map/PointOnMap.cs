using UnityEngine;

public class PointOnMap : MonoBehaviour
{
	public static bool ClickedTown = false;

	public GameObject ClickHighlight;
	public NewEvent MyEvent;
	public int MyCMDindex;
	public Vector2 mypos;

	public bool IsTown
	{
		get { return MyEvent != null && MyEvent.SCR[MyCMDindex].cmd == 34; }
	}

	void Update()
	{
		// a click on the map marks the point it landed on as the course's goal
		if (NewGlobalMap.MapShowed && H_input.Up[0] && !H_input.OnGui)
		{
			Vector3 click = new Vector3(H_input.PlaneIntersect[0].x, 0f, H_input.PlaneIntersect[0].z);
			ClickHighlight.SetActive((transform.position - click).sqrMagnitude < 0.014f);
		}
	}

	// the map ship reached the point: a town is entered from the sea (OpenWorld puts the ship at its port,
	// TownDetector lets it in), an event point runs its event
	public void Enter()
	{
		if (IsTown)
		{
			ClickedTown = true;
			NEW_UI_aditional.singletne.Ship_Map_TimeGoStop();
		}
		else
		{
			Events.Singletone.NEW_DisablingEnablingEventsPoint(MyEvent, true, false);
		}
	}
}
