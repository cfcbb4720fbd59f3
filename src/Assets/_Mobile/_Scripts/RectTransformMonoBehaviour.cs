/*
 * Caches its RectTransform in Awake; the property also fetches it lazily, so it works when read
 * before Awake.
 */
using UnityEngine;

public class RectTransformMonoBehaviour : MonoBehaviour
{
	private RectTransform rectTransform;

	public RectTransform RectTransform
	{
		get
		{
			if (rectTransform == null)
				rectTransform = GetComponent<RectTransform>();
			return rectTransform;
		}
	}

	protected virtual void Awake()
	{
		rectTransform = GetComponent<RectTransform>();
	}
}
