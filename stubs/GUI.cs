// Stand-in for Unity's immediate-mode GUI: nothing is drawn; each call is recorded for EngineHost,
// and a button returns true when the host's pending click falls inside it.
namespace UnityEngine
{
	public static class GUI
	{
		public static GUISkin skin;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static bool enabled = true;

		public static void Box(Rect position, Texture image) { EngineHost.Draw("Box", position, NameOf(image)); }
		public static void Box(Rect position, string text) { EngineHost.Draw("Box", position, text); }
		public static void Label(Rect position, string text, GUIStyle style) { EngineHost.Draw("Label", position, text); }
		public static void DrawTexture(Rect position, Texture image) { EngineHost.Draw("Texture", position, NameOf(image)); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image); }
		public static bool Button(Rect position, Texture image) { return EngineHost.Draw("Button", position, NameOf(image)); }
		public static bool Button(Rect position, string text) { return EngineHost.Draw("Button", position, text); }

		/// <summary>Returns the scroll position kept inside the content, as Unity does.</summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			float maxY = viewRect.height - position.height;
			scrollPosition.y = scrollPosition.y > maxY ? maxY : scrollPosition.y;
			scrollPosition.y = scrollPosition.y < 0 ? 0 : scrollPosition.y;
			scrollPosition.x = 0;
			EngineHost.scrollOffsets.Push(new Vector2(position.x - scrollPosition.x, position.y - scrollPosition.y));
			return scrollPosition;
		}

		public static void EndScrollView() { EngineHost.scrollOffsets.Pop(); }

		private static string NameOf(Texture image) { return (object) image == null ? "" : image.name; }
	}
}
