// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour (lifecycle run by Player, coroutines).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started;
		internal int fillDepth;
		public GameObject gameObject => go;
		public Transform transform => go?.transform;
		public override string name { get => go?.name; set { if (go != null) go.name = value; } }
		public string tag { get => go.tag; set => go.tag = value; }
		public T GetComponent<T>() => go.GetComponent<T>();
		public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled
		{
			get => _enabled;
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (awoken && go != null && go.activeInHierarchy && this is MonoBehaviour mb) Player.Call(mb, value ? Player.OnEnable : Player.OnDisable);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) => Player.StartCoroutine(this, routine);
		public Coroutine StartCoroutine(string methodName)
		{
			var m = Player.Method(GetType(), methodName);
			// A method name that is not found gives null here without any message, whereas Unity
			// logs an error that the coroutine couldn't be started.
			return m == null ? null : StartCoroutine((IEnumerator)m.Invoke(this, null));
		}
		public void StopCoroutine(IEnumerator routine) => Player.StopCoroutines(c => c.routine == routine);
		public void StopCoroutine(Coroutine routine) => Player.StopCoroutines(c => c == routine);
	}
}
