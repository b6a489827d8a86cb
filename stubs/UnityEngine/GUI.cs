// Stand-in for the Unity engine (not Unity itself): the immediate-mode GUI. Nothing is drawn;
// buttons and toggles answer a MouseUp inside their rect, so typed clicks reach them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum EventType { MouseDown, MouseUp, KeyDown, KeyUp, Repaint, Used }

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow,
		RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt
	}

	public sealed class Event
	{
		public EventType type;
		public readonly KeyCode keyCode;
		public readonly bool isKey;

		public Event(EventType type, KeyCode keyCode)
		{
			this.type = type;
			this.keyCode = keyCode;
			isKey = type == EventType.KeyDown || type == EventType.KeyUp;
		}

		public static Event current { get; internal set; }

		public void Use() { type = EventType.Used; }
	}

	public class GUIStyle { }

	public class GUISkin : Object { }

	public sealed class GUILayoutOption { }

	/// <summary>Prints the text it is given, as the screen would show it.</summary>
	public class GUIText : Behaviour
	{
		string shown;

		public string text {
			get { return shown; }
			set { shown = value; Console.WriteLine("[text] " + name + ": " + value); }
		}
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public static class GUI
	{
		static readonly Stack<Vector2> groups = new Stack<Vector2>();
		static Vector2 offset;

		public static GUISkin skin;
		public static Color color = Color.white;
		public static bool enabled = true;

		internal static void BeginPass()
		{
			groups.Clear();
			offset = Vector2.zero;
			enabled = true;
			color = Color.white;
			skin = null;
			GUILayout.BeginPass();
		}

		/// <summary>True once, for a MouseUp inside the rect (offset by open groups) while enabled.</summary>
		internal static bool Clicked(Rect rect)
		{
			Event e = Event.current;
			if (e == null || e.type != EventType.MouseUp || !enabled) return false;
			Vector2 mouse = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y) - offset;
			if (!rect.Contains(mouse)) return false;
			e.Use();
			return true;
		}

		public static bool Button(Rect position, string text) { return Clicked(position); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Clicked(position); }
		public static bool Button(Rect position, string text, string styleName) { return Clicked(position); }

		public static bool Toggle(Rect position, bool value, string text) { return Clicked(position) ? !value : value; }
		public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return Toggle(position, value, text); }

		public static void DrawTexture(Rect position, Texture image) { }

		public static void BeginGroup(Rect position)
		{
			groups.Push(offset);
			offset = offset + new Vector2(position.x, position.y);
		}

		public static void EndGroup() { offset = groups.Pop(); }
	}

	/// <summary>
	/// Each control takes one 20-pixel row below the last, from the area's top-left (as wide as the
	/// area) or, outside an area, from the screen's (200 pixels wide).
	/// </summary>
	public static class GUILayout
	{
		static Rect area;
		static bool inArea;
		static float areaRow, screenRow;
		static readonly List<string> labels = new List<string>();
		static int shownLabels;

		internal static void BeginPass()
		{
			inArea = false;
			screenRow = 0;
		}

		static Rect Next()
		{
			Rect r;
			if (inArea) {
				r = new Rect(area.x, area.y + areaRow, area.width, 20);
				areaRow += 20;
			} else {
				r = new Rect(0, screenRow, 200, 20);
				screenRow += 20;
			}
			return r;
		}

		public static void BeginArea(Rect screenRect)
		{
			area = screenRect;
			areaRow = 0;
			inArea = true;
		}

		public static void EndArea() { inArea = false; }

		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Clicked(Next()); }
		public static void Box(string text, params GUILayoutOption[] options) { Next(); }
		public static void Label(string text, params GUILayoutOption[] options)
		{
			Next();
			if (Event.current.type == EventType.Repaint) labels.Add(text);
		}

		/// <summary>What the screen would show of the labels: a line when one appears or goes.</summary>
		internal static void EndRepaint()
		{
			if (labels.Count > shownLabels) Console.WriteLine("[gui] label shown: " + labels[labels.Count - 1].Split('\n')[0]);
			if (labels.Count < shownLabels) Console.WriteLine("[gui] label hidden");
			shownLabels = labels.Count;
			labels.Clear();
		}
		public static string TextArea(string text, params GUILayoutOption[] options) { Next(); return text; }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
	}
}
