// Stands in for the Unity engine: serialized fields, the inspector's references (Inspector) and Instantiate's deep copy (Cloner).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Serialized
	{
		const BindingFlags Flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static Dictionary<Type, FieldInfo[]> dictFields = new Dictionary<Type, FieldInfo[]>();

		// The fields Unity serializes: public or [SerializeField], not static, readonly or [NonSerialized], of a serializable type.
		internal static FieldInfo[] Fields(Type type)
		{
			if (dictFields.TryGetValue(type, out FieldInfo[] arr)) return arr;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Flags))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && CanSerialize(f.FieldType, false))
						list.Add(f);
			return dictFields[type] = list.ToArray();
		}

		internal static bool CanSerialize(Type t, bool bElement)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (!bElement && t.IsArray && t.GetArrayRank() == 1) return CanSerialize(t.GetElementType(), true);
			if (!bElement && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return CanSerialize(t.GetGenericArguments()[0], true);
			if (t.IsGenericType || t.IsAbstract || t.IsInterface || t.IsArray) return false;
			return t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");
		}
	}

	// The inspector stand-in: null serialized reference fields get a child object named after the field.
	internal static class Inspector
	{
		const int MaxDepth = 3;

		internal static void Fill(Component c, int nDepth)
		{
			Type type = c.GetType();
			foreach (FieldInfo f in Serialized.Fields(type))
			{
				if (f.GetValue(c) != null) continue;
				Type ft = f.FieldType;
				if (ft == typeof(string)) f.SetValue(c, "");
				else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
				else if (ft.IsGenericType) f.SetValue(c, Activator.CreateInstance(ft));
				else if (nDepth < MaxDepth && !f.IsDefined(typeof(HideInInspector), false))
				{
					// Unlike Unity, which leaves these null: a component added by hand is depth 0
					// and each one made for a field is one deeper, so only depths 0 to 2 get
					// references and those at depth 3 keep nulls; a field whose type the holding
					// component itself is stays null too.
					if (ft == typeof(GameObject)) f.SetValue(c, Child(c, f.Name).gameObject);
					else if (ft == typeof(Transform) || ft == typeof(RectTransform)) f.SetValue(c, Child(c, f.Name));
					else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && !ft.IsAssignableFrom(type))
						f.SetValue(c, Child(c, f.Name).gameObject.AddComponent(ft, nDepth + 1));
				}
			}
		}

		static Transform Child(Component c, string strName)
		{
			GameObject go = new GameObject(strName);
			go.transform.SetParent(c.transform, false);
			return go.transform;
		}
	}

	// Instantiate: copies a GameObject tree with its components' serialized fields, re-pointing references inside the tree.
	internal static class Cloner
	{
		static readonly HashSet<string> setSkip = new HashSet<string> { "tfParent", "listChildren", "bAwake", "bOn", "bStarted" };

		internal static Dictionary<object, object> Clone(GameObject original)
		{
			Dictionary<object, object> dictMap = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> listPairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CloneTree(original, null, dictMap, listPairs);
			root.name = original.name + "(Clone)";
			foreach (var kv in listPairs) CopyFields(kv.Key, kv.Value, dictMap);
			root.bActiveSelf = original.bActiveSelf;
			foreach (var kv in listPairs)
				if (kv.Value is MonoBehaviour mb) Engine.listBehaviours.Add(mb);
			Engine.Refresh(root);
			return dictMap;
		}

		static GameObject CloneTree(GameObject original, GameObject parent, Dictionary<object, object> dictMap, List<KeyValuePair<Component, Component>> listPairs)
		{
			GameObject go = new GameObject(original.name);
			go.bActiveSelf = parent != null && original.bActiveSelf;
			dictMap[original] = go;
			if (parent != null)
			{
				go.transform.tfParent = parent.transform;
				parent.transform.listChildren.Add(go.transform);
			}
			foreach (Component c in original.listComponents)
			{
				if (c.bDestroyed) continue;
				Component copy = c is Transform ? go.transform : (Component)Activator.CreateInstance(c.GetType(), true);
				if (!(c is Transform))
				{
					copy.go = go;
					go.listComponents.Add(copy);
				}
				dictMap[c] = copy;
				listPairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in original.transform.listChildren)
				if (!child.bDestroyed) CloneTree(child.go, go, dictMap, listPairs);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> dictMap)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				if (t.Assembly != typeof(Object).Assembly) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!setSkip.Contains(f.Name)) f.SetValue(to, Map(f.GetValue(from), dictMap));
			}
			if (from.GetType().Assembly != typeof(Object).Assembly)
				foreach (FieldInfo f in Serialized.Fields(from.GetType()))
					f.SetValue(to, Map(f.GetValue(from), dictMap));
		}

		static object Map(object value, Dictionary<object, object> dictMap)
		{
			if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
			if (value is Object o) return dictMap.TryGetValue(o, out object copy) ? copy : o;
			if (value is Array arr)
			{
				Array arrNew = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) arrNew.SetValue(Map(arr.GetValue(i), dictMap), i);
				return arrNew;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList listNew = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) listNew.Add(Map(item, dictMap));
				return listNew;
			}
			if (value.GetType().IsValueType || !Serialized.CanSerialize(value.GetType(), true)) return value;
			object objNew = Activator.CreateInstance(value.GetType(), true);
			foreach (FieldInfo f in Serialized.Fields(value.GetType())) f.SetValue(objNew, Map(f.GetValue(value), dictMap));
			return objNew;
		}
	}
}
