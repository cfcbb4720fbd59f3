// Stand-in for the Unity engine: GameObject (active state, components, tag, layer, Find).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool keep;
		internal bool _active = true, dying;
		internal bool placeholder, filled; // filled: made for an empty field of a component // stands for an object of the unwritten scene: it has the children and engine components asked of it
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public Transform transform => (Transform)comps[0];
		public GameObject gameObject => this;

		public GameObject(string name)
		{
			this.name = name;
			Player.Register(this);
			// Every object gets a RectTransform, where Unity gives a plain Transform to non-UI
			// objects.
			comps.Add(new RectTransform { go = this });
		}

		public bool activeSelf => _active;
		public bool activeInHierarchy => _active && !destroyed && !dying && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (_active == value) return;
			bool was = activeInHierarchy;
			_active = value;
			if (was != activeInHierarchy) Player.ActiveChanged(this, !was);
		}

		/// <summary>
		/// Matches the whole name only; Unity also takes a path such as parent/child.
		/// </summary>
		public static GameObject Find(string name) => Player.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Player.Objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		internal Component AddComponent(Type type, int depth = 0, bool fill = true)
		{
			if (typeof(Transform).IsAssignableFrom(type)) return transform;
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (typeof(Component).IsAssignableFrom(r.type) && !r.type.IsAbstract && comps.All(c => !r.type.IsInstanceOfType(c))) AddComponent(r.type, depth);
			var comp = (Component)Activator.CreateInstance(type, true);
			comp.go = this;
			comps.Add(comp);
			comp.fillDepth = depth;
			Player.Added(comp, fill);
			return comp;
		}

		public T GetComponent<T>()
		{
			foreach (var c in comps) if (c is T t && !c.destroyed) return t;
			// A placeholder makes a missing engine component on request, where Unity returns null.
			if (placeholder && typeof(T).Assembly == typeof(Object).Assembly && typeof(Component).IsAssignableFrom(typeof(T)) && !typeof(T).IsAbstract)
				return (T)(object)AddComponent(typeof(T));
			return default;
		}
		internal IEnumerable<GameObject> Tree(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			yield return this;
			foreach (Transform ch in transform.children.ToArray())
				foreach (var g in ch.gameObject.Tree(includeInactive)) yield return g;
		}
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>() => Tree(false).SelectMany(g => g.comps).Where(c => !c.destroyed).OfType<T>().ToArray();
	}
}
