// Part of the plain stand-in for the Unity engine (not Unity), used because Unity can't be had here.
// Immediate-mode GUI: Label and Button add their text to Host.guiTexts; a Button is true when the host clicked its text.
namespace UnityEngine
{
	public enum TextAnchor
	{
		MiddleLeft,
	}

	// where a control goes: nothing is drawn, so it holds nothing
	public struct Rect {}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public int fontSize;
		public TextAnchor alignment;
		public GUIStyleState normal = new GUIStyleState();

		public GUIStyle(string styleName) {}
	}

	public class GUIContent
	{
		public GUIContent(string text) {}
	}

	public static class GUILayoutUtility
	{
		public static Rect GetRect(GUIContent content, GUIStyle style) { return new Rect(); }
	}

	public static class GUI
	{
		public static void Label(Rect position, string text, GUIStyle style)
		{
			Host.guiTexts.Add(text);
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Host.guiTexts.Add(text);
			return text == Host.guiClick;
		}
	}
}
