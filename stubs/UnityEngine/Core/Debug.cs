// Engine stand-in: UnityEngine.Debug. Logs go to the console's error stream (standard output is
// the host's screen); Application.logMessageReceived hears them as in Unity.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Warning,
        Log,
        Exception
    }

    public static class Debug
    {
        internal static void Write(LogType type, string message, string stackTrace)
        {
            string prefix = type == LogType.Log ? "" : "[" + type + "] ";
            Console.Error.WriteLine(prefix + message + (type == LogType.Exception ? "\n" + stackTrace : ""));
            Application.RaiseLog(message, stackTrace, type);
        }

        public static void Log(object message)
        {
            Write(LogType.Log, message?.ToString() ?? "Null", "");
        }

        public static void LogFormat(string format, params object[] args)
        {
            Log(string.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, message?.ToString() ?? "Null", "");
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, message?.ToString() ?? "Null", "");
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            LogError(string.Format(format, args));
        }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
        }

        /// <summary>
        /// This overload and the other DrawLine and DrawRay overloads have empty bodies here, so
        /// nothing is drawn. In Unity they draw lines in the editor's Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
        {
        }
    }
}
