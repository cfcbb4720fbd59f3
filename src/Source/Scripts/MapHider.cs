/*
 * Fades a tinted sprite as a point approaches it and deactivates the sprite when its alpha reaches
 * zero. The alpha is only ever lowered, never raised. Unless ManualSetAlpha is set before the
 * sprite is enabled, a coroutine checks the ship's position every frame; otherwise the caller
 * drives the fade through ManualUpdate.
 */
using UnityEngine;

using System.Collections;



[RequireComponent(typeof(SpriteRenderer))]
public class MapHider : MonoBehaviour
{
    public SpriteRenderer SpriteRenderer { get; private set; }
	public bool ManualSetAlpha { get; set; }

    private void Awake()
    {
        SpriteRenderer = GetComponent<SpriteRenderer>();

        SpriteRenderer.color = new Color(
            0.882f,
            0.862f,
            0.862f,
            1f);
    }

    private void OnEnable()
    {
		if (!ManualSetAlpha)
			StartCoroutine(AutoSetAlpha());
    }

	public void ManualUpdate(Vector3 coordCheck)
	{
		// The target alpha is 1 at distance 0.6 or more and 0 at distance 0.2 or less.
		float Dist = 1.5f - H_math.FindDistance3D(coordCheck, (this.transform.position)) * 2.5f;
		Dist = Mathf.Clamp01(1f - Dist);
		float COLORING = this.SpriteRenderer.color.a;
		
		// Alpha drops 0.3 per call until it reaches the target.
		if (COLORING > Dist)
		{
			COLORING -= 0.3f;
			if (COLORING <= 0f)
			{
				COLORING = 0f;
				
				this.gameObject.SetActive(false);
			}
			if (COLORING <= Dist) COLORING = Dist;

			SpriteRenderer.color = new Color(
				0.882f,
				0.862f,
				0.862f,
				COLORING);
		}
    }

    private IEnumerator AutoSetAlpha()
    {
        // The loop ends when the object is deactivated; OnEnable starts it again.
        while (gameObject.activeSelf)
        {
            SetAlphaByShip(transform.position);

            yield return null;
        }
    }

    public void SetAlphaByShip(Vector3 originPosition)
    {
        if (NewGlobalMap.singletone == null) return;
        // The target is 1 at distance 0.8 or more; at distance 0.3 it is 1 - 0.5*0.8 = 0.6, and
        // alpha drops straight to it.
        float Dist = 0.8f - H_math.FindDistance3D(NewGlobalMap.singletone.ShipPoint.position, originPosition);
        Dist *= 0.8f;
        Dist = Mathf.Clamp01(1f - Dist);

        float originalAlpha = this.SpriteRenderer.color.a;

        if (originalAlpha > Dist)
        {
            SpriteRenderer.color = new Color(
                0.882f,
                0.862f,
                0.862f,
                Dist);
        }

        if (Dist == 0f) this.gameObject.SetActive(false);
    }
}
