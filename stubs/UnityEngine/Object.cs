// Stand-in for the Unity engine, not Unity itself: the objects, components and transforms that the
// scripts in src/ use, with only the members that they call.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public static T Instantiate<T>(T original) where T : Object
		{
			return Host.Instantiate(original);
		}

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj)
		{
			// Only a GameObject can be passed: a component throws InvalidCastException, whereas
			// Unity's Destroy removes just that component.
			Host.Destroy((GameObject)obj);
		}

		public static T[] FindObjectsOfType<T>() where T : Component
		{
			return Host.ActiveComponents<T>();
		}

		internal Object Copy()
		{
			return (Object)MemberwiseClone();
		}

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true;
		internal int number;

		public GameObject(string name)
		{
			this.name = name;
			number = Host.Register(this);
			// Every object gets a RectTransform, whereas Unity's new GameObject gets a plain
			// Transform.
			AddComponent<RectTransform>();
		}

		public Transform transform { get { return (Transform)components[0]; } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public void SetActive(bool value)
		{
			// Only the flag changes; Unity also runs OnEnable or OnDisable and stops the
			// coroutines of a deactivated object.
			active = value;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (c is T t)
					return t;
			return null;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			Host.Added(c);
			return c;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class Coroutine
	{
	}

	public class MonoBehaviour : Behaviour
	{
		// Runs the routine at once up to its first yield, as Unity does.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Host.StartCoroutine(this, routine);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return Host.StartCoroutine(this, (IEnumerator)method.Invoke(this, value == null ? null : new[] { value }), methodName);
		}

		// Stops this behaviour's coroutines that were started by this method name.
		public void StopCoroutine(string methodName)
		{
			Host.StopCoroutines(this, methodName);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform>();
		internal Transform parentTransform;

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentTransform; } }

		// World positions follow the parent chain.
		public Vector3 position
		{
			// Parents add only their offsets; unlike Unity, their scale does not apply.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public void SetParent(Transform newParent)
		{
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			// The local position is kept, so the world position moves with the new parent; Unity's
			// one-argument SetParent keeps the world position instead.
			parentTransform = newParent;
			if (newParent != null)
				newParent.children.Add(this);
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		// Follows a path of child names such as "Panel/Panel"; null when a name is missing.
		public Transform FindChild(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.Find(c => c.name == part);
				if (t == null)
					return null;
			}
			return t;
		}

		public IEnumerator GetEnumerator()
		{
			return new List<Transform>(children).GetEnumerator();
		}
	}

	public class RectTransform : Transform
	{
		public Rect rect;
		public Vector2 offsetMin, offsetMax;

		public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }

		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
	}
}
