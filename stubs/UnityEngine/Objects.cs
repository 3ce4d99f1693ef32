// Stand-in for the Unity engine's scene objects: Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform. Plain in-memory objects driven by Engine's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's Object, this class does not overload ==, so a destroyed object still compares
	/// unequal to null.
	/// </summary>
	public class Object
	{
		string objectName;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = (GameObject)Instantiate(original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		/// <summary>Deep copy of the object, its children and their components.</summary>
		public static Object Instantiate(Object original)
		{
			// Given a component, Unity returns the cloned component; this stub clones the whole
			// GameObject and always returns that GameObject.
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = source.Copy(null);
			copy.name = source.name + "(Clone)";
			copy.WakeUp();
			return copy;
		}

		/// <summary>Destroyed at the end of the frame, as Unity does.</summary>
		public static void Destroy(Object obj)
		{
			if (obj != null)
				Engine.destroyQueue.Add(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (obj != null)
				Engine.DestroyNow(obj);
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf = true;
		internal bool destroyed;
		internal List<Component> components = new List<Component>();
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }

		public bool activeInHierarchy {
			get { return !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Deactivating calls no OnDisable here, unlike Unity; only a change to active brings Awake
		/// and OnEnable.
		/// </summary>
		public void SetActive(bool value)
		{
			bool before = activeInHierarchy;
			activeSelf = value;
			if (!before && activeInHierarchy)
				WakeUp();
		}

		/// <summary>Awake and OnEnable for every behaviour that is now active and has not had them.</summary>
		internal void WakeUp()
		{
			if (Engine.building || !activeInHierarchy)
				return;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb)
					mb.Activate();
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.WakeUp();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour mb && activeInHierarchy && !Engine.building)
				mb.Activate();
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(type.IsInstanceOfType);
		}

		public T[] GetComponents<T>() where T : class { return components.OfType<T>().ToArray(); }

		/// <summary>The components of this object and its active children, depth first.</summary>
		public T[] GetComponentsInChildren<T>() where T : class
		{
			return components.OfType<T>().Concat(transform.children.Where(c => c.gameObject.activeSelf)
				.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
		}

		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb)
					Engine.Call(mb, methodName, value);
		}

		internal GameObject Copy(Transform parent)
		{
			GameObject copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
			copy.components.Clear();
			foreach (Component c in components)
			{
				Component cc = c.Copy();
				cc.gameObject = copy;
				copy.components.Add(cc);
			}
			copy.transform = copy.GetComponent<Transform>();
			copy.transform.children = new List<Transform>();
			copy.transform.parentTransform = null;
			if (parent != null)
				copy.transform.SetParent(parent);
			foreach (Transform child in transform.children)
				child.gameObject.Copy(copy.transform);
			return copy;
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider2D collider2D { get { return gameObject.collider2D; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }

		/// <summary>
		/// MemberwiseClone keeps field references as they are, so a cloned component still points
		/// into the original hierarchy, where Unity remaps such references to the clones.
		/// </summary>
		internal virtual Component Copy() { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field: changing it calls neither OnEnable nor OnDisable, unlike Unity's
		/// property.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		internal void Activate()
		{
			if (!awoken)
			{
				awoken = true;
				Engine.Call(this, "Awake");
			}
			if (enabled)
				Engine.Call(this, "OnEnable");
		}

		internal override Component Copy()
		{
			MonoBehaviour copy = (MonoBehaviour)base.Copy();
			copy.awoken = copy.started = false;
			return copy;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			IEnumerator routine = (IEnumerator)Engine.Call(this, methodName);
			return Engine.Start(this, routine, methodName);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.Start(this, routine, null);
		}

		/// <summary>Stops only the coroutines started by that name.</summary>
		public void StopCoroutine(string methodName)
		{
			Engine.coroutines.RemoveAll(c => c.owner == this && c.name == methodName);
		}
	}

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;

		public Vector3 position {
			// World position is the parent's position plus the local one; parent rotation and
			// scale are ignored, though Unity applies them.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		/// <summary>Setting the parent keeps the world position.</summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				SetParent(value);
				position = world;
			}
		}

		internal void SetParent(Transform value)
		{
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = value;
			if (value != null)
				value.children.Add(this);
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		/// <summary>A direct child by name, active or not.</summary>
		public Transform Find(string name) { return children.FirstOrDefault(c => c.name == name && !c.gameObject.destroyed); }
		public Transform FindChild(string name) { return Find(name); }

		/// <summary>True for the transform itself and anything below it.</summary>
		public bool IsChildOf(Transform parent) { return this == parent || (parentTransform != null && parentTransform.IsChildOf(parent)); }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal string name;
		internal IEnumerator routine;
		internal double resumeAt;
		internal long frame;
	}
}
