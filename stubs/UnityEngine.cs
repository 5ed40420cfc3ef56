// Stand-in for the Unity engine: not the engine, only the members that src/ calls, with the behaviour
// that the scripts rely on, and a few that the example uses to play the engine's part (Engine,
// PlayerPrefs.UseFile, the text that it types). A scene is a list of GameObjects with no hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {

		public string name;

		/// <summary>
		/// The rotation is ignored in this stub, whereas Unity applies it to the copy.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject clone = original.Clone();
			clone.transform.position = position;
			return clone;
		}

		/// <summary>
		/// The object leaves at the end of the frame with OnDisable only. Unity also calls
		/// OnDestroy, which no component receives here.
		/// </summary>
		public static void Destroy(GameObject obj)
		{
			Engine.destroyed.Add(obj);
		}

		internal Object Copy()
		{
			return (Object)MemberwiseClone();
		}
	}

	public class GameObject : Object {

		internal List<Component> components = new List<Component>();
		bool prefab;

		public Transform transform;
		public bool activeSelf { get; private set; }

		/// <summary>
		/// A prefab stays out of the scene and takes no part in the frames.
		/// </summary>
		public GameObject(string name, bool prefab = false)
		{
			this.name = name;
			this.prefab = prefab;
			activeSelf = true;
			transform = AddComponent<Transform>();
			if(!prefab)
				Engine.Objects.Add(this);
		}

		/// <summary>
		/// Public List fields start empty, as the engine's serializer leaves them.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			foreach(FieldInfo f in typeof(T).GetFields())
			{
				if(f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) && f.GetValue(component) == null)
					f.SetValue(component, Activator.CreateInstance(f.FieldType));
			}
			components.Add(component);
			if(!prefab && activeSelf)
			{
				Engine.Send(component, "Awake");
				Engine.Send(component, "OnEnable");
			}
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public void SetActive(bool value)
		{
			if(value == activeSelf)
				return;
			activeSelf = value;
			SendMessage(value ? "OnEnable" : "OnDisable");
		}

		public void SendMessage(string methodName)
		{
			foreach(Component c in components.ToList())
				Engine.Send(c, methodName);
		}

		/// <summary>
		/// Copies every component; fields that point into this object point into the clone.
		/// </summary>
		internal GameObject Clone()
		{
			GameObject clone = (GameObject)Copy();
			clone.name = name + "(Clone)";
			clone.prefab = false;
			clone.components = components.Select(c => (Component)c.Copy()).ToList();
			Dictionary<object, object> map = new Dictionary<object, object>();
			map[this] = clone;
			for(int i = 0; i < components.Count; i++)
				map[components[i]] = clone.components[i];
			foreach(object copy in map.Values)
			{
				for(Type t = copy.GetType(); t != null; t = t.BaseType)
				{
					foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object value = f.GetValue(copy);
						if(value is Object && map.ContainsKey(value))
							f.SetValue(copy, map[value]);
					}
				}
			}
			Engine.Objects.Add(clone);
			foreach(Component c in clone.components)
			{
				Engine.Send(c, "Awake");
				Engine.Send(c, "OnEnable");
			}
			return clone;
		}
	}

	public class Component : Object {

		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public AudioSource audio {
			get { return GetComponent<AudioSource>(); }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);
	}

	public class MonoBehaviour : Component {

		internal bool started;

		public void Invoke(string methodName, float time)
		{
			Engine.Wait(this, Time.time + time, false, () => Engine.Send(this, methodName));
		}

		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Resume(this, routine);
		}
	}

	/// <summary>
	/// Not part of Unity: the engine's loop, which the example drives a frame at a time.
	/// </summary>
	public static class Engine {

		class Waiting {
			public MonoBehaviour owner;
			public float time;
			public bool endOfFrame;
			public Action resume;
		}

		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly HashSet<GameObject> destroyed = new HashSet<GameObject>();
		internal static string levelToLoad;
		static readonly List<Waiting> waiting = new List<Waiting>();

		public static void Frame()
		{
			Time.time += Time.deltaTime;
			foreach(MonoBehaviour b in Live().Where(b => !b.started))
			{
				b.started = true;
				Send(b, "Start");
			}
			// FixedUpdate runs exactly once per frame in this stub, whereas Unity runs it on its
			// own fixed timestep, zero or more times a frame.
			foreach(MonoBehaviour b in Live().Where(b => b.started))
				Send(b, "FixedUpdate");
			foreach(MonoBehaviour b in Live().Where(b => b.started))
				Send(b, "Update");
			Run(waiting.Where(w => !w.endOfFrame && w.time <= Time.time + .0001f).ToList());
			Run(waiting.Where(w => w.endOfFrame).ToList());
			foreach(GameObject o in destroyed.ToList())
				Remove(o);
			destroyed.Clear();
			if(levelToLoad != null)
			{
				foreach(GameObject o in Objects.ToList())
					Remove(o);
				Application.loadedLevelName = levelToLoad;
				levelToLoad = null;
				Scenes[Application.loadedLevelName]();
			}
			Input.inputString = string.Empty;
		}

		static List<MonoBehaviour> Live()
		{
			return Objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
		}

		static void Run(List<Waiting> due)
		{
			foreach(Waiting w in due)
			{
				if(waiting.Remove(w))
					w.resume();
			}
		}

		static void Remove(GameObject o)
		{
			if(!Objects.Remove(o))
				return;
			if(o.activeSelf)
				o.SendMessage("OnDisable");
			// Pending coroutine and Invoke waits end only when the object leaves the scene. Unity
			// also stops an object's coroutines when it is deactivated.
			waiting.RemoveAll(w => w.owner.gameObject == o);
		}

		internal static void Send(Component c, string methodName)
		{
			MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(m != null)
				m.Invoke(c, null);
		}

		internal static void Wait(MonoBehaviour owner, float time, bool endOfFrame, Action resume)
		{
			waiting.Add(new Waiting { owner = owner, time = time, endOfFrame = endOfFrame, resume = resume });
		}

		internal static void Resume(MonoBehaviour owner, IEnumerator routine)
		{
			if(!routine.MoveNext())
				return;
			WaitForSeconds seconds = routine.Current as WaitForSeconds;
			// Yielding null resumes when this frame's waits are run, which can be the same frame,
			// whereas Unity resumes it on the next frame.
			Wait(owner, Time.time + (seconds == null ? 0f : seconds.seconds), routine.Current is WaitForEndOfFrame, () => Resume(owner, routine));
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class WaitForEndOfFrame {
	}

	public static class Time {
		public static float time;
		/// <summary>
		/// This is fixed at a sixtieth of a second whatever targetFrameRate holds, whereas Unity
		/// measures the real frame time.
		/// </summary>
		public static float deltaTime = 1f / 60f;
	}

	public static class Application {

		public static bool isEditor;
		public static int targetFrameRate;
		public static string loadedLevelName;

		/// <summary>
		/// At the end of the frame the scene is emptied and the one registered under that name is built.
		/// </summary>
		public static void LoadLevel(string name)
		{
			Engine.levelToLoad = name;
		}
	}

	public static class Random {

		static System.Random generator = new System.Random();

		/// <summary>
		/// Includes min and leaves out max; equal or crossed bounds give min.
		/// </summary>
		public static int Range(int min, int max)
		{
			return max > min ? generator.Next(min, max) : min;
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * generator.Next(int.MaxValue) / (float)(int.MaxValue - 1);
		}
	}

	public static class PlayerPrefs {

		static Dictionary<string, int> values = new Dictionary<string, int>();
		static string file;

		/// <summary>
		/// Not part of Unity: keeps the values in this file, so that a restart keeps them.
		/// </summary>
		public static void UseFile(string path)
		{
			file = path;
			if(File.Exists(path))
				values = File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]));
		}

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
			if(file != null)
				File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
		}

		public static void DeleteAll()
		{
			values.Clear();
		}
	}

	public enum KeyCode { Return }

	public static class Input {

		/// <summary>
		/// What the example types in this frame; a return is "\n".
		/// </summary>
		public static string inputString = string.Empty;

		public static bool anyKey {
			get { return inputString.Length > 0; }
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return key == KeyCode.Return && inputString.Contains("\n");
		}
	}

	public enum TouchScreenKeyboardType { EmailAddress }

	public class TouchScreenKeyboard {

		/// <summary>
		/// The keyboard opened last, which the example fills.
		/// </summary>
		public static TouchScreenKeyboard Current;

		public string text;
		public bool done;

		/// <summary>
		/// The keyboard type is ignored and nothing is shown, whereas Unity opens a system keyboard
		/// of that type.
		/// </summary>
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type)
		{
			Current = new TouchScreenKeyboard { text = text };
			return Current;
		}
	}

	public static class Debug {
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Quaternion {
		public static Quaternion identity;
	}

	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a = 1f)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white {
			get { return new Color(1f, 1f, 1f, 1f); }
		}

		public static Color clear {
			get { return new Color(0f, 0f, 0f, 0f); }
		}
	}

	public class TextAsset : Object {
		public string text { get; private set; }

		public TextAsset(string text)
		{
			this.text = text;
		}
	}

	public class AudioClip : Object {
		public AudioClip(string name)
		{
			this.name = name;
		}
	}

	public class AudioSource : Component {
		public void PlayOneShot(AudioClip clip)
		{
			Console.WriteLine("Sound: " + clip.name);
		}
	}
}
