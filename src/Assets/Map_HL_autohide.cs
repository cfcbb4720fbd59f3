/*
 * Fades a highlight sprite out: OnEnable restores full alpha, and Update lowers it by 0.2 per
 * second, so the object deactivates itself about five seconds later.
 */
using UnityEngine;

public class Map_HL_autohide : MonoBehaviour {

    public SpriteRenderer my;
	
	void Start () {
	
	}

    void OnEnable()
    {
        Color col = my.color;
        col.a = 1;
        my.color = col;
    }
	
	void Update () {
        Color col = my.color;
        col.a -= Time.deltaTime * 0.2f;
        if (col.a < 0)
        {
            col.a = 0;
        }
        if (col.a == 0)
        {
            this.gameObject.SetActive(false);
        }
        my.color = col;
	}
}
