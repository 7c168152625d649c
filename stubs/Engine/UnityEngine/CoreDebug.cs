// Stand-in for Unity's Debug: messages go to standard output (warnings "Warning: ", errors "Error: ",
// exceptions "Exception: ").
using System;
using System.Diagnostics;

namespace UnityEngine
{
	public static class Debug
	{
		public static bool isDebugBuild { get { return false; } }

		static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}

		public static void Log(object message)
		{
			Console.Out.WriteLine(Text(message));
		}

		public static void Log(object message, Object context)
		{
			Log(message);
		}

		public static void LogFormat(string format, params object[] args)
		{
			Log(string.Format(format, args));
		}

		public static void LogWarning(object message)
		{
			Console.Out.WriteLine("Warning: " + Text(message));
		}

		public static void LogWarning(object message, Object context)
		{
			LogWarning(message);
		}

		public static void LogWarningFormat(string format, params object[] args)
		{
			LogWarning(string.Format(format, args));
		}

		public static void LogError(object message)
		{
			Console.Out.WriteLine("Error: " + Text(message));
		}

		public static void LogError(object message, Object context)
		{
			LogError(message);
		}

		public static void LogErrorFormat(string format, params object[] args)
		{
			LogError(string.Format(format, args));
		}

		/// <summary>"Exception: Type: message (at Class.Method)".</summary>
		public static void LogException(Exception exception)
		{
			Console.Out.WriteLine("Exception: " + Describe(exception));
		}

		public static void LogException(Exception exception, Object context)
		{
			LogException(exception);
		}

		internal static string Describe(Exception e)
		{
			while (e is System.Reflection.TargetInvocationException && e.InnerException != null)
			{
				e = e.InnerException;
			}
			string where = "";
			try
			{
				StackFrame frame = new StackTrace(e).GetFrame(0);
				System.Reflection.MethodBase m = frame != null ? frame.GetMethod() : null;
				if (m != null)
				{
					where = " (at " + (m.DeclaringType != null ? m.DeclaringType.FullName + "." : "") + m.Name + ")";
				}
			}
			catch (Exception)
			{
			}
			return e.GetType().Name + ": " + e.Message + where;
		}

		public static void Assert(bool condition)
		{
			if (!condition)
			{
				LogError("Assertion failed");
			}
		}

		public static void Assert(bool condition, object message)
		{
			if (!condition)
			{
				LogError(message);
			}
		}

		public static void DrawLine(Vector3 start, Vector3 end)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f)
		{
		}

		public static void Break()
		{
		}
	}
}
