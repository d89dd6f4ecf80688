/*
 * Collects the engine's log messages into a shared list. INIT subscribes the console's handler to
 * Application.logMessageReceived once, and each message is then stored as its log type and text;
 * the stack trace is dropped.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vision.Reporter
{
    /// <summary>
    /// The in-app log console: it captures the engine's log and the program's own log lines.
    /// </summary>
    public static class VisionReporterUtility
    {
        public static LogConsole Console { get; } = new LogConsole();

        private static bool hooked;

        public static void INIT()
        {
            // The flag keeps repeated calls from adding the handler twice, which would store every
            // message twice.
            if (hooked) return;
            hooked = true;
            Application.logMessageReceived += Console.Application_logMessageReceived;
        }

        public class LogConsole
        {
            public readonly List<KeyValuePair<LogType, string>> Lines = new List<KeyValuePair<LogType, string>>();

            public void Application_logMessageReceived(string condition, string stackTrace, LogType type)
            {
                // Readers should take the same lock on Lines, so they never see the list while a
                // line is being added.
                lock (Lines) Lines.Add(new KeyValuePair<LogType, string>(type, condition));
            }
        }
    }
}
