// Stand-in for Unity's Debug: the log goes to the console.
using System;

namespace UnityEngine
{
	public enum LogType { Error, Warning, Log, Exception }

	public static class Debug
	{
		static void Write(LogType type, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			string prefix = type == LogType.Log ? string.Empty : type + ": ";
			Console.WriteLine(prefix + text);
		}


		public static void Log(object message) { Write(LogType.Log, message); }
		public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		/// <summary>
		/// Without args this stub prints the format unparsed, so braces differ from Unity, which
		/// always runs string.Format.
		/// </summary>
		public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, args.Length == 0 ? format : string.Format(format, args)); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, args.Length == 0 ? format : string.Format(format, args)); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
	}
}
