// Stand-in for the Unity engine's Debug log (no engine here): every line goes to Engine.Log,
// errors and exceptions also to Engine.Errors; Engine.Echo copies them to the console.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static void Write(string line, bool error)
		{
			Engine.Log.Add(line);
			if (error) Engine.Errors.Add(line);
			if (Engine.Echo) Console.WriteLine(line);
		}

		public static void Log(object message) { Write(message?.ToString() ?? "Null", false); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarning(object message) { Write("Warning: " + message, false); }
		public static void LogError(object message) { Write("Error: " + message, true); }
		public static void LogException(Exception exception) { Write("Exception: " + exception, true); }
	}
}
