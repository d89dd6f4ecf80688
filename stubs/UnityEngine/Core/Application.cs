// Stands in for the Unity engine: Application (quit with its handlers, frame rate, log event).
// Quit does not end the process: it ends the frame runner's run with the exit code.
using System;

namespace UnityEngine
{
    public static class Application
    {
        private static bool s_Asking;

        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event Func<bool> wantsToQuit;

        public static event Action quitting;

        public static event LogCallback logMessageReceived;

        // 0 or less: no target; the frame runner then steps 1/60 s a frame.
        public static int targetFrameRate { get; set; } = -1;

        public static bool isPlaying
        {
            get { return true; }
        }

        public static void Quit()
        {
            Quit(0);
        }

        // Every wantsToQuit handler is asked; one false cancels. Then quitting is raised.
        public static void Quit(int exitCode)
        {
            if (EngineLoop.HasQuit || s_Asking)
            {
                return;
            }
            s_Asking = true;
            try
            {
                if (wantsToQuit != null)
                {
                    foreach (Func<bool> handler in wantsToQuit.GetInvocationList())
                    {
                        if (!handler())
                        {
                            return;
                        }
                    }
                }
                EngineLoop.HasQuit = true;
                EngineLoop.ExitCode = exitCode;
                quitting?.Invoke();
            }
            finally
            {
                s_Asking = false;
            }
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }

        internal static void Clear()
        {
            wantsToQuit = null;
            quitting = null;
            logMessageReceived = null;
            targetFrameRate = -1;
            s_Asking = false;
        }
    }
}
