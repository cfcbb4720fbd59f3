/*
 * Every UpdateInterval seconds of unscaled time, FPS becomes the frames counted divided by the
 * time actually elapsed, and counting restarts.
 */
using UnityEngine;

public class HUDFPS : MonoBehaviour
{
	public float UpdateInterval = 0.5f;
	public float FPS;

	private float timeleft;
	private int frames;

	void Start()
	{
		timeleft = UpdateInterval;
	}

	void Update()
	{
		timeleft -= Time.unscaledDeltaTime;
		frames++;
		if (timeleft <= 0f)
		{
			FPS = frames / (UpdateInterval - timeleft);
			timeleft = UpdateInterval;
			frames = 0;
		}
	}
}
