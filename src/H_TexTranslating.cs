/*
 * Scrolls the main texture of this renderer's material by Speed units per second. Each offset
 * component is kept within -1 to 1 by stepping it back one whole unit, which leaves a repeating
 * texture looking the same.
 */
#region

using UnityEngine;

#endregion

public class H_TexTranslating : MonoBehaviour
{
	#region Public Fields

	public Vector2 Speed;

	#endregion

	#region Private Fields

	private Vector2 Offsetter;
	private Material MyMtrl;

	#endregion

	#region Private Methods

	private void Awake ()
	{
		Offsetter = new Vector2 (0, 0);
		// The material property returns this renderer's own instance, so other objects sharing the
		// material do not scroll.
		MyMtrl = GetComponent<Renderer> ().material;
		MyMtrl.SetTextureOffset ("_MainTex", Offsetter);
	}

	private void Update ()
	{
		Offsetter += Time.deltaTime * Speed;

		// For example, an offset y of 1.02 becomes 0.02.
		if (Offsetter.y > 1)
			Offsetter.y--;
		else if (Offsetter.y < -1)
			Offsetter.y++;

		if (Offsetter.x > 1)
			Offsetter.x--;
		else if (Offsetter.x < -1)
			Offsetter.x++;

		MyMtrl.SetTextureOffset ("_MainTex", Offsetter);
	}

	#endregion
}
