// Stand-in for the Unity player, not part of Unity's API: loads a scene built in code, runs its
// frames on simulated time, and lets a user press Escape, click a Button, type into an InputField
// and read the screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class Host
	{
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public string name;
			public int frame;
			public float time;
		}

		static List<GameObject> objects = new List<GameObject>();
		static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
		static List<Routine> routines = new List<Routine>();
		static List<GameObject> toDestroy = new List<GameObject>();
		static bool loading;
		static int numbers, frame;
		static float time;

		public static string PlayerPrefsFile = "PlayerPrefs.json";
		public static bool HasQuit;

		// Builds the scene, then wakes its components in creation order, as a scene load does.
		public static void Load(Action build)
		{
			objects.Clear();
			behaviours.Clear();
			started.Clear();
			routines.Clear();
			toDestroy.Clear();
			numbers = frame = 0;
			time = 0;
			HasQuit = false;
			PlayerPrefs.Load();
			loading = true;
			build();
			loading = false;
			// Unlike Unity, which calls Awake on an object only once it is active in the
			// hierarchy, this loop wakes every behaviour built, including those on inactive
			// objects.
			foreach (MonoBehaviour b in behaviours.ToArray())
				Call(b, "Awake");
		}

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++)
			{
				frame++;
				time += Time.deltaTime;
				// Start and Update here test only that the object is active and not destroyed.
				// Unity also skips a behaviour whose enabled is false, whereas this loop still
				// starts and updates it.
				foreach (MonoBehaviour b in behaviours.ToArray())
					if (!b.destroyed && b.gameObject.activeInHierarchy && started.Add(b))
						Call(b, "Start");
				foreach (MonoBehaviour b in behaviours.ToArray())
					if (!b.destroyed && b.gameObject.activeInHierarchy)
						Call(b, "Update");
				// Coroutines resume here even when their object is inactive; Unity stops an
				// object's coroutines when it is deactivated.
				foreach (Routine r in routines.ToArray())
					if (routines.Contains(r) && frame >= r.frame && time >= r.time - 0.0001f)
						Resume(r);
				foreach (GameObject g in toDestroy)
					DestroyNow(g);
				toDestroy.Clear();
			}
		}

		public static void Wait(float seconds)
		{
			Step((int)Math.Ceiling(seconds / Time.deltaTime - 0.001));
		}

		// Escape is down for one frame.
		public static void PressEscape()
		{
			Input.escapeDown = true;
			Step();
			Input.escapeDown = false;
		}

		// A target is an object's number ("#12") or its name; the first one on the screen counts.
		public static void Click(string target)
		{
			Button button = Find<Button>(target);
			if (button.interactable)
				Run(button.onClick.Invoke);
		}

		public static void Type(string target, string text)
		{
			InputField field = Find<InputField>(target);
			field.text = text;
			if (field.textComponent != null)
				field.textComponent.text = text;
		}

		// The active objects in order, indented, with their texts, input values, button numbers
		// (", off" when not interactable) and image sizes.
		public static string Screen()
		{
			StringBuilder s = new StringBuilder();
			foreach (GameObject g in Shown())
			{
				s.Append(' ', Depth(g) * 2).Append(g.name);
				Text text = g.GetComponent<Text>();
				InputField field = g.GetComponent<InputField>();
				Button button = g.GetComponent<Button>();
				Image image = g.GetComponent<Image>();
				if (text != null && text.enabled)
					s.Append(" \"").Append(text.text).Append('"');
				if (field != null)
					s.Append(" [#").Append(g.number).Append(": ").Append(field.text).Append(']');
				if (button != null)
					s.Append(" [#").Append(g.number).Append(button.interactable ? "]" : ", off]");
				if (image != null && image.enabled && image.sprite != null)
					s.Append(" (image ").Append(image.sprite.texture.width).Append('x').Append(image.sprite.texture.height).Append(')');
				s.AppendLine();
			}
			return s.ToString();
		}

		// Reads commands, one a line, and prints the screen after each.
		public static void Run(TextReader input)
		{
			Step(10);
			Console.Write(Screen());
			string line;
			while (!HasQuit && (line = input.ReadLine()) != null)
			{
				string[] words = line.Trim().Split(' ', 3);
				try
				{
					switch (words[0])
					{
					case "click":
						Click(words[1]);
						break;
					case "type":
						Type(words[1], words.Length > 2 ? words[2] : string.Empty);
						break;
					case "key" when words[1] == "escape":
						PressEscape();
						break;
					case "wait":
						Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
						break;
					case "quit":
						return;
					default:
						Console.WriteLine("Commands: click TARGET, type TARGET TEXT, key escape, wait SECONDS, quit");
						continue;
					}
				}
				catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
				{
					Console.WriteLine(e.Message);
					continue;
				}
				Step(10);
				Console.WriteLine("----");
				Console.Write(Screen());
			}
		}

		static T Find<T>(string target) where T : Component
		{
			foreach (GameObject g in Shown())
				if ((target == "#" + g.number || g.name == target) && g.GetComponent<T>() != null)
					return g.GetComponent<T>();
			throw new ArgumentException("No " + typeof(T).Name + " called " + target + " on the screen.");
		}

		static IEnumerable<GameObject> Shown()
		{
			return objects.Where(g => g.transform.parent == null).SelectMany(g => Tree(g, true)).ToList();
		}

		static IEnumerable<GameObject> Tree(GameObject g, bool activeOnly)
		{
			if (activeOnly && !g.active)
				return Enumerable.Empty<GameObject>();
			return new[] { g }.Concat(g.transform.children.SelectMany(c => Tree(c.gameObject, activeOnly)));
		}

		static int Depth(GameObject g)
		{
			return g.transform.parent == null ? 0 : 1 + Depth(g.transform.parent.gameObject);
		}

		internal static int Register(GameObject g)
		{
			objects.Add(g);
			return ++numbers;
		}

		internal static void Added(Component c)
		{
			if (c is MonoBehaviour b)
			{
				behaviours.Add(b);
				// Behaviours added after the build wake at once, even on an inactive object,
				// whereas Unity waits for activation.
				if (!loading)
					Call(b, "Awake");
			}
		}

		internal static T[] ActiveComponents<T>() where T : Component
		{
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body, string name = null)
		{
			Routine r = new Routine { owner = owner, body = body, name = name };
			routines.Add(r);
			Resume(r);
			return new Coroutine();
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			routines.RemoveAll(r => r.owner == owner && r.name == name);
		}

		// Runs a routine to its next yield: null and WWW resume on the next frame, WaitForSeconds
		// once that much simulated time has passed.
		static void Resume(Routine r)
		{
			bool more = false;
			Run(() => more = r.body.MoveNext());
			if (!more)
			{
				routines.Remove(r);
				return;
			}
			r.frame = frame + 1;
			r.time = r.body.Current is WaitForSeconds wait ? time + wait.seconds : 0;
		}

		static void Call(MonoBehaviour b, string method)
		{
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, System.Type.EmptyTypes);
			if (m != null)
				Run(() => m.Invoke(b, null));
		}

		// As in Unity, an exception in a script is logged and the frame goes on.
		static void Run(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Debug.Log(e is TargetInvocationException ? e.InnerException : e);
			}
		}

		internal static void Destroy(GameObject g)
		{
			toDestroy.Add(g);
		}

		static void DestroyNow(GameObject g)
		{
			if (g.destroyed)
				return;
			g.transform.SetParent(null);
			foreach (GameObject o in Tree(g, false).ToList())
			{
				o.destroyed = true;
				objects.Remove(o);
				foreach (Component c in o.components)
				{
					c.destroyed = true;
					if (c is MonoBehaviour b)
					{
						behaviours.Remove(b);
						routines.RemoveAll(r => r.owner == b);
					}
				}
			}
		}

		// Copies the object with its children and components; what the copy refers to inside the
		// copied hierarchy, a Button's listeners included, points at the copy.
		internal static T Instantiate<T>(T original) where T : Object
		{
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			Copy(original as GameObject ?? ((Component)(object)original).gameObject, null, copies);
			foreach (Component c in copies.Values.OfType<Component>().Where(c => !(c is Transform)).ToList())
			{
				for (System.Type type = c.GetType(); type != typeof(Object); type = type.BaseType)
					foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object value = f.GetValue(c);
						if (value is Object o && copies.TryGetValue(o, out Object copy))
							f.SetValue(c, copy);
						else if (value is Button.ButtonClickedEvent e)
							f.SetValue(c, e.Copy(copies));
					}
				Added(c);
			}
			return (T)copies[original];
		}

		static void Copy(GameObject source, Transform parent, Dictionary<Object, Object> copies)
		{
			GameObject g = new GameObject(parent == null ? source.name + "(Clone)" : source.name) { active = source.active };
			Transform t = (Transform)source.transform.Copy();
			t.gameObject = g;
			t.children = new List<Transform>();
			t.parentTransform = null;
			t.SetParent(parent);
			g.components[0] = t;
			copies[source] = g;
			copies[source.transform] = t;
			foreach (Component c in source.components.Skip(1))
			{
				Component k = (Component)c.Copy();
				g.components.Add(k);
				copies[c] = k;
			}
			foreach (Transform child in source.transform.children)
				Copy(child.gameObject, t, copies);
		}
	}
}
