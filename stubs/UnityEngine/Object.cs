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

		// A GameObject is copied with its children into the scene under the name "NAME(Clone)".
		public static Object Instantiate(Object original)
		{
			GameObject g = original as GameObject;
			if (g != null)
			{
				return g.clone(null);
			}
			Object o = (Object)original.MemberwiseClone();
			o.name = original.name + "(Clone)";
			return o;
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

		public bool activeSelf { get { return self_active; } }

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

		internal GameObject clone(Transform parent)
		{
			GameObject g = new GameObject(parent == null ? name + "(Clone)" : name);
			g.self_active = self_active;
			Transform t = g.transform;
			t.localPosition = transform.localPosition;
			t.localRotation = transform.localRotation;
			t.localScale = transform.localScale;
			if (parent != null)
			{
				t.parent_set(parent);
			}
			for (int i = 1; i < components.Count; i++)
			{
				Component c = components[i].copy();
				c.gameObject = g;
				g.components.Add(c);
			}
			foreach (Transform child in transform.children)
			{
				child.gameObject.clone(t);
			}
			return g;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }

		internal virtual Component copy() { return (Component)MemberwiseClone(); }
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

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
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

		internal void parent_set(Transform p)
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

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parent_tr == null ? q : parent_tr.TransformPoint(q);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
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
		// A blank model (prefab) that is not in the scene until instantiated.
		public static Object Load(string path)
		{
			GameObject g = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
			GameObject.scene.Remove(g);
			return g;
		}

		public static T Load<T>(string path) where T : Object, new()
		{
			if (typeof(T) == typeof(GameObject) || typeof(T) == typeof(Object))
			{
				return (T)Load(path);
			}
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
