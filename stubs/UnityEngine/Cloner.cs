// Stand-in for the Unity engine's Object.Instantiate: clones a whole hierarchy with its components'
// serialized fields (as Unity serializes them: public or [SerializeField] fields of serializable types;
// the stand-ins' own private state counts too). References into the original hierarchy are remapped
// to the clone's counterparts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			// Unity throws an ArgumentException with this message when the original is null; here
			// the error is only logged and null is returned.
			if (!original)
			{
				Debug.LogError("The Object you want to instantiate is null.");
				return null;
			}
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
				return CloneAsset(original);
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject clone = CloneTree(source, map);
			foreach (Component c in source.GetComponentsInChildren<Component>(true))
				if (!(c is Transform) && map.TryGetValue(c, out object copy))
					CopyFields(c, copy, map, 0);
			Transform t = clone.transform;
			t.localPosition = position ?? source.transform.position;
			t.localRotation = rotation ?? source.transform.rotation;
			clone.name = source.name + "(Clone)";
			// Made outside the scene, so nothing woke during the copy; now it joins the scene.
			clone.isAsset = false;
			if (clone.activeInHierarchy)
				Engine.PropagateActivation(clone, true);
			return original is Component ? (map.TryGetValue(original, out object component) ? (Object)component : null) : clone;
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
		{
			GameObject clone = new GameObject(source.name) { isAsset = true, isPlaceholder = source.isPlaceholder };
			clone.layer = source.layer;
			if (!source.activeSelf)
				clone.SetActive(false);
			map[source] = clone;
			Transform st = source.transform, ct = clone.transform;
			map[st] = ct;
			ct.localPosition = st.localPosition;
			ct.localRotation = st.localRotation;
			ct.localScale = st.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				Component copy = Engine.Create(c.GetType());
				if (copy == null)
					continue;
				Engine.Attach(clone, copy);
				map[c] = copy;
			}
			foreach (Transform child in st.children)
			{
				GameObject childClone = CloneTree(child.gameObject, map);
				childClone.transform.SetParent(ct, false);
				childClone.isAsset = false;
			}
			return clone;
		}

		static bool IsStandIn(Type type)
		{
			return Placeholders.IsStandInAssembly(type.Assembly);
		}

		// The fields Unity would serialize for this type and its bases (engine bookkeeping left out).
		static FieldInfo[] Fields(Type type)
		{
			if (fieldCache.TryGetValue(type, out FieldInfo[] fields))
				return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !Serializable(f.FieldType))
						continue;
					if (f.IsPublic || f.IsDefined(typeof(SerializeField), true) || IsStandIn(t))
						list.Add(f);
				}
			}
			fields = list.ToArray();
			fieldCache[type] = fields;
			return fields;
		}

		static bool Serializable(Type type)
		{
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
				return true;
			if (type.IsArray)
				return type.GetArrayRank() == 1 && Serializable(type.GetElementType());
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				return Serializable(type.GetGenericArguments()[0]);
			if (typeof(Delegate).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface || type.IsGenericType)
				return false;
			return type.IsValueType || type.IsDefined(typeof(SerializableAttribute), false);
		}

		static void CopyFields(object source, object target, Dictionary<object, object> map, int depth)
		{
			foreach (FieldInfo f in Fields(source.GetType()))
				f.SetValue(target, Copy(f.GetValue(source), map, depth));
			if (source is Behaviour sb)
				((Behaviour)target).enabled = sb.enabled;
		}

		static object Copy(object value, Dictionary<object, object> map, int depth)
		{
			// A null value stays null in the clone, whereas Unity's serializer gives a null
			// string, array, list or [Serializable] class field an empty or new default value.
			if (value == null)
				return null;
			if (value is Object o)
				return map.TryGetValue(o, out object mapped) ? mapped : o;
			Type type = value.GetType();
			// values as they are; nested data past Unity's depth limit shared
			if (type.IsValueType || value is string || depth > 7)
				return value;
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(Copy(array.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (value is IList list)
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in list)
					copy.Add(Copy(item, map, depth + 1));
				return copy;
			}
			// a [Serializable] class: copied field by field
			object clone = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
				? Activator.CreateInstance(type, true)
				: System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
			CopyFields(value, clone, map, depth + 1);
			return clone;
		}

		static Object CloneAsset(Object original)
		{
			Object clone = (Object)Activator.CreateInstance(original.GetType(), true);
			CopyFields(original, clone, new Dictionary<object, object>(ReferenceEqualityComparer.Instance), 0);
			clone.name = original.name + "(Clone)";
			return clone;
		}
	}
}
