/*
 * On Awake, registers itself and the black screen as singletons, fills TUT.singletone if empty,
 * hides every direct child, then re-enables the notification objects, calls the black screen,
 * shows the main menu and destroys Bokeh.
 */
using UnityEngine;

public class H_InterfacePresetup : MonoBehaviour 
{
	public static H_InterfacePresetup singletone;

	public H_blackScreen Blackscreen;
	public GameObject MainMenu;
	public GameObject Bokeh;
	public GameObject[] notyfy;
	public GameObject StarterUserUI;
	public GameObject Loader;
	public GameObject NewTutorial;
	void Awake ()
	{
		singletone = this;

		if (TUT.singletone == null)
		{
			TUT.singletone = NewTutorial.GetComponent<TUT>();
		}

		// Any notyfy objects or MainMenu among the children stay on, because they are reactivated
		// after this loop.
		for (int Count = 0; Count < transform.childCount; Count++)
		{
			transform.GetChild(Count).gameObject.SetActive(false);
		}
		for (int Count = 0; Count < notyfy.Length; Count++)
		{
			notyfy[Count].SetActive(true);
		}
		H_blackScreen.singletone = Blackscreen;
		H_blackScreen.CallBlackScreen(null);
		MainMenu.SetActive(true);
		Destroy(Bokeh.gameObject);
	}

	void Update ()
	{
	
	}
}
