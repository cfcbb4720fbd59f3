/*
 * GameObject helpers: GetWorldRect spans a RectTransform's world corners 0 (bottom-left) and 2
 * (top-right); IsPrefabRuntime walks up to the root and reports it switched on yet inactive in the
 * hierarchy.
 */
using UnityEngine;

public static class GameObjectExtensions
{
	public static bool GetActive(this GameObject go)
	{
		return go.activeSelf;
	}

	public static Rect GetWorldRect(this GameObject go)
	{
		Vector3[] corners = new Vector3[4];
		go.GetComponent<RectTransform>().GetWorldCorners(corners);
		return new Rect(corners[0].x, corners[0].y, corners[2].x - corners[0].x, corners[2].y - corners[0].y);
	}

	public static bool IsPrefabRuntime(this GameObject go)
	{
		Transform root = go.transform;
		while (root.parent != null)
			root = root.parent;
		return root.gameObject.activeSelf && !root.gameObject.activeInHierarchy; //ассет префаба: корень включён, но не в сцене
	}
}
