// Stand-in for the engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour and
// Transform, with the behaviours the scripts rely on (destroyed objects test false and == null,
// deferred Destroy, Instantiate cloning a whole hierarchy, active in the hierarchy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		internal readonly int id = ++Engine.lastId;

		public string name { get; internal set; }

		internal virtual bool Alive => !destroyed;

		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && o.Alive;

		public static bool operator ==(Object a, Object b)
		{
			bool la = a, lb = b;
			if (!la || !lb) return la == lb;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public static void Destroy(Object obj)
		{
			if (obj) Engine.destroyQueue.Add(obj);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject can be cloned in this stub; any other original throws here, unlike
			// Unity, which also clones a component together with its object.
			var src = (GameObject)original;
			var map = new Dictionary<object, object>();
			GameObject copy = CloneTree(src, map);
			foreach (var pair in map)
				if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
			copy.name = src.name + "(Clone)";
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			Engine.Awake(copy);
			return copy;
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name);
			go.tag = src.tag;
			go.layer = src.layer;
			go.activeSelf = src.activeSelf;
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType());
				nc.gameObject = go;
				go.components.Add(nc);
				map[c] = nc;
			}
			foreach (Transform child in src.transform.children)
			{
				GameObject cc = CloneTree(child.gameObject, map);
				cc.transform._parent = go.transform;
				go.transform.children.Add(cc.transform);
			}
			return go;
		}

		// Scripts keep their public fields (the serialized ones); engine components keep all of them.
		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != typeof(Component); t = t.BaseType)
			{
				bool script = src is MonoBehaviour && t.Assembly != typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (script && !f.IsPublic) continue;
					if (f.IsDefined(typeof(NonSerializedAttribute))) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
			}
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			switch (v)
			{
				case Material m: return m.Copy();
				case Object o: return map.TryGetValue(o, out object c) ? c : o;
				case Array a:
					var na = (Array)a.Clone();
					for (int i = 0; i < na.Length; i++) na.SetValue(CopyValue(na.GetValue(i), map), i);
					return na;
				case IList l when v.GetType().IsGenericType:
					var nl = (IList)Activator.CreateInstance(v.GetType());
					foreach (object e in l) nl.Add(CopyValue(e, map));
					return nl;
				default: return v;
			}
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool prefab;

		public GameObject(string name)
		{
			this.name = name;
			var t = new Transform();
			t.gameObject = this;
			components.Add(t);
			Engine.objects.Add(this);
		}

		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool activeSelf { get; internal set; } = true;

		public Transform transform => (Transform)components[0];

		public bool active
		{
			get => activeInHierarchy;
			set => SetActive(value);
		}

		internal bool activeInHierarchy => activeSelf && (transform._parent == null || transform._parent.gameObject.activeInHierarchy);

		internal bool InScene => !destroyed && !prefab;

		/// <summary>
		/// Only the flag changes in this stub, unlike Unity, which also calls OnEnable or OnDisable
		/// on the object's scripts.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t && !c.destroyed) return t;
			return default;
		}

		/// <summary>For the host, building the scene.</summary>
		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.objects)
				if (go.InScene && go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var list = new List<GameObject>();
			foreach (GameObject go in Engine.objects)
				if (go.InScene && go.tag == tag && go.activeInHierarchy) list.Add(go);
			return list.ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		internal override bool Alive => !destroyed && gameObject.Alive;

		public Transform transform => gameObject.transform;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;

		public static void print(object message) => Debug.Log(message);
	}

	public class Transform : Component, IEnumerable
	{
		internal Vector3 lp;
		internal Quaternion localRotation = Quaternion.identity;
		internal Vector3 ls = new Vector3(1, 1, 1);
		internal Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get => lp; set => lp = value; }
		public Vector3 localScale { get => ls; set => ls = value; }

		public Vector3 localEulerAngles
		{
			get => localRotation.eulerAngles;
			set => localRotation = Quaternion.Euler(value);
		}

		public Quaternion rotation
		{
			get => _parent == null ? localRotation : Quaternion.Mul(_parent.rotation, localRotation);
			internal set => localRotation = _parent == null ? value : Quaternion.Mul(_parent.rotation.Inverse(), value);
		}

		public Vector3 eulerAngles
		{
			get => rotation.eulerAngles;
			set => rotation = Quaternion.Euler(value);
		}

		public Vector3 position
		{
			get => _parent == null ? lp : _parent.TransformPoint(lp);
			set => lp = _parent == null ? value : _parent.InverseTransformPoint(value);
		}

		internal Vector3 lossyScale => _parent == null ? ls : Vector3.Scale(_parent.lossyScale, ls);

		internal Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = lp + localRotation.Rotate(Vector3.Scale(ls, p));
			return _parent == null ? v : _parent.TransformPoint(v);
		}

		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			if (_parent != null) p = _parent.InverseTransformPoint(p);
			return Vector3.Unscale(localRotation.Inverse().Rotate(p - lp), ls);
		}

		/// <summary>Setting the parent keeps the world pose.</summary>
		public Transform parent
		{
			get => _parent;
			set
			{
				for (Transform t = value; t != null; t = t._parent)
					if (t == this) return;
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				_parent?.children.Remove(this);
				_parent = value;
				_parent?.children.Add(this);
				rotation = rot;
				position = pos;
				ls = _parent == null ? scale : Vector3.Unscale(scale, _parent.lossyScale);
			}
		}

		public Transform GetChild(int index) => children[index];

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children)
					if (c.gameObject.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public void LookAt(Vector3 target)
		{
			Vector3 d = target - position;
			float len = d.magnitude;
			if (len < 1e-6f) return;
			float yaw = (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI);
			float pitch = (float)(Math.Asin(-d.y / len) * 180 / Math.PI);
			rotation = Quaternion.Euler(pitch, yaw, 0);
		}

		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
	}
}
