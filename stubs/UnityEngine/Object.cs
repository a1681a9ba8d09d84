// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour): a plain host that plays the engine's part for the start and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

#pragma warning disable CS0660, CS0661
	public class Object {
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static bool operator ==(Object a, Object b) {
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		internal Object Shallow() { return (Object)MemberwiseClone(); }

		public static void Destroy(Object obj, float t = 0) {
			// Here a Transform passed in is only marked destroyed, while Unity refuses to destroy
			// a Transform and logs an error.
			if (obj != null) Host.Later(t, () => DestroyImmediate(obj));
		}

		public static void DestroyImmediate(Object obj) {
			if (obj is GameObject go) go.Kill();
			else if (obj is Component c && !(c is Transform)) c.gameObject.Remove(c);
			else if (obj != null) obj.destroyed = true;
		}

		public static T Instantiate<T>(T original) where T : Object {
			if (original is Component c) {
				var map = new Dictionary<Object, Object>();
				GameObject.Clone(c.gameObject, map);
				return (T)map[c];
			}
			return original is GameObject go ? (T)(Object)GameObject.Clone(go, new Dictionary<Object, Object>()) : (T)original.Shallow();
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			var map = new Dictionary<Object, Object>();
			GameObject.Clone(original is Component c ? c.gameObject : (GameObject)(Object)original, map, t => { t.position = position; t.rotation = rotation; });
			return (T)map[original];
		}

		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

		public static Object[] FindObjectsOfType(Type type) {
			return Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.Prepend<Object>(g)).Where(type.IsInstanceOfType).ToArray();
		}
	}
#pragma warning restore CS0660, CS0661

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		bool self = true;

		public string tag = "Untagged";
		public int layer;

		public GameObject(string name) {
			this.name = name;
			components.Add(new Transform { gameObject = this });
			Host.objects.Add(this);
		}

		public GameObject(string name, params Type[] types) : this(name) {
			foreach (var type in types) AddComponent(type);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy { get { return self && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value) {
			bool was = activeInHierarchy;
			self = value;
			Host.Switch(this, was);
		}

		public void SetActiveRecursively(bool state) {
			bool was = activeInHierarchy;
			foreach (var t in transform.Tree()) t.gameObject.self = state;
			Host.Switch(this, was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var needed in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (needed != null && GetComponent(needed) == null) AddComponent(needed);
			var c = (Component)Activator.CreateInstance(type);
			Attach(c);
			if (activeInHierarchy) Host.Wake(c);
			return c;
		}

		internal void Attach(Component c) {
			c.gameObject = this;
			components.Add(c);
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		public T GetComponentInChildren<T>() {
			return transform.Tree().Where(t => t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.components.OfType<T>()).FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			return transform.Tree().Where(t => includeInactive || t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
		}

		public T GetComponentInParent<T>() {
			for (var t = transform; t != null; t = t.parent) {
				var c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { return Host.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }
		/// <summary>
		/// A name with '/' is compared whole here, while Unity follows it as a hierarchy path.
		/// </summary>
		public static GameObject Find(string name) { return Host.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			Deliver(new[] { this }, methodName, value, options);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			Deliver(transform.Tree().Select(t => t.gameObject).Where(g => g.activeInHierarchy), methodName, value, options);
		}

		static void Deliver(IEnumerable<GameObject> targets, string methodName, object value, SendMessageOptions options) {
			bool received = false;
			foreach (var g in targets.ToList())
				foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
					received |= mb.Call(methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		internal void Remove(Component c) {
			if (c.destroyed) return;
			if (activeInHierarchy && c is Behaviour b && b.enabled && b.awoken) b.Call("OnDisable");
			if (c is MonoBehaviour mb && mb.awoken) mb.Call("OnDestroy");
			Host.StopCoroutines(c);
			components.Remove(c);
			c.destroyed = true;
		}

		internal void Kill() {
			if (destroyed) return;
			foreach (var t in transform.Tree().Reverse().ToList()) {
				var g = t.gameObject;
				foreach (var c in g.components.Skip(1).Reverse().ToList()) g.Remove(c);
				g.destroyed = g.transform.destroyed = true;
				Host.objects.Remove(g);
			}
			transform.SetParent(null);
		}

		internal static GameObject Clone(GameObject source, Dictionary<Object, Object> map, Action<Transform> place = null) {
			var root = Copy(source, map);
			foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform))) {
				if (pair.Key is Behaviour b) ((Behaviour)pair.Value).on = b.on;
				// Unity serializes plain [Serializable] class fields by value, so a clone gets its
				// own instance. Here every reference is shared, and a Dictionary field is shared
				// too, where Unity leaves it at its default.
				for (var type = pair.Key.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
					foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly)
							f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
			}
			root.name = source.name + "(Clone)";
			if (place != null) place(root.transform);
			root.self = source.self;
			if (root.activeInHierarchy) Host.Switch(root, false);
			return root;
		}

		static GameObject Copy(GameObject source, Dictionary<Object, Object> map) {
			var go = new GameObject(source.name) { tag = source.tag, layer = source.layer, self = false };
			map[source] = go;
			map[source.transform] = go.transform;
			source.transform.CopyTo(go.transform);
			foreach (var c in source.components.Skip(1)) {
				var copy = (Component)Activator.CreateInstance(c.GetType());
				go.Attach(copy);
				map[c] = copy;
			}
			foreach (var child in source.transform.children) {
				var copy = Copy(child.gameObject, map);
				copy.transform.SetParent(go.transform, false);
				copy.self = child.gameObject.self;
			}
			return go;
		}

		static object Remap(object value, Dictionary<Object, Object> map) {
			if (value is Object o) return map.TryGetValue(o, out var copy) ? copy : o;
			if (value is Array a) {
				var b = (Array)a.Clone();
				for (int i = 0; i < b.Length; i++) b.SetValue(Remap(b.GetValue(i), map), i);
				return b;
			}
			if (value is IList list && value.GetType().IsGenericType) {
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (var item in list) copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject == null ? base.name : gameObject.name; } set { if (gameObject == null) base.name = value; else gameObject.name = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.SendMessage(methodName, value, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.BroadcastMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { gameObject.BroadcastMessage(methodName, options); }
	}

	public class Behaviour : Component {
		internal bool on = true, awoken;

		public bool enabled {
			get { return on; }
			set {
				if (on == value) return;
				on = value;
				if (awoken && gameObject.activeInHierarchy) Call(value ? "OnEnable" : "OnDisable");
			}
		}

		public bool isActiveAndEnabled { get { return on && gameObject.activeInHierarchy; } }

		internal virtual bool Call(string method, object value = null) { return false; }
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		internal override bool Call(string method, object value = null) {
			MethodInfo m = Host.Find(GetType(), method);
			if (m == null) return false;
			var args = m.GetParameters().Length == 0 ? null : new[] { value };
			object result;
			try { result = m.Invoke(this, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return true; }
			if (result is IEnumerator routine) StartCoroutine(routine);
			return true;
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.Start(this, routine, null); }

		public Coroutine StartCoroutine(string methodName, object value = null) {
			var m = Host.Find(GetType(), methodName);
			return Host.Start(this, (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }), methodName);
		}

		public void StopCoroutine(string methodName) { Host.StopCoroutines(this, c => c.method == methodName); }
		public void StopAllCoroutines() { Host.StopCoroutines(this); }
	}
}
