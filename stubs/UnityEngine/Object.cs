// Stand-in for the Unity engine: UnityEngine.Object (identity, Unity's null for destroyed objects, Instantiate, Destroy, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		[NonSerialized] internal int id = ++lastId;
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string m_Name = "";

		public virtual string name { get => m_Name; set => m_Name = value ?? ""; }
		public int GetInstanceID() => id;
		public override string ToString() => name + " (" + GetType().FullName + ")";
		public override bool Equals(object o) => ReferenceEquals(this, o) || o == null && Dead(this);
		public override int GetHashCode() => id;

		internal static bool Dead(Object o) => (object)o == null || o.destroyed;
		public static bool operator ==(Object x, Object y) => Dead(x) ? Dead(y) : !Dead(y) && ReferenceEquals(x, y);
		public static bool operator !=(Object x, Object y) => !(x == y);
		public static implicit operator bool(Object exists) => !Dead(exists);

		// Non-GameObject assets (materials, textures...) are copied member by member.
		internal virtual Object CloneObject() { var c = (Object)MemberwiseClone(); c.id = ++lastId; return c; }

		public static Object Instantiate(Object original)
		{
			if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			return Cloner.Clone(original);
		}

		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t)
		{
			if (!Dead(obj)) Host.destroys.Add(new KeyValuePair<Object, double>(obj, Time.now + t));
		}

		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keep = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (var go in Host.objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) return go;
				foreach (var c in go.components)
					if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			}
			return null;
		}
	}

	public class ScriptableObject : Object { }

	// Instantiate: copies a GameObject tree with its components and serialized fields; references into the tree are re-pointed.
	static class Cloner
	{
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		static readonly Assembly engine = typeof(Object).Assembly;

		public static Object Clone(Object original)
		{
			var srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null)
			{
				// MemberwiseClone is a shallow copy, so reference fields are shared with the
				// original, non-serialized ones included. Unity copies only serialized data into
				// the new object. Material overrides CloneObject with its own copy constructor.
				var copy = original.CloneObject();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>();
			Host.suspend++;
			GameObject root;
			try
			{
				root = CopyTree(srcGo, null, map);
				foreach (var pair in new List<KeyValuePair<object, object>>(map))
					if (pair.Key is Component c && !(c is Transform))
						CopyFields(c, (Component)pair.Value, map);
				root.name = srcGo.name + "(Clone)";
			}
			finally { Host.suspend--; }
			Host.Refresh(root);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name, false);
			go.tag = src.tag; go.layer = src.layer; go.m_Active = src.m_Active;
			map[src] = go;
			var t = go.transform;
			map[src.transform] = t;
			if (parent != null) t.Attach(parent);
			t.m_LocalPosition = src.transform.m_LocalPosition;
			t.m_LocalRotation = src.transform.m_LocalRotation;
			t.m_LocalScale = src.transform.m_LocalScale;
			foreach (var c in src.components)
				if (!(c is Transform) && !c.destroyed) map[c] = go.AddComponent(c.GetType());
			foreach (var child in src.transform.children.ToArray()) CopyTree(child.gameObject, t, map);
			return go;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			foreach (var f in Fields(from.GetType()))
			{
				var v = Copy(f.GetValue(from), f.FieldType, map, out bool ok);
				if (ok) f.SetValue(to, v);
			}
		}

		// The fields Unity would serialize: public or [SerializeField], not static/readonly/[NonSerialized], of a serializable kind.
		// Fields declared by the engine stand-in itself are serialized unless [NonSerialized].
		internal static FieldInfo[] Fields(Type type)
		{
			if (fieldCache.TryGetValue(type, out var fs)) return fs;
			var list = new List<FieldInfo>();
			for (var t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized) continue;
					bool own = t.Assembly == engine;
					if (!own && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					if (own || Serializable(f.FieldType)) list.Add(f);
				}
			return fieldCache[type] = list.ToArray();
		}

		internal static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			if (t.IsValueType) return t.Assembly == engine || t.IsSerializable;
			return t.IsClass && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !t.IsAbstract && !typeof(IDictionary).IsAssignableFrom(t);
		}

		static object Copy(object v, Type type, Dictionary<object, object> map, out bool ok)
		{
			ok = true;
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			var vt = v.GetType();
			if (vt.IsValueType || v is string) return v;
			if (v is Delegate || v is IDictionary) { ok = false; return null; }
			if (v is Array arr && vt.GetArrayRank() == 1)
			{
				var et = vt.GetElementType();
				var copy = Array.CreateInstance(et, arr.Length);
				for (int i = 0; i < arr.Length; i++) copy.SetValue(Copy(arr.GetValue(i), et, map, out _), i);
				return copy;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				var et = vt.GetGenericArguments()[0];
				var list = (IList)Activator.CreateInstance(vt);
				foreach (var e in (IList)v) list.Add(Copy(e, et, map, out _));
				return list;
			}
			if (vt.IsSerializable && vt.IsClass)
			{
				var copy = Activator.CreateInstance(vt, true);
				CopyFields(v, copy, map);
				return copy;
			}
			ok = false;
			return null;
		}
	}
}
