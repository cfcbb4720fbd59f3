// Stand-in for the Unity engine: UnityEngine.Object with Unity's null after Destroy, Destroy, Find and Instantiate.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string _name = "";
		internal bool destroyed;
		public virtual string name { get => _name; set => _name = value; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;
		public override bool Equals(object o) => o is null ? destroyed : ReferenceEquals(this, o);
		public override int GetHashCode() => base.GetHashCode();
		/// <summary>
		/// Unity's ToString gives the full type name with its namespace, as in "Cube
		/// (UnityEngine.GameObject)"; this stub gives only the short name.
		/// </summary>
		public override string ToString() => name + " (" + GetType().Name + ")";

		public static void Destroy(Object obj, float t = 0f) { if (!(obj is null)) Player.ScheduleDestroy(obj, Time.time + t); }
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) { if (!(obj is null)) Player.DestroyNow(obj, true); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keep = true;
		}

		public static T FindObjectOfType<T>() where T : Object => Player.Components(false).OfType<T>().FirstOrDefault();
		public static Object[] FindObjectsOfType(Type type) => Player.TypedArray(type, Player.Components(false).Where(type.IsInstanceOfType));

		public static T Instantiate<T>(T original) where T : Object => (T)Player.Clone(original, null, false, default, default);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Player.Clone(original, null, true, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Player.Clone(original, parent, true, position, rotation);

		internal Object CloneRaw() => (Object)MemberwiseClone();
	}
}
