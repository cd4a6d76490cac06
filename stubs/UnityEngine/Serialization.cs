// Stand-in for Unity's serializer as Instantiate uses it, written for this project; not Unity's
// code. A field is copied when Unity would serialize it: public (or [SerializeField]), not static,
// readonly or [NonSerialized], of a serializable type. References to objects inside the cloned
// hierarchy are pointed at the clones; other references stay.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Serialization
	{
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		static bool IsPlainType(Type t)
		{
			// Any struct in this namespace counts as plain and is copied whole, unlike Unity,
			// which serializes only certain built-in structs.
			return t.IsPrimitive || t.IsEnum || t == typeof(string)
				|| (t.IsValueType && t.Namespace == "UnityEngine");
		}

		internal static bool IsSerializable(Type t, bool inCollection = false)
		{
			if (IsPlainType(t) || typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
				return !inCollection && t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), true);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return !inCollection && IsSerializable(t.GetGenericArguments()[0], true);
			return !t.IsAbstract && !t.IsInterface && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t)
				&& t.IsDefined(typeof(SerializableAttribute), false);
		}

		internal static FieldInfo[] Fields(Type type)
		{
			FieldInfo[] result;
			if (fieldCache.TryGetValue(type, out result))
				return result;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool marked = f.IsPublic || f.IsDefined(typeof(SerializeField), false);
					if (marked && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && IsSerializable(f.FieldType))
						list.Add(f);
				}
			result = list.ToArray();
			fieldCache[type] = result;
			return result;
		}

		/// <summary>Serialized strings, arrays, lists and classes are never null in Unity.</summary>
		internal static void FillDefaults(object target, int depth = 0)
		{
			if (depth > 7 || target is Component && !(target is MonoBehaviour))
				return;
			foreach (FieldInfo f in Fields(target.GetType()))
			{
				if (f.GetValue(target) != null || typeof(Object).IsAssignableFrom(f.FieldType))
					continue;
				Type t = f.FieldType;
				if (t == typeof(string))
					f.SetValue(target, string.Empty);
				else if (t.IsArray)
					f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
				else if (!t.IsValueType && t != typeof(string))
				{
					object value = Activator.CreateInstance(t, true);
					if (!t.IsGenericType)
						FillDefaults(value, depth + 1);
					f.SetValue(target, value);
				}
			}
		}

		internal static object Copy(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null)
				return null;
			if (value is Object uo)
			{
				Object mapped;
				return map.TryGetValue(uo, out mapped) ? mapped : value;
			}
			Type t = value.GetType();
			if (IsPlainType(t))
				return value;
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(Copy(array.GetValue(i), map, depth), i);
				return copy;
			}
			if (value is IList list && t.IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in list)
					copy.Add(Copy(item, map, depth));
				return copy;
			}
			// Nested objects past this depth are copied as null, a shallower limit than Unity's
			// ten levels.
			if (depth > 7)
				return null;
			object result = Activator.CreateInstance(t, true);
			CopyFields(value, result, map, depth + 1);
			return result;
		}

		internal static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in Fields(from.GetType()))
				f.SetValue(to, Copy(f.GetValue(from), map, depth));
		}
	}

	internal static class Cloner
	{
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = null;
			Engine.BuildThenWake(() =>
			{
				root = CloneTree(source, null, map);
				root.name = source.name + "(Clone)";
				if (position.HasValue)
				{
					root.transform.localPosition = position.Value;
					root.transform.localRotation = rotation.Value;
				}
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Key is Component c && !(c is Transform))
					{
						Serialization.CopyFields(c, pair.Value, map, 0);
						if (c is Behaviour b)
							((Behaviour)pair.Value).enabled = b.enabled;
					}
			});
			Object result;
			return original is GameObject ? root : (map.TryGetValue(original, out result) ? result : null);
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name);
			map[source] = go;
			map[source.transform] = go.transform;
			go.tag = source.tag;
			go.layer = source.layer;
			go.activeSelfFlag = source.activeSelfFlag;
			go.transform.SetParentKeepingNothing(parent);
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
				if (!(c is Transform) && !c.destroyed)
				{
					Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
					go.Attach(copy);
					map[c] = copy;
				}
			foreach (Transform child in source.transform.children.ToArray())
				CloneTree(child.gameObject, go.transform, map);
			return go;
		}
	}
}
