// Stands in for the Unity engine: the object model (Object, GameObject, Component, Transform, assets).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool bDestroyed;
		string strName = "";

		public virtual string name { get { return strName; } set { strName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.bDestroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool bA = IsNull(a), bB = IsNull(b);
			if (bA || bB) return bA && bB;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name; }

		public static void Destroy(Object obj)
		{
			if (!IsNull(obj)) Engine.listDestroy.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// Marks the root of the object's tree; Unity accepts only root objects here and warns
			// for others.
			if (go != null) go.transform.root.gameObject.bKeep = true;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Clone(original as GameObject ?? (original as Component).gameObject)[original];
		}
	}

	public class GameObject : Object
	{
		internal List<Component> listComponents = new List<Component>();
		internal bool bActiveSelf = true;
		internal bool bAsset;
		internal bool bKeep;
		Transform tf;

		public GameObject(string name)
		{
			this.name = name;
			// Each object gets a RectTransform here, so casts such as Graphic.rectTransform always
			// succeed; Unity gives a new object a plain Transform.
			tf = new RectTransform();
			tf.go = this;
			listComponents.Add(tf);
			Engine.listObjects.Add(this);
		}

		public Transform transform { get { return tf; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return bActiveSelf; } }
		public bool activeInHierarchy { get { return bActiveSelf && (tf.tfParent == null || tf.tfParent.go.activeInHierarchy); } }
		internal bool isAsset { get { return tf.root.go.bAsset; } }
		internal bool isLive { get { return !bDestroyed && !isAsset; } }

		public void SetActive(bool value)
		{
			if (bActiveSelf == value) return;
			bActiveSelf = value;
			Engine.Refresh(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) { return AddComponent(type, 0); }
		internal Component AddComponent(Type type, int nDepth)
		{
			if (type == typeof(Transform) || type == typeof(RectTransform)) return tf;
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0, nDepth);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			listComponents.Add(c);
			Inspector.Fill(c, nDepth);
			if (c is MonoBehaviour mb && isLive) Engine.Attach(mb);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in listComponents)
				if (!c.bDestroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in listComponents)
				if (!c.bDestroyed && c is T t) list.Add(t);
			return list.ToArray();
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, bool bInactive, List<T> list)
		{
			if (!bInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.listComponents)
				if (!c.bDestroyed && c is T t) list.Add(t);
			foreach (Transform child in go.tf.listChildren)
				Collect(child.go, bInactive, list);
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go?.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
	}

	public class Behaviour : Component
	{
		internal bool bEnabled = true;
		public bool enabled
		{
			get { return bEnabled; }
			set
			{
				if (bEnabled == value) return;
				bEnabled = value;
				if (this is MonoBehaviour && go != null) Engine.Refresh(go);
			}
		}
	}

	public class Transform : Component
	{
		internal Transform tfParent;
		internal List<Transform> listChildren = new List<Transform>();
		Vector3 vLocalPosition;
		Vector3 vLocalScale = Vector3.one;
		Quaternion qLocalRotation = Quaternion.identity;

		public Vector3 localPosition { get { return vLocalPosition; } set { vLocalPosition = value; } }
		public Vector3 localScale { get { return vLocalScale; } set { vLocalScale = value; } }
		public Quaternion localRotation { get { return qLocalRotation; } set { qLocalRotation = value; } }
		internal Vector3 lossyScale { get { return tfParent == null ? vLocalScale : Vector3.Scale(tfParent.lossyScale, vLocalScale); } }
		public Vector3 position
		{
			// Parent rotations are left out: the world position is the parent's position plus the
			// local position scaled by the parent's lossy scale, where Unity also rotates it by
			// the parents.
			get { return tfParent == null ? vLocalPosition : tfParent.position + Vector3.Scale(tfParent.lossyScale, vLocalPosition); }
			set { vLocalPosition = tfParent == null ? value : Vector3.Unscale(value - tfParent.position, tfParent.lossyScale); }
		}

		public Transform parent { get { return tfParent; } }
		internal Transform root { get { Transform t = this; while (t.tfParent != null) t = t.tfParent; return t; } }

		public void SetParent(Transform parent) { SetParent(parent, true); }
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Vector3 vPos = position, vScale = lossyScale;
			bool bWasActive = go.activeInHierarchy;
			tfParent?.listChildren.Remove(this);
			tfParent = parent;
			parent?.listChildren.Add(this);
			if (worldPositionStays)
			{
				vLocalScale = parent == null ? vScale : Vector3.Unscale(vScale, parent.lossyScale);
				position = vPos;
			}
			if (bWasActive != go.activeInHierarchy) Engine.Refresh(go);
		}

		public Transform Find(string n)
		{
			string[] arr = n.Split('/');
			Transform t = this;
			foreach (string s in arr)
			{
				Transform found = null;
				foreach (Transform c in t.listChildren)
					if (c.go.name == s && !c.bDestroyed) { found = c; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}
	}

	public class RectTransform : Transform
	{
		public enum Axis { Horizontal, Vertical }

		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
		public Vector2 anchoredPosition
		{
			// Anchors play no part, so the offsets too are measured from the local position; in
			// Unity the anchored position is the pivot's offset from the anchor reference point.
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
		public Vector2 offsetMin
		{
			get { return anchoredPosition - Vector2.Scale(sizeDelta, pivot); }
			set { Vector2 d = value - offsetMin; sizeDelta = sizeDelta - d; anchoredPosition = anchoredPosition + Vector2.Scale(d, Vector2.one - pivot); }
		}
		public Vector2 offsetMax
		{
			get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); }
			set { Vector2 d = value - offsetMax; sizeDelta = sizeDelta + d; anchoredPosition = anchoredPosition + Vector2.Scale(d, pivot); }
		}
		/// <summary>
		/// Width and height are sizeDelta with x and y at 0; in Unity x and y are minus pivot times
		/// size, and split anchors add the parent's size.
		/// </summary>
		public Rect rect { get { return new Rect { width = sizeDelta.x, height = sizeDelta.y }; } }
		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			Vector2 s = sizeDelta;
			if (axis == Axis.Horizontal) s.x = size; else s.y = size;
			sizeDelta = s;
		}
	}

	public class ScriptableObject : Object { }

	public class Sprite : Object { }
	public class Font : Object { }
	public class AudioClip : Object { }
	public class RuntimeAnimatorController : Object { }
	public class Material : Object
	{
		// A blank material has no shader properties: Unity answers 0 for a float it lacks.
		public float GetFloat(string name) { return 0f; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
}
