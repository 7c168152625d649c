// Stand-in for Unity's Debug: messages go to standard output (warnings "Warning: ", errors "Error: ",
// exceptions "Exception: ").
using System;
using System.Diagnostics;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity, no stack trace is kept with a message, and there are no overloads taking a
	/// context object.
	/// </summary>
	public static class Debug
	{
		static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}

		public static void Log(object message)
		{
			Console.Out.WriteLine(Text(message));
		}

		public static void LogWarning(object message)
		{
			Console.Out.WriteLine("Warning: " + Text(message));
		}

		public static void LogError(object message)
		{
			Console.Out.WriteLine("Error: " + Text(message));
		}

		/// <summary>"Exception: Type: message (at Class.Method)".</summary>
		public static void LogException(Exception exception)
		{
			Console.Out.WriteLine("Exception: " + Describe(exception));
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
	}
}
