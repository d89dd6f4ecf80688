// Stands in for the Unity engine: Debug and LogType. Messages go to the console and to
// Application.logMessageReceived; a message logged on another thread reaches the event on the
// main thread at the next frame.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Debug
    {
        private static readonly object s_Console = new object();
        private static readonly ConcurrentQueue<Tuple<string, string, LogType>> s_FromThreads =
            new ConcurrentQueue<Tuple<string, string, LogType>>();

        internal static Thread s_MainThread;

        public static void Log(object message)
        {
            Write(LogType.Log, Text(message), string.Empty);
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, Text(message), string.Empty);
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            Write(LogType.Warning, string.Format(format, args), string.Empty);
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, Text(message), string.Empty);
        }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message,
                exception.StackTrace ?? string.Empty);
        }

        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        private static void Write(LogType type, string condition, string stackTrace)
        {
            lock (s_Console)
            {
                if (type == LogType.Log)
                {
                    Console.WriteLine(condition);
                }
                else
                {
                    Console.Error.WriteLine(type + ": " + condition
                        + (stackTrace.Length > 0 ? "\n" + stackTrace : string.Empty));
                }
            }
            // Until the frame runner or Reset has run once, the main thread is unknown, so a
            // message from any thread raises the event at once on that thread; Unity raises
            // logMessageReceived only on the main thread.
            if (s_MainThread != null && Thread.CurrentThread != s_MainThread)
            {
                s_FromThreads.Enqueue(Tuple.Create(condition, stackTrace, type));
                return;
            }
            Raise(condition, stackTrace, type);
        }

        private static void Raise(string condition, string stackTrace, LogType type)
        {
            try
            {
                Application.RaiseLog(condition, stackTrace, type);
            }
            catch (Exception e)
            {
                lock (s_Console)
                {
                    Console.Error.WriteLine("Exception in a log handler: " + e);
                }
            }
        }

        // On the main thread: hands the messages logged on other threads to the log event.
        internal static void FlushThreadMessages()
        {
            Tuple<string, string, LogType> m;
            while (s_FromThreads.TryDequeue(out m))
            {
                Raise(m.Item1, m.Item2, m.Item3);
            }
        }
    }
}
