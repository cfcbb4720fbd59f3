/*
 * Fades the map title background at 0.18 and its text at 0.20 alpha per second, and deactivates
 * this object once the background alpha reaches zero.
 */
using UnityEngine;

public class Map_title_hider : MonoBehaviour {
	
	void Update () {
        Color col = NEW_UI_aditional.singletne.Map_title_bg.color;
        col.a -= 0.18f * Time.deltaTime;
        NEW_UI_aditional.singletne.Map_title_bg.color = col;

        if (col.a <= 0)
        {
            this.gameObject.SetActive(false);
        }

        col = NEW_UI_aditional.singletne.Map_title_text.color;
        col.a -= 0.20f * Time.deltaTime;
        NEW_UI_aditional.singletne.Map_title_text.color = col;
        
	}
}
