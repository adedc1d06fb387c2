// Stand-in for the Unity engine (not Unity's code): objects, components and the scene graph.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int created;
		internal readonly int id = ++created;
		internal bool destroyed;
		protected string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (!Alive(a) || !Alive(b)) return !Alive(a) && !Alive(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return Alive(o); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && !Alive(this)); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj) { if (Alive(obj)) Host.destroyQueue.Add(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// The whole root is kept even when the target is a child, unlike Unity, which keeps
			// only root objects and warns for others.
			if (go != null) go.transform.root.gameObject.keptOnLoad = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Host.ActiveObjects())
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		/// <summary>A copy of the object, its children and its components' field values, at the root.</summary>
		public static Object Instantiate(Object original)
		{
			// A component passed here throws on this cast. Unity copies the component's object and
			// returns the copied component.
			GameObject source = (GameObject)original;
			GameObject copy = source.CopyTree(null);
			copy.name = source.name + "(Clone)";
			Host.Refresh(copy);
			return copy;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool self = true;
		internal bool keptOnLoad;
		internal bool isAsset;

		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool asset)
		{
			objectName = name;
			isAsset = asset;
			components.Add(new Transform { go = this });
			if (!asset) Host.roots.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy
		{
			get { return !destroyed && !isAsset && self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (value == self) return;
			self = value;
			Host.Refresh(this);
		}

		internal IEnumerable<GameObject> Tree()
		{
			yield return this;
			foreach (Transform child in transform.children.ToArray())
				foreach (GameObject go in child.gameObject.Tree()) yield return go;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.go = this;
			if (c is RectTransform)
			{
				Transform old = transform;
				RectTransform rect = (RectTransform)c;
				rect.CopyPlace(old);
				rect.parentTransform = old.parentTransform;
				rect.children.AddRange(old.children);
				foreach (Transform child in rect.children) child.parentTransform = rect;
				if (old.parentTransform != null) old.parentTransform.children[old.parentTransform.children.IndexOf(old)] = rect;
				components[0] = rect;
				return rect;
			}
			components.Add(c);
			Host.Added(c, true);
			return c;
		}

		public T GetComponent<T>() { foreach (Component c in components) if (c is T && !c.destroyed) return (T)(object)c; return default(T); }
		public T[] GetComponents<T>() { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray(); }
		public T GetComponentInParent<T>() { return GetComponentsInParent<T>().FirstOrDefault(); }
		public T[] GetComponentsInParent<T>()
		{
			List<T> found = new List<T>();
			for (Transform t = transform; t != null; t = t.parent) found.AddRange(t.gameObject.GetComponents<T>());
			return found.ToArray();
		}

		/// <summary>An active object whose name, or whose chain of ancestors' names, matches the path.</summary>
		public static GameObject Find(string path)
		{
			string[] parts = path.Trim('/').Split('/');
			foreach (GameObject go in Host.ActiveObjects())
			{
				Transform t = go.transform;
				int i = parts.Length - 1;
				while (i >= 0 && t != null && t.name == parts[i]) { t = t.parent; i--; }
				if (i < 0 && (!path.StartsWith("/") || t == null)) return go;
			}
			return null;
		}

		internal GameObject CopyTree(Transform parent)
		{
			GameObject copy = new GameObject(name, true);
			copy.isAsset = false;
			copy.self = self;
			if (parent == null) Host.roots.Add(copy);
			copy.components.Clear();
			foreach (Component c in components) copy.components.Add(c.CopyFor(copy));
			foreach (Component c in copy.components) Host.Added(c, false);
			if (parent != null) { copy.transform.parentTransform = parent; parent.children.Add(copy.transform); }
			foreach (Transform child in transform.children) child.gameObject.CopyTree(copy.transform);
			return copy;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }

		internal virtual Component CopyFor(GameObject owner)
		{
			// Fields that refer to objects inside the copied tree still point at the originals,
			// while Unity's Instantiate remaps them to the copies.
			Component c = (Component)MemberwiseClone();
			c.go = owner;
			c.destroyed = false;
			return c;
		}
	}

	public class Behaviour : Component
	{
		internal bool enabledSelf = true;
		public bool enabled
		{
			get { return enabledSelf; }
			set
			{
				if (value == enabledSelf) return;
				enabledSelf = value;
				Host.Refresh(go);
			}
		}
		public bool isActiveAndEnabled { get { return enabledSelf && go.activeInHierarchy; } }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 local;
		Vector3 euler;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);

		public Vector3 localPosition { get { return local; } set { local = value; } }
		public Vector3 position
		{
			// The parent's rotation and scale are ignored, so the world position is only the sum
			// of local positions, unlike Unity.
			get { return parentTransform == null ? local : parentTransform.position + local; }
			set { local = parentTransform == null ? value : value - parentTransform.position; }
		}
		/// <summary>Read back normalised to 0..360.</summary>
		public Vector3 localEulerAngles
		{
			get { return new Vector3(Wrap(euler.x), Wrap(euler.y), Wrap(euler.z)); }
			set { euler = value; }
		}
		public Quaternion rotation { get { return Quaternion.Euler(localEulerAngles); } set { euler = value.eulerAngles; } }
		/// <summary>
		/// Euler angles are simply added, which differs from Unity's local-space rotation whenever
		/// more than one axis turns.
		/// </summary>
		public void Rotate(Vector3 angles) { euler = euler + angles; }
		static float Wrap(float a) { a %= 360f; return a < 0f ? a + 360f : a; }

		public Transform parent { get { return parentTransform; } set { SetParent(value); } }
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }

		/// <summary>Keeps the world position, as Unity does by default.</summary>
		public void SetParent(Transform newParent)
		{
			Vector3 world = position;
			if (parentTransform != null) parentTransform.children.Remove(this); else Host.roots.Remove(go);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this); else Host.roots.Add(go);
			position = world;
			Host.Refresh(go);
		}

		/// <summary>Walks the children by path; finds inactive ones too.</summary>
		public Transform FindChild(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part && !c.destroyed);
				if (t == null) return null;
			}
			return t;
		}

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		internal void CopyPlace(Transform from) { local = from.local; euler = from.euler; localScale = from.localScale; }

		internal override Component CopyFor(GameObject owner)
		{
			Transform t = (Transform)Activator.CreateInstance(GetType());
			t.go = owner;
			t.CopyPlace(this);
			if (this is RectTransform) ((RectTransform)t).CopyRect((RectTransform)this);
			return t;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100f, 100f);
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
		internal void CopyRect(RectTransform from) { sizeDelta = from.sizeDelta; anchorMin = from.anchorMin; anchorMax = from.anchorMax; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, enableSent;

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }

		internal override Component CopyFor(GameObject owner)
		{
			MonoBehaviour m = (MonoBehaviour)base.CopyFor(owner);
			m.awoken = m.started = m.enableSent = false;
			return m;
		}
	}
}
