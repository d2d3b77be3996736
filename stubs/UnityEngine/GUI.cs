// Stand-in for the Unity engine: immediate-mode GUI. Nothing is drawn; what a Repaint would draw
// is listed for the log.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum EventType { MouseDown = 0, MouseUp = 1, MouseDrag = 3, Repaint = 7 }

    public class Event
    {
        public static Event current;
        public EventType type;
        public Vector2 mousePosition;
        internal Vector2 screen;
        internal bool touch;
    }

    public class GUIStyle
    {
        public string name = "";
    }

    public class GUISkin : Object
    {
        public GUIStyle[] customStyles = new GUIStyle[0];
        public GUIStyle GetStyle(string styleName) => customStyles.FirstOrDefault(s => s.name == styleName) ?? new GUIStyle { name = styleName };
    }

    public static class GUI
    {
        public static GUISkin skin = new GUISkin();
        public static string tooltip = "";
        internal static GameObject caller;
        internal static readonly List<string> drawn = new List<string>();
        internal static readonly Stack<Rect> offsets = new Stack<Rect>();

        static Rect Place(Rect r)
        {
            foreach (Rect group in offsets) { r.x += group.x; r.y += group.y; }
            return r;
        }

        static Rect Draw(string what, Rect position)
        {
            Rect r = Place(position);
            if (Event.current.type == EventType.Repaint)
                drawn.Add(Engine.PathOf(caller) + ": " + what.Replace("\n", "\\n") + " " + r);
            return r;
        }

        public static bool Button(Rect position, string text) => Button(position, text, null);

        /// <summary>True on a mouse release inside the button.</summary>
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Rect r = Draw("Button \"" + text + "\"" + (style == null ? "" : " " + style.name), position);
            // Any mouse release inside counts, even one whose press began elsewhere; Unity's
            // button needs the press to begin on it too.
            return Event.current.type == EventType.MouseUp && r.Contains(Event.current.mousePosition);
        }

        public static void Box(Rect position, string text) => Draw("Box \"" + text + "\"", position);
        public static void Label(Rect position, string text) => Draw("Label \"" + text + "\"", position);
        public static void Label(Rect position, string text, GUIStyle style) => Draw("Label \"" + text + "\" " + style?.name, position);
        public static void Label(Rect position, Texture image) => Draw("Label " + image?.name, position);
        public static void DrawTexture(Rect position, Texture image) => Draw("Texture " + image?.name, position);
        /// <summary>
        /// Groups here only shift later rects by their corner; Unity also clips what is drawn
        /// inside to the group.
        /// </summary>
        public static void BeginGroup(Rect position) => offsets.Push(position);
        public static void EndGroup() => offsets.Pop();
    }
}
