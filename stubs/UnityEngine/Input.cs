// Part of the plain stand-in for the Unity engine (not Unity), used because Unity can't be had here.
// Input reads what the host holds (Host.heldKeys, heldButtons, axes, touchCount); Screen has a fixed size.
namespace UnityEngine
{
	public enum KeyCode
	{
		Space,
		D,
	}

	public static class Input
	{
		public static int touchCount { get { return Host.touchCount; } }

		// key names as Unity spells them: "left", "right", "space", "d"
		public static bool GetKey(string name) { return Host.heldKeys.Contains(name); }
		public static bool GetKey(KeyCode key) { return GetKey(key.ToString().ToLowerInvariant()); }
		public static bool GetButton(string buttonName) { return Host.heldButtons.Contains(buttonName); }
		public static float GetAxis(string axisName) { return Host.axes.TryGetValue(axisName, out float v) ? v : 0; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		public static int width { get { return 1920; } }
		public static int height { get { return 1080; } }
		public static int sleepTimeout { get; set; }
	}
}
