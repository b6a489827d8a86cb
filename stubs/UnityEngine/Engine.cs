// Stand-in for the Unity engine (not Unity itself): the frame loop, coroutines, time and input,
// and the host's typed commands, which stand in for the player's mouse and keyboard.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal bool done;
		internal Coroutine child;
		internal double until;
		internal int frame;
	}

	public static class Time
	{
		internal static double now;
		/// <summary>
		/// Each frame lasts a fixed 1/60 s here, so time and waits advance by frame count. In
		/// Unity, deltaTime is the measured duration of the last frame.
		/// </summary>
		public static float deltaTime { get { return 1f / 60f; } }
		public static float time { get { return (float)now; } }
		public static float timeSinceLevelLoad { get { return (float)now; } }
		public static int frameCount { get; internal set; }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed size in this stub; Unity reports the real window's size.
		/// </summary>
		public static int width = 1024;
		public static int height = 726;
	}

	public static class Input
	{
		internal static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static Vector3 delta;
		internal static float wheel;

		public static Vector3 mousePosition { get; internal set; }
		public static bool GetMouseButton(int button) { return held[button]; }
		public static bool GetMouseButtonDown(int button) { return down[button]; }
		public static bool GetMouseButtonUp(int button) { return up[button]; }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }

		public static float GetAxis(string axisName)
		{
			switch (axisName) {
				case "Mouse X": return delta.x * 0.1f;
				case "Mouse Y": return delta.y * 0.1f;
				case "Mouse ScrollWheel": return wheel;
			}
			// An axis name not handled here gives 0 in this stub. Unity instead throws
			// ArgumentException for an axis that is not set up.
			return 0f;
		}

		internal static void EndFrame()
		{
			Array.Clear(down, 0, 3);
			Array.Clear(up, 0, 3);
			delta = Vector3.zero;
			wheel = 0f;
		}
	}

	/// <summary>
	/// The engine's loop: each frame Start (once), Update, coroutines, LateUpdate, then OnGUI once
	/// per queued GUI event and once for Repaint. Errors in a script are printed and the frame goes on.
	/// </summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Event> guiEvents = new List<Event>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		/// <summary>Destroys every object and clears time and input, for tests.</summary>
		public static void Reset()
		{
			foreach (GameObject o in objects) o.Kill();
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			guiEvents.Clear();
			Time.now = 0;
			Time.frameCount = 0;
			Input.EndFrame();
			Array.Clear(Input.held, 0, 3);
			Input.keys.Clear();
			Input.mousePosition = Vector3.zero;
		}

		public static void Frame()
		{
			Time.frameCount++;
			Time.now += Time.deltaTime;
			MonoBehaviour[] list = behaviours.ToArray();
			foreach (MonoBehaviour b in list) {
				if (Runs(b) && !b.started) {
					b.started = true;
					Call(b, "Start");
				}
			}
			foreach (MonoBehaviour b in list) if (Runs(b) && b.started) Call(b, "Update");
			foreach (Coroutine c in coroutines.ToArray()) {
				if (!c.done && !(c.owner && c.owner.gameObject.activeSelf)) c.done = true;
				if (!c.done && Ready(c)) Step(c);
			}
			coroutines.RemoveAll(c => c.done);
			foreach (MonoBehaviour b in list) if (Runs(b) && b.started) Call(b, "LateUpdate");
			// Only Repaint and the queued input events reach OnGUI in this stub. Unity also sends
			// a Layout event ahead of each of them.
			guiEvents.Add(new Event(EventType.Repaint, KeyCode.None));
			Event[] events = guiEvents.ToArray();
			guiEvents.Clear();
			foreach (Event e in events) {
				Event.current = e;
				foreach (MonoBehaviour b in behaviours.ToArray()) {
					if (Runs(b) && b.started) {
						GUI.BeginPass();
						Call(b, "OnGUI");
					}
				}
			}
			Event.current = null;
			GUILayout.EndRepaint();
			Input.EndFrame();
		}

		public static void Wait(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Ceiling(seconds * 60f - 0.001f));
			for (int i = 0; i < frames; i++) Frame();
		}

		static bool Runs(MonoBehaviour b) { return b && b.enabled && b.awoken && b.gameObject.activeSelf; }

		internal static void Wake(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null) return;
			if (!b.awoken) {
				b.awoken = true;
				Call(b, "Awake");
			}
			if (b.enabled) Call(b, "OnEnable");
		}

		/// <summary>Calls a method found by name at any access level, with the value when it takes one.</summary>
		internal static bool Call(object target, string name, object value = null)
		{
			MethodInfo m = FindMethod(target.GetType(), name, 1) ?? FindMethod(target.GetType(), name, 0);
			if (m == null) return false;
			try {
				object[] args = null;
				ParameterInfo[] parameters = m.GetParameters();
				if (parameters.Length == 1) {
					Type p = parameters[0].ParameterType;
					args = new object[] { value == null || p.IsInstanceOfType(value) ? value : Convert.ChangeType(value, p, CultureInfo.InvariantCulture) };
				}
				object result = m.Invoke(target, args);
				if (result is IEnumerator && target is MonoBehaviour) StartCoroutine((MonoBehaviour)target, (IEnumerator)result);
			} catch (TargetInvocationException e) {
				Console.WriteLine("[exception] " + target.GetType().Name + "." + name + ": " + e.InnerException);
			}
			return true;
		}

		static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			var key = (type, name, parameters);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name == name && m.GetParameters().Length == parameters) found = m;
				}
			}
			methods[key] = found;
			return found;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { routine = routine, owner = owner };
			Step(c);
			if (!c.done) coroutines.Add(c);
			return c;
		}

		static bool Ready(Coroutine c)
		{
			if (c.child != null) return c.child.done;
			if (c.until > 0) return Time.now >= c.until - 1e-6;
			return Time.frameCount > c.frame;
		}

		static void Step(Coroutine c)
		{
			c.child = null;
			c.until = 0;
			c.frame = Time.frameCount;
			try {
				if (!c.routine.MoveNext()) {
					c.done = true;
					return;
				}
			} catch (Exception e) {
				Console.WriteLine("[exception] coroutine of " + c.owner.GetType().Name + ": " + e);
				c.done = true;
				return;
			}
			if (c.routine.Current is WaitForSeconds) c.until = Time.now + ((WaitForSeconds)c.routine.Current).seconds;
			c.child = c.routine.Current as Coroutine;
		}

		// ------------------------------------------------------------------
		// The host's input: typed commands, one a line, GUI pixels from the top-left.
		// ------------------------------------------------------------------

		/// <summary>Brings the scene up with a few frames, then reads commands until quit or the end of input.</summary>
		public static void Run(TextReader input)
		{
			Wait(0.1f);
			ShowView();
			string line;
			while ((line = input.ReadLine()) != null && Command(line)) { }
		}

		/// <summary>Runs one typed command; false for quit.</summary>
		public static bool Command(string line)
		{
			string[] a = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (a.Length == 0) return true;
			try {
				switch (a[0]) {
					case "move": MoveMouse(F(a[1]), F(a[2])); break;
					case "click":
						MoveMouse(F(a[1]), F(a[2]));
						Button(MouseButton(a), true);
						Button(MouseButton(a), false);
						break;
					case "drag":
						int button = MouseButton(a);
						Vector3 start = Input.mousePosition;
						Button(button, true);
						for (int i = 1; i <= 20; i++) MoveMouse(start.x + F(a[1]) * i / 20f, Screen.height - start.y + F(a[2]) * i / 20f);
						Button(button, false);
						break;
					case "scroll":
						Input.wheel = F(a[1]);
						Frame();
						break;
					case "hold": Key(ParseKey(a[1]), true); Frame(); break;
					case "release": Key(ParseKey(a[1]), false); Frame(); break;
					case "keys":
						for (int i = 1; i < a.Length; i++) Key(ParseKey(a[i]), true);
						Frame();
						for (int i = 1; i < a.Length; i++) Key(ParseKey(a[i]), false);
						Frame();
						break;
					case "wait": Wait(F(a[1])); break;
					case "send":
						GameObject target = GameObject.Find(a[1]);
						if (target) target.SendMessage(a[2], a.Length > 3 ? a[3] : null);
						else Console.WriteLine("no object named " + a[1]);
						Frame();
						break;
					case "quit": return false;
					default: Console.WriteLine("unknown command: " + a[0]); break;
				}
			} catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException) {
				Console.WriteLine("bad command: " + line);
			}
			ShowView();
			return true;
		}

		static string shownCamera;

		/// <summary>
		/// What the screen would show: the main camera's pose and each animation's speed, when
		/// they have changed.
		/// </summary>
		static void ShowView()
		{
			Camera c = Camera.mainCamera;
			string pose = c ? "[camera] at " + c.transform.position + " facing " + c.transform.forward : null;
			if (pose != null && pose != shownCamera) Console.WriteLine(pose);
			shownCamera = pose;
			foreach (GameObject o in objects) {
				Animation a = o ? o.animation : null;
				string speed = a ? a.speed.ToString("0.##", CultureInfo.InvariantCulture) : null;
				if (speed != null && speed != a.shownSpeed) Console.WriteLine("[animation] " + o.name + ": speed " + speed);
				if (a) a.shownSpeed = speed;
			}
		}

		static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		static int MouseButton(string[] a) { return a.Length > 3 ? int.Parse(a[3]) : 0; }

		static KeyCode ParseKey(string s)
		{
			if (s.Length == 1 && char.IsDigit(s[0])) s = "Alpha" + s;
			return (KeyCode)Enum.Parse(typeof(KeyCode), s, true);
		}

		static void MoveMouse(float x, float guiY)
		{
			Vector3 p = new Vector3(x, Screen.height - guiY, 0f);
			Input.delta += p - Input.mousePosition;
			Input.mousePosition = p;
			Frame();
		}

		static void Button(int button, bool pressed)
		{
			Input.held[button] = pressed;
			if (pressed) Input.down[button] = true;
			else Input.up[button] = true;
			guiEvents.Add(new Event(pressed ? EventType.MouseDown : EventType.MouseUp, KeyCode.None));
			Frame();
		}

		static void Key(KeyCode key, bool pressed)
		{
			if (pressed) Input.keys.Add(key);
			else Input.keys.Remove(key);
			guiEvents.Add(new Event(pressed ? EventType.KeyDown : EventType.KeyUp, key));
			// As in Unity, a printable key's down also comes as a character event with no key code.
			if (pressed && key >= KeyCode.Space && key <= KeyCode.Z) guiEvents.Add(new Event(EventType.KeyDown, KeyCode.None));
		}
	}
}
