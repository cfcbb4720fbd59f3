using UnityEngine;

public static class H_light
{
	// a short flash of coloured light at a point (the engine stand-in has no light range, so power is not applied)
	public static void PutLight(Vector3 where, float time, float power, Color color)
	{
		GameObject go = new GameObject("H_light");
		go.transform.position = where;
		go.AddComponent<Light>().color = color;
		Object.Destroy(go, time);
	}
}
