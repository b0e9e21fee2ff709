// Stand-in for the Unity engine's immediate-mode GUI: no drawing; a label that shows a new text
// (held for a tenth of a second, so typing is not printed letter by letter) is printed as [label].
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum EventType { MouseDown, MouseUp, MouseMove, MouseDrag, KeyDown, KeyUp, ScrollWheel, Repaint, Layout }
	public class Event {
		public EventType type;
		public Vector2 mousePosition;
		public static Event current = new Event { type = EventType.Repaint };
	}

	public class GUIContent {
		public string text;
		public GUIContent(string text) { this.text = text; }
		public static GUIContent none => new GUIContent("");
	}

	[Serializable]
	public class GUIStyle {
		public int fontSize;
		public float fixedWidth, fixedHeight;
		/// <summary>A plain fixed-width measure: each character 0.6 of the font size wide, lines 1.2 high.</summary>
		public Vector2 CalcSize(GUIContent content) {
			float fs = fontSize > 0 ? fontSize : 13;
			string t = content?.text ?? "";
			if (t == "") return new Vector2(fixedWidth, fixedHeight);
			int longest = 0, lines = 0;
			foreach (string l in t.Split('\n')) { longest = Math.Max(longest, l.Length); lines++; }
			return new Vector2(fixedWidth > 0 ? fixedWidth : longest * fs * 0.6f, fixedHeight > 0 ? fixedHeight : lines * fs * 1.2f);
		}
	}
	public class GUISettings { public Color cursorColor; }
	public class GUISkin {
		public GUIStyle horizontalScrollbar = new GUIStyle { fixedHeight = 15 }, verticalScrollbar = new GUIStyle { fixedWidth = 15 };
		public GUISettings settings = new GUISettings();
	}

	public static class GUI {
		public static GUISkin skin = new GUISkin();
		static int depth, labelIndex;
		static string nextName = "", focused = "", typed;
		static Dictionary<int, (string text, int since, bool printed)> labels = new Dictionary<int, (string, int, bool)>();
		internal static void Reset() { skin = new GUISkin(); depth = 0; labels.Clear(); nextName = focused = ""; typed = null; }

		/// <summary>
		/// A frame gives OnGUI a MouseDown pass on click and then a Repaint pass, with no Layout
		/// event before them as Unity sends; mouse y is flipped into GUI coordinates, so y 600 on a
		/// 640-high screen becomes 40.
		/// </summary>
		internal static void Frame(Action onGui) {
			if (Input.GetMouseButtonDown(0)) {
				Event.current = new Event { type = EventType.MouseDown, mousePosition = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y) };
				onGui();
			}
			Event.current = new Event { type = EventType.Repaint, mousePosition = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y) };
			labelIndex = 0;
			onGui();
		}
		/// <summary>Host side: text typed into the focused text field.</summary>
		public static void Type(string text) { typed = text; }

		public static void BeginGroup(Rect r) { depth++; }
		public static void EndGroup() { depth--; }
		public static void Label(Rect r, string text) => Label(r, text, null);
		public static void Label(Rect r, string text, GUIStyle style) {
			if (Event.current.type != EventType.Repaint) return;
			int key = labelIndex++;
			text = text ?? "";
			if (!labels.TryGetValue(key, out var s) || s.text != text) s = (text, Time.frameCount, false);
			if (!s.printed && text != "" && Time.frameCount - s.since >= 6) {
				Console.WriteLine("[label] " + text.Replace("\n", " / "));
				s.printed = true;
			}
			labels[key] = s;
		}
		public static void SetNextControlName(string name) { nextName = name; }
		public static string GetNameOfFocusedControl() => focused;
		public static string TextField(Rect r, string text, int maxLength, GUIStyle style) {
			string name = nextName; nextName = "";
			if (Event.current.type == EventType.MouseDown && r.Contains(Event.current.mousePosition)) focused = name;
			if (Input.GetKeyDown(KeyCode.Backspace) && focused == name && text.Length > 0) text = text.Substring(0, text.Length - 1);
			if (typed != null) {
				focused = name;
				text = (text + typed).Length > maxLength ? (text + typed).Substring(0, maxLength) : text + typed;
				typed = null;
			}
			return text;
		}
		/// <summary>
		/// Scrollbars take no input and only clamp the value: value 90, size 20 and range 0 to 100
		/// give 80.
		/// </summary>
		public static float HorizontalScrollbar(Rect r, float value, float size, float left, float right) => Mathf.Clamp(value, left, Math.Max(left, right - size));
		public static float VerticalScrollbar(Rect r, float value, float size, float top, float bottom) => Mathf.Clamp(value, top, Math.Max(top, bottom - size));
	}
}
