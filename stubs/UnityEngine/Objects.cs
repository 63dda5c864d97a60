// Stand-in for the Unity engine, not Unity itself: the scene objects and components, with only the
// members that src/, the other stand-ins, the example and the tests call (see ../shared/engine.md).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public string name;

		public static implicit operator bool(Object obj) { return obj != null && !obj.destroyed; }

		public static void Destroy(Object obj, float seconds = 0) { Engine.Schedule(obj, null, seconds); }

		/// <summary>
		/// Makes only an empty object with the new name and position and ignores rotation; Unity
		/// copies the original's components and children.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var copy = new GameObject(original.name + "(Clone)");
			copy.transform.position = position;
			return copy;
		}
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		bool activeSelf = true;
		/// <summary>
		/// Any string is accepted as a tag here; Unity throws when code sets a tag that is not
		/// defined.
		/// </summary>
		public string tag = "Untagged";
		public readonly Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool active { get { return activeSelf; } }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value) { activeSelf = value; }

		/// <summary>
		/// Awake waits for the next Engine frame here; Unity calls Awake inside AddComponent on an
		/// active object.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>()
		{
			var found = components.OfType<T>().ToList();
			foreach (var child in transform.children.Where(c => c.gameObject.activeSelf))
				found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			return found.ToArray();
		}

		public void SendMessage(string methodName)
		{
			bool received = false;
			foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
				received |= behaviour.Call(methodName);
			if (!received)
				Debug.Log("Error: SendMessage " + methodName + " has no receiver on " + name);
		}

		public static GameObject Find(string name) { return scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Transform : Component
	{
		Vector3 ownPosition;
		Transform ownParent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localScale = new Vector3(1, 1, 1);

		// Children move with their parent.
		public Vector3 position
		{
			get { return ownPosition; }
			set
			{
				foreach (var child in children)
					child.position = new Vector3(child.position.x + value.x - ownPosition.x, child.position.y + value.y - ownPosition.y, child.position.z + value.z - ownPosition.z);
				ownPosition = value;
			}
		}

		public Transform parent
		{
			get { return ownParent; }
			set
			{
				ownParent?.children.Remove(this);
				ownParent = value;
				ownParent?.children.Add(this);
			}
		}

		public Transform FindChild(string name) { return children.FirstOrDefault(c => c.gameObject.name == name); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void Invoke(string methodName, float time) { Engine.Schedule(this, methodName, time); }

		// Calls a method of any access by name, as the engine does; an exception is logged, as Unity does.
		internal bool Call(string methodName)
		{
			var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			try { method?.Invoke(this, null); }
			catch (TargetInvocationException e) { Debug.Log("Exception in " + methodName + ": " + e.InnerException); }
			return method != null;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class MeshRenderer : Renderer { }
	public class Collider : Component { }
	public class Material : Object { }
	public class AudioClip : Object { }

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;

		// The position is a fraction of the screen, from the lower left.
		public Rect GetScreenRect()
		{
			var p = transform.position;
			return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
		}
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public int fontSize;
	}
}
