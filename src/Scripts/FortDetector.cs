/*
 * Collects the Ship components on this object's direct children and, once per second of fixed time
 * while the global map and black screen are hidden, counts how many are defeated. When more than
 * 70 percent are, it marks the fort destroyed once, advances achievement counter 3 toward its
 * unlock at 10, and bumps the saved counter of the matching command-30 step in each enabled event.
 */
using UnityEngine;
using System;

public class FortDetector : MonoBehaviour 
{
	public float timer;
	public bool Destroyed;

	Ship[] ReqToKill = new Ship[0];

	public int Fraction = -1;
	
	void Start ()
	{
		for (int Count = 0; Count < transform.childCount; Count++)
		{
			if (transform.GetChild(Count).GetComponent<Ship>() != null)
			{
				int Len = ReqToKill.Length;
				// Grows the array by one for each Ship child; grandchildren are not inspected.
				Array.Resize(ref ReqToKill, Len + 1);
				ReqToKill[Len] = transform.GetChild(Count).GetComponent<Ship>();
			}
		}
	}

	void FixedUpdate()
	{
		if (!Destroyed && !NewGlobalMap.MapShowed && !H_blackScreen.singletone.gameObject.activeSelf)
		{
			timer += Time.fixedDeltaTime;
			if (timer > 1)
			{
				timer = 0;
				int CountOK = 0;
				for (int Count = 0; Count < ReqToKill.Length; Count++)
				{
					if (ReqToKill[Count].DEFEATED)
					{
						CountOK++;
					}
				}
				if (!Destroyed)
				{
					// Strictly more than 70 percent: with 10 ships, 7 defeated gives 7 > 7.0,
					// false, so 8 are needed; with no Ship children, 0 > 0 is false and the fort
					// never falls.
					if (CountOK > ReqToKill.Length*0.7f)
					{
						Destroyed = true;
						if (H_Achieves.AchValue[3].Get() < 10)
						{
							H_Achieves.AchValue[3] += 1;
							if (H_Achieves.AchValue[3].Get() >= 10)
							{
								H_Achieves.UnlockAchieve(3, true, false);
							}
						}
						for (int Count = 0; Count < Events.Singletone.NewEventsList.Length; Count++)
						{
								if (Events.Singletone.NewEventsList[Count].ENABLE.Get() == 1)
								{
									int StartTask = Events.Singletone.NewEventsList[Count].EXE.Get();
									for (int TaskCount = StartTask; TaskCount < Events.Singletone.NewEventsList[Count].SCR.Length; TaskCount++)
									{
										// Steps are scanned from the event's current index EXE,
										// skipping that first step if it is a WAIT step; the scan
										// stops at the first DO or WAIT step, or after
										// incrementing param_int_save of the first cmd 30 step
										// whose first int parameter equals this Fraction.
										if ((TaskCount == StartTask && !Events.Singletone.NewEventsList[Count].SCR[TaskCount].WAIT) || TaskCount != StartTask)
										{
											
											if (Events.Singletone.NewEventsList[Count].SCR[TaskCount].DO || Events.Singletone.NewEventsList[Count].SCR[TaskCount].WAIT)
											{
												break;
											}
											else if (Events.Singletone.NewEventsList[Count].SCR[TaskCount].cmd == 30 &&
													Fraction == Events.Singletone.NewEventsList[Count].SCR[TaskCount].param_int[0])
											{
												Events.Singletone.NewEventsList[Count].SCR[TaskCount].param_int_save++;
												break;
											}
										}
									}
								}
						}
					}
				}
			}
		}
	}
}
