// Stand-in for the Unity engine: immediate-mode GUI, GUITexture/GUIText, the screen and input.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public static class GUI
    {
        public static int depth;
        public static bool enabled = true;
        public static Color color = Color.white;
        public static GUISkin skin;
        static readonly Stack<Vector2> origins = new Stack<Vector2>();
        static Vector2 origin;
        static bool clickUsed;
        static List<string> drawn = new List<string>();
        static string owner;

        /// <summary>OnGUI is called once for each GUI event of the frame: layout, each input event, repaint.</summary>
        internal static void Frame(List<Behaviour> scripts)
        {
            drawn = new List<string>();
            clickUsed = false;
            foreach (EventType type in Events())
            {
                Event.current = new Event { type = type };
                foreach (Behaviour b in scripts.Where(b => b && b.enabled))
                {
                    depth = 0; enabled = true; color = Color.white; skin = null;
                    origins.Clear(); origin = Vector2.zero;
                    owner = b.GetType().Name;
                    Host.Call(b, "OnGUI", null, false);
                    b.guiDepth = depth;
                }
            }
            foreach (Component c in Host.SceneComponents())
            {
                if (c is GUITexture gt && gt.enabled) drawn.Add("GUITexture " + gt.name + " tex=" + (gt.texture ? gt.texture.name : "none") + " alpha=" + F(gt.color.a));
                if (c is GUIText tx && tx.enabled && tx.text != "") drawn.Add("GUIText " + tx.name + " \"" + tx.text + "\" alpha=" + F(tx.material.color.a));
            }
            Host.Drawn = drawn;
        }

        static List<EventType> Events()
        {
            List<EventType> events = new List<EventType> { EventType.Layout };
            if (Input.buttonDown) events.Add(EventType.MouseDown);
            else if (Input.buttonHeld && !Input.mouseGui.Equals(Input.lastMouseGui)) events.Add(EventType.MouseDrag);
            if (Input.buttonUp) events.Add(EventType.MouseUp);
            events.AddRange(Input.keysDown.Select(k => EventType.KeyDown));
            events.Add(EventType.Repaint);
            return events;
        }

        static string F(float v) { return v.ToString("0.##", CultureInfo.InvariantCulture); }

        static Rect Abs(Rect r) { return new Rect(r.x + origin.x, r.y + origin.y, r.width, r.height); }

        static void Draw(string kind, Rect r, string text, Texture image)
        {
            if (Event.current.type != EventType.Repaint) return;
            Rect a = Abs(r);
            drawn.Add(owner + " " + kind + " [" + F(a.x) + "," + F(a.y) + "," + F(a.width) + "," + F(a.height) + "]"
                + (string.IsNullOrEmpty(text) ? "" : " \"" + text + "\"") + (image ? " tex=" + image.name : "")
                + (enabled ? "" : " (disabled)") + (color.a < 1 ? " alpha=" + F(color.a) : ""));
        }

        static bool Clicked(Rect r)
        {
            Rect a = Abs(r);
            if (!enabled || clickUsed || Event.current.type != EventType.MouseUp || !a.Contains(Input.mouseGui) || !a.Contains(Input.pressGui)) return false;
            clickUsed = true;
            return true;
        }

        static bool Held(Rect r)
        {
            return enabled && Event.current.type == EventType.Repaint && Input.buttonHeld && Abs(r).Contains(Input.mouseGui);
        }

        public static void Box(Rect position, string text, GUIStyle style) { Draw("Box", position, text, style != null ? style.normal.background : null); }
        public static void Label(Rect position, string text, GUIStyle style) { Draw("Label", position, text, null); }
        public static void Label(Rect position, Texture image, GUIStyle style) { Draw("Label", position, null, image); }
        public static void Label(Rect position, Texture image) { Draw("Label", position, null, image); }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Draw("Button", position, text, style != null ? style.normal.background : null);
            return Clicked(position);
        }

        public static bool Button(Rect position, Texture image, GUIStyle style)
        {
            Draw("Button", position, null, image);
            return Clicked(position);
        }

        public static bool RepeatButton(Rect position, Texture image, GUIStyle style)
        {
            Draw("RepeatButton", position, null, image);
            return Held(position);
        }

        public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
        {
            Draw("Toggle", position, (value ? "on" : "off") + text, null);
            return Clicked(position) ? !value : value;
        }

        public static bool Toggle(Rect position, bool value, string text) { return Toggle(position, value, text, null); }

        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            Draw("Slider", position, F(value), null);
            bool dragged = Event.current.type == EventType.MouseDown || Event.current.type == EventType.MouseDrag;
            if (!enabled || !dragged || !Abs(position).Contains(Input.mouseGui) || !Abs(position).Contains(Input.pressGui)) return value;
            float t = Mathf.Clamp01((Input.mouseGui.x - Abs(position).x) / position.width);
            return leftValue + (rightValue - leftValue) * t;
        }

        public static void BeginGroup(Rect position)
        {
            origins.Push(origin);
            origin = new Vector2(origin.x + position.x, origin.y + position.y);
        }

        public static void EndGroup() { if (origins.Count > 0) origin = origins.Pop(); }

        /// <summary>
        /// Only the vertical scroll is clamped to the content here, x passes through unchanged, and
        /// nothing is clipped and no scrollbars are drawn; Unity's scroll view clamps both axes and
        /// draws the bars.
        /// </summary>
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
        {
            float maxY = Mathf.Max(0, viewRect.height - position.height);
            scrollPosition.y = Mathf.Clamp(scrollPosition.y, 0, maxY);
            origins.Push(origin);
            origin = new Vector2(origin.x + position.x - scrollPosition.x, origin.y + position.y - scrollPosition.y);
            return scrollPosition;
        }

        public static void EndScrollView() { EndGroup(); }
    }

    public enum EventType { MouseDown, MouseUp, MouseDrag, KeyDown, Repaint, Layout }

    /// <summary>The GUI event that OnGUI is called for.</summary>
    public class Event
    {
        public static Event current;
        public EventType type;
    }

    public enum TextAnchor { UpperLeft, UpperCenter }

    public class GUIStyleState
    {
        public Texture2D background;
    }

    [System.Serializable]
    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public RectOffset padding = new RectOffset(0, 0, 0, 0);
        public TextAnchor alignment;

        /// <summary>
        /// Any string becomes a blank style here and the name is ignored, whereas Unity looks the
        /// name up in the current GUI.skin.
        /// </summary>
        public static implicit operator GUIStyle(string name) { return new GUIStyle(); }
    }

    public class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
    }

    public class GUISkin : Object { }

    /// <summary>A flat screen texture: position is in viewport units (0 to 1 from the bottom left), localScale its size.</summary>
    public class GUITexture : Behaviour
    {
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);

        public bool HitTest(Vector3 screenPosition)
        {
            Vector3 p = transform.position, s = transform.localScale;
            float x = (p.x - s.x / 2) * Screen.width, y = (p.y - s.y / 2) * Screen.height;
            return screenPosition.x >= x && screenPosition.x <= x + s.x * Screen.width
                && screenPosition.y >= y && screenPosition.y <= y + s.y * Screen.height;
        }
    }

    public class GUIText : Behaviour
    {
        public string text = "";
        public Material material = new Material();

        internal override Component Clone()
        {
            GUIText t = (GUIText)base.Clone();
            t.material = new Material { color = material.color };
            return t;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 480 by 320 that the host may overwrite, where Unity's Screen.width and height
        /// are read-only and follow the real window.
        /// </summary>
        public static int width = 480;
        public static int height = 320;
        public static bool fullScreen;
    }

    public enum TouchPhase { Moved = 1 }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 deltaPosition;
    }

    public static class Input
    {
        internal static Vector2 mouseGui, pressGui, lastMouseGui;
        internal static bool buttonHeld, buttonDown, buttonUp;
        internal static HashSet<string> keysHeld = new HashSet<string>(), keysDown = new HashSet<string>();

        internal static void Clear()
        {
            buttonHeld = buttonDown = buttonUp = false;
            keysHeld.Clear(); keysDown.Clear();
        }

        internal static void EndFrame()
        {
            buttonDown = buttonUp = false;
            keysDown.Clear();
            lastMouseGui = mouseGui;
        }

        public static Vector3 mousePosition { get { return new Vector3(mouseGui.x, Screen.height - mouseGui.y, 0); } }
        /// <summary>
        /// No touch is ever reported, so scripts see only the mouse; on a touch device Unity counts
        /// the fingers that are down.
        /// </summary>
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { return new Touch(); }

        /// <summary>
        /// Only "Fire1" is known, as the mouse button; any other name gives false here, where Unity
        /// throws for a button not set up in its Input Manager.
        /// </summary>
        public static bool GetButton(string name) { return name == "Fire1" && buttonHeld; }
        public static bool GetButtonDown(string name) { return name == "Fire1" && buttonDown; }
        public static bool GetButtonUp(string name) { return name == "Fire1" && buttonUp; }
        public static bool GetKey(string name) { return keysHeld.Contains(name); }
        public static bool GetKeyDown(string name) { return keysDown.Contains(name); }

        /// <summary>"Mouse Y": the mouse's upward movement this frame, at Unity's default sensitivity of 0.1.</summary>
        public static float GetAxis(string axisName)
        {
            // Any other axis name gives 0 here, even names that Unity's default Input Manager
            // defines, such as "Horizontal".
            return axisName == "Mouse Y" ? (lastMouseGui.y - mouseGui.y) * 0.1f : 0;
        }

        public static void ResetInputAxes()
        {
            // Only this frame's presses are dropped, and held keys and the held button stay down;
            // Unity makes every button and axis read as released for one frame.
            keysDown.Clear();
            buttonDown = false;
        }
    }
}
