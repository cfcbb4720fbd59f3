/*
 * Presses the attached Button on Return or keypad Enter, unless an object in CheckItOver is active
 * or the button is not interactable.
 */
using UnityEngine;
using UnityEngine.UI;

public class Enter_key : MonoBehaviour 
{
	Button it;

	public GameObject[] CheckItOver;
	
	void Awake(){it = GetComponent<Button>();}
		
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
		{
			bool CanBeClicked = true;
			if(CheckItOver.Length > 0)
			{
				for(int i=0; i<CheckItOver.Length; i++)
				{
					if(CheckItOver[i].activeSelf)
					{
						CanBeClicked = false;
						break;
					}
				}
			}

			if(CanBeClicked)
			if(it.interactable) it.onClick.Invoke();
		}


	}
}
