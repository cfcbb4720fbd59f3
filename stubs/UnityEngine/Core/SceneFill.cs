// Stand-in for the Unity engine: the serializer's part - defaults of serialized fields (the unwritten scene), Instantiate's copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	static class SceneFill
	{
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Assembly engine = typeof(Object).Assembly;
		static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static IEnumerable<FieldInfo> Serialized(Type t)
		{
			for (; t != null && t != typeof(object) && t.Assembly != engine; t = t.BaseType)
				foreach (var f in t.GetFields(All))
					if (!f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
						yield return f;
		}
		static bool Plain(Type t) => t.IsClass && t.Assembly != typeof(object).Assembly && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
			&& t != typeof(string) && !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(All & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null;

		// Unity's serializer defaults for a new component's fields still null
		internal static void Fill(Component c)
		{
			// In Unity, the serializer leaves an unassigned object reference null; this stub
			// instead fills such fields with loaded resources, placeholder children or components,
			// and Unity does none of that.
			if (!(c is MonoBehaviour) || c.GetType().Assembly == engine || c.fillDepth > 3) return;
			foreach (var f in Serialized(c.GetType()))
				if (f.GetValue(c) is null) f.SetValue(c, Default(f.FieldType, c, f.Name, 0));
		}
		static object Default(Type t, Component owner, string name, int level)
		{
			if (t == typeof(string)) return "";
			if (t.IsArray) return t.GetArrayRank() == 1 ? Array.CreateInstance(t.GetElementType(), 0) : null;
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
			if (Plain(t))
			{
				if (level >= 5) return null;
				var o = Activator.CreateInstance(t, true);
				foreach (var f in Serialized(t))
					if (f.GetValue(o) is null && !typeof(Object).IsAssignableFrom(f.FieldType)) f.SetValue(o, Default(f.FieldType, null, f.Name, level + 1));
				return o;
			}
			if (owner == null) return null;
			// Unity leaves an unassigned asset field null; this stub loads a resource named after
			// the field.
			if (t == typeof(Sprite) || t == typeof(Material) || t == typeof(AudioClip) || t == typeof(Texture2D) || t == typeof(Texture)) return Resources.Load(name, t); // blank art
			if (t == typeof(GameObject) || t == typeof(Transform) || t == typeof(RectTransform))
			{
				var g = Child(owner.transform, name, true);
				return t == typeof(GameObject) ? (object)g : g.transform;
			}
			if (!typeof(Component).IsAssignableFrom(t)) return null;
			if (t.Assembly != engine)
			{
				if (Player.RuntimeTypes.Any(r => r.IsAssignableFrom(t))) return null; // set only while the game runs
				var existing = Player.Components(true).FirstOrDefault(c => t.IsInstanceOfType(c) && !c.gameObject.filled);
				if (existing != null) return existing;
			}
			if (t.IsAbstract || t.ContainsGenericParameters || owner.fillDepth >= 3) return null;
			// A Unity component field left unassigned stays null; this stub adds a new component
			// on a placeholder child.
			return Child(owner.transform, name, true).AddComponent(t, owner.fillDepth + 1);
		}
		internal static GameObject Child(Transform parent, string name, bool filled = false)
		{
			var g = new GameObject(name) { placeholder = true, filled = filled };
			g.transform.SetParent(parent, false);
			return g;
		}

		// Instantiate: a copied component's references into the source's hierarchy point into the clone's
		internal static void Remap(object o, Dictionary<Object, Object> map, int level = 0)
		{
			for (var t = o.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(All))
					if (!f.FieldType.IsPrimitive && !f.FieldType.IsEnum && f.FieldType != typeof(string) && !f.IsLiteral && !(f.IsStatic))
						f.SetValue(o, Copy(f.GetValue(o), map, level));
		}
		static object Copy(object v, Dictionary<Object, Object> map, int level)
		{
			switch (v)
			{
				case null: return null;
				case Object u: return map.TryGetValue(u, out var m) ? m : u;
				// Unity's Instantiate copies a UnityEvent's persistent listeners; this stub gives
				// the clone a fresh event with none.
				case Events.UnityEventBase e: return Activator.CreateInstance(e.GetType(), true);
				case Array a when a.Rank == 1:
					var na = (Array)a.Clone();
					if (!a.GetType().GetElementType().IsPrimitive) for (int i = 0; i < na.Length; i++) na.SetValue(Copy(a.GetValue(i), map, level), i);
					return na;
				case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
					var nl = (IList)Activator.CreateInstance(v.GetType());
					foreach (var x in l) nl.Add(Copy(x, map, level));
					return nl;
			}
			var t = v.GetType();
			if (level < 4 && t.IsClass && !typeof(Delegate).IsAssignableFrom(t) && (t.Assembly == engine || Plain(t)))
			{
				var n = memberwise.Invoke(v, null);
				Remap(n, map, level + 1);
				return n;
			}
			return v;
		}
	}
}
