/*
 * Pulses a blue tint on this Image while aligntdTo is active and makes it fully transparent
 * otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class CategoryHlight : MonoBehaviour {

	public GameObject aligntdTo;

	Image myself;
	float timer;

	// Use this for initialization
	void Start () {
		myself = GetComponent<Image>();
	}

	void OnEnable(){
		timer = UnityEngine.Random.Range(2.0f,3.3f);
	}

	// Update is called once per frame
	void Update () {
		if (aligntdTo.activeSelf){
			timer += Time.deltaTime;
			if (timer > H_math.PI2)
				timer -= H_math.PI2;
			// cos minus 0.5, doubled, ranges from -3 to 1, so after clamping the tint shows for
			// about a third of each 2π-second cycle.
			float alfa = (H_math.RADcos(timer) - 0.5f) * 2;
			if (alfa < 0) alfa = 0;
			myself.color = new Color(0, 0.27f, 1.1f, alfa);
		}else
			myself.color = Color.white * 0;
	}
}
