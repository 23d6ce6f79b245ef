// Stand-in for the Unity engine's Debug (UnityEngine): messages go to the console (unless
// EngineHost.LogToConsole is off) and to Application.logMessageReceived; drawing helpers draw nothing.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Write(LogType.Log, message, null);
		}

		public static void Log(object message, Object context)
		{
			Write(LogType.Log, message, context);
		}

		public static void LogWarning(object message)
		{
			Write(LogType.Warning, message, null);
		}

		public static void LogWarning(object message, Object context)
		{
			Write(LogType.Warning, message, context);
		}

		public static void LogError(object message)
		{
			Write(LogType.Error, message, null);
		}

		public static void LogError(object message, Object context)
		{
			Write(LogType.Error, message, context);
		}

		public static void LogException(Exception exception)
		{
			LogException(exception, null);
		}

		public static void LogException(Exception exception, Object context)
		{
			// Messages and event delegates are called through reflection; the engine reports the
			// exception the game threw, not the reflection wrapper around it.
			while (exception is System.Reflection.TargetInvocationException && exception.InnerException != null)
			{
				exception = exception.InnerException;
			}
			string text = exception == null ? "null exception" : exception.GetType().FullName + ": " + exception.Message;
			Emit(LogType.Exception, text, exception != null ? exception.StackTrace ?? "" : "", exception != null ? exception.ToString() : text);
		}

		public static void DrawLine(Vector3 start, Vector3 end)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color)
		{
		}

		// Pauses the editor in the engine; a player goes on.
		public static void Break()
		{
		}

		private static void Write(LogType type, object message, Object context)
		{
			string text = message == null ? "Null" : message.ToString();
			Emit(type, text, "", null);
		}

		private static void Emit(LogType type, string text, string stackTrace, string consoleText)
		{
			if (EngineHost.LogToConsole)
			{
				string line = consoleText ?? text;
				switch (type)
				{
					case LogType.Warning:
						line = "Warning: " + line;
						break;
					case LogType.Error:
					case LogType.Assert:
						line = "Error: " + line;
						break;
					case LogType.Exception:
						line = "Exception: " + line;
						break;
				}
				Console.WriteLine(line);
			}
			Application.CallLogCallback(text, stackTrace, type);
		}
	}
}
