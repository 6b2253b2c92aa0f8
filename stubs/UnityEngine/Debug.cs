// Part of the Unity stand-in: Debug writes its messages as lines on the console; drawing does nothing.
using System;

namespace UnityEngine
{
    public sealed class Debug
    {
        public static void Log(object message) { Console.WriteLine(Text(message)); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + Text(message)); }
        public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }

        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }

        static string Text(object message) { return message != null ? message.ToString() : "Null"; }
    }
}
