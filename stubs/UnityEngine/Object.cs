// Stand-in for Unity's scene objects: Object, GameObject, Component, Transform, Renderer, Texture and Resources.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		// Removes a GameObject (with its children) from the scene, or a component from its GameObject.
		public static void Destroy(Object obj)
		{
			GameObject g = obj as GameObject;
			if (g != null)
			{
				g.transform.parent = null;
				g.remove();
			}
			Component c = obj as Component;
			if (c != null && c.gameObject != null)
			{
				c.gameObject.components.Remove(c);
			}
		}

		public override string ToString() { return name; }
	}

	public class GameObject : Object
	{
		// The live scene objects, searched by Find.
		internal static List<GameObject> scene = new List<GameObject>();

		internal List<Component> components = new List<Component>();
		bool self_active = true;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			Transform t = new Transform();
			t.gameObject = this;
			components.Add(t);
			scene.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }

		// Every stand-in object can render and animate: the component is made on first use.
		public Renderer renderer { get { return GetComponent<Renderer>() ?? AddComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>() ?? AddComponent<Animation>(); } }

		public bool activeInHierarchy
		{
			get { return self_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public bool active
		{
			get { return activeInHierarchy; }
			set { self_active = value; }
		}

		public void SetActive(bool value)
		{
			self_active = value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
			{
				if (c is T)
				{
					return (T)c;
				}
			}
			return null;
		}

		// The components of type T on this object and its active children.
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> list = new List<T>();
			collect(list);
			return list.ToArray();
		}

		void collect<T>(List<T> list) where T : Component
		{
			if (!activeInHierarchy)
			{
				return;
			}
			foreach (Component c in components)
			{
				if (c is T)
				{
					list.Add((T)c);
				}
			}
			foreach (Transform child in transform.children)
			{
				child.gameObject.collect(list);
			}
		}

		// The first live, active object with this name.
		public static GameObject Find(string name)
		{
			foreach (GameObject g in scene)
			{
				if (g.name == name && g.activeInHierarchy)
				{
					return g;
				}
			}
			return null;
		}

		internal void remove()
		{
			scene.Remove(this);
			foreach (Transform child in transform.children.ToArray())
			{
				child.gameObject.remove();
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	// Keeps local position, rotation and scale; world values go through the parent chain.
	public class Transform : Component
	{
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		internal List<Transform> children = new List<Transform>();
		Transform parent_tr;

		public Vector3 position
		{
			get { return parent_tr == null ? localPosition : parent_tr.TransformPoint(localPosition); }
			set { localPosition = parent_tr == null ? value : parent_tr.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parent_tr == null ? localRotation : parent_tr.rotation * localRotation; }
			set { localRotation = parent_tr == null ? value : Quaternion.Inverse(parent_tr.rotation) * value; }
		}

		// Re-parenting keeps the world position and rotation, as Unity does.
		public Transform parent
		{
			get { return parent_tr; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				parent_set(value);
				position = p;
				rotation = r;
			}
		}

		void parent_set(Transform p)
		{
			if (parent_tr != null)
			{
				parent_tr.children.Remove(this);
			}
			parent_tr = p;
			if (p != null)
			{
				p.children.Add(this);
			}
		}

		Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parent_tr == null ? q : parent_tr.TransformPoint(q);
		}

		Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = Quaternion.Inverse(localRotation) * ((parent_tr == null ? p : parent_tr.InverseTransformPoint(p)) - localPosition);
			return new Vector3(q.x / localScale.x, q.y / localScale.y, q.z / localScale.z);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public bool castShadows = true;
		public bool receiveShadows = true;
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	// There is no art: every load gives a blank placeholder named after the path.
	public static class Resources
	{
		public static T Load<T>(string path) where T : Texture, new()
		{
			T o = new T();
			o.name = path.Substring(path.LastIndexOf('/') + 1);
			return o;
		}

		public static void UnloadAsset(Object asset)
		{
		}

		public static void UnloadUnusedAssets()
		{
		}
	}
}
