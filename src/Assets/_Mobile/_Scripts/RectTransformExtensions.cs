/*
 * Makes a UI element inert: Selectables lose interactable and Graphics lose raycastTarget, on this
 * object alone or also on its active children; a missing component arrives as null and is skipped.
 */
using UnityEngine;
using UnityEngine.UI;

public static class RectTransformExtensions
{
	public static void MakeNonInteractable(this RectTransform rectTransform, bool includeChildren)
	{
		Selectable[] selectables = includeChildren ? rectTransform.GetComponentsInChildren<Selectable>() : new Selectable[] { rectTransform.GetComponent<Selectable>() };
		foreach (Selectable selectable in selectables)
			if (selectable != null)
				selectable.interactable = false;
		Graphic[] graphics = includeChildren ? rectTransform.GetComponentsInChildren<Graphic>() : new Graphic[] { rectTransform.GetComponent<Graphic>() };
		foreach (Graphic graphic in graphics)
			if (graphic != null)
				graphic.raycastTarget = false;
	}
}
