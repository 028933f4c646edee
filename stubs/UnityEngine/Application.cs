// Stand-in for the Unity engine's Application, Screen, Input and SceneManager (no engine here): fixed
// platform facts, a settable screen size, touches fed by the host, scene loads handed to Engine.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SystemLanguage { English, Japanese, Korean, Spanish }
	public enum RuntimePlatform { Android, IPhonePlayer, WP8Player }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public static class Application
	{
		public static readonly List<string> OpenedUrls = new List<string>();
		/// <summary>
		/// Always English in this stub, unlike Unity, which reports the device's language.
		/// </summary>
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		/// <summary>
		/// Always Android in this stub, unlike Unity, which reports the platform actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string loadedLevelName { get { return Engine.loadedScene; } }
		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
		/// <summary>
		/// Only logs the address and adds it to OpenedUrls; nothing is opened, unlike Unity, which
		/// hands the address to the system.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); OpenedUrls.Add(url); }
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static Touch[] pending = new Touch[0];
		public static Touch[] touches { get; private set; } = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		// Host: these touches are seen during the next frame, then cleared.
		public static void SetTouches(params Touch[] t) { pending = t ?? new Touch[0]; }
		internal static void NextFrame() { touches = pending; pending = new Touch[0]; }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Engine.RequestLoad(sceneName); }
		public static Scene GetActiveScene() { return new Scene { name = Engine.loadedScene }; }
	}
}
