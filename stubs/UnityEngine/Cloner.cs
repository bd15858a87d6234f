// Stand-in for the game engine (UnityEngine): Instantiate's deep copy of a GameObject tree
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Type = System.Type;
using Array = System.Array;
using UnityEngine.Events;

namespace UnityEngine
{
	static class Cloner
	{
		static readonly Assembly stubs = typeof(Object).Assembly;
		static Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
		{
			return Engine.Deferred(() =>
			{
				GameObject src = original as GameObject ?? ((Component)original).gameObject;
				Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
				List<Component> sources = new List<Component>();
				GameObject copy = Structure(src, null, map, sources);
				copy.name = src.name + "(Clone)";
				copy.tr.lp = position ?? src.tr.position;
				copy.tr.lr = position.HasValue ? rotation : src.tr.rotation;
				foreach (Component c in sources)
					foreach (FieldInfo f in Fields(c.GetType())) f.SetValue(map[c], Copy(f.GetValue(c), map));
				return map[original];
			});
		}

		static GameObject Structure(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> sources)
		{
			GameObject g = new GameObject(src.name);
			if (src.tr is RectTransform) g.tr.ReplaceWith(new RectTransform());
			g.active = src.active;
			g.layer = src.layer;
			map[src] = g;
			map[src.tr] = g.tr;
			g.tr.lp = src.tr.lp; g.tr.lr = src.tr.lr; g.tr.ls = src.tr.ls;
			if (parent != null)
			{
				g.tr.parentT = parent;
				parent.children.Add(g.tr);
			}
			foreach (Component c in src.comps)
			{
				if (c is Transform) continue;
				Component n = (Component)System.Activator.CreateInstance(c.GetType(), true);
				if (c is Behaviour) ((Behaviour)n).isEnabled = ((Behaviour)c).isEnabled;
				map[c] = n;
				sources.Add(c);
				g.Attach(n);
			}
			foreach (Transform t in src.tr.children) Structure(t.go, g.tr, map, sources);
			return g;
		}

		/// <summary>Stand-in types copy all fields; script types only what the engine serializes.</summary>
		static FieldInfo[] Fields(Type type)
		{
			FieldInfo[] r;
			if (fieldCache.TryGetValue(type, out r)) return r;
			List<FieldInfo> l = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Declared))
					if (t.Assembly == stubs || Serialized(f)) l.Add(f);
			return fieldCache[type] = l.ToArray();
		}

		static bool Serialized(FieldInfo f)
		{
			return (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(System.NonSerializedAttribute), false) && !f.IsInitOnly && SerializableType(f.FieldType);
		}

		static bool SerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (typeof(System.Delegate).IsAssignableFrom(t)) return false;
			if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
			return t.Assembly == stubs || Plain(t);
		}

		/// <summary>A [Serializable] class or struct of the project (not of the runtime library).</summary>
		static bool Plain(Type t)
		{
			return t.IsDefined(typeof(System.SerializableAttribute), false) && !t.IsAbstract && t.Assembly != typeof(object).Assembly && !(t.Namespace ?? "").StartsWith("System");
		}

		static object Copy(object v, Dictionary<Object, Object> map)
		{
			if (v == null) return null;
			Object o = v as Object;
			if ((object)o != null)
			{
				Object n;
				return map.TryGetValue(o, out n) ? n : o;
			}
			UnityEvent ev = v as UnityEvent;
			// Every listener is carried over and moved onto the copies. In Unity, only listeners
			// set in the inspector survive Instantiate, and those added with AddListener are
			// dropped.
			if (ev != null) return ev.Clone(map);
			Type t = v.GetType();
			// A struct is returned as it is, so an Object reference inside a serializable struct
			// still points at the original. Unity moves such references onto the copies.
			if (t.IsValueType || v is string) return v;
			Array a = v as Array;
			if (a != null)
			{
				if (a.Rank != 1) return a.Clone();
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)System.Activator.CreateInstance(t);
				foreach (object e in (IList)v) n.Add(Copy(e, map));
				return n;
			}
			if (!Plain(t)) return v;
			object c = t.GetConstructor(Declared & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
				? System.Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			foreach (FieldInfo f in Fields(t)) f.SetValue(c, Copy(f.GetValue(v), map));
			return c;
		}
	}
}
