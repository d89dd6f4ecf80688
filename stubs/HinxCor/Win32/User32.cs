// Replaces the maker's HinxCor library (HinxCor.Win32.User32), written from its callers.
using System;

namespace HinxCor.Win32
{
    /// <summary>
    /// The window calls the launchers make. There are no native windows here (the user32 stand-in
    /// lists none), so every handle names no window and the answers are the Win32 ones for that.
    /// </summary>
    public static class User32
    {
        /// <summary>No window has a parent: IntPtr.Zero, as Win32 answers for a top-level or unknown window.</summary>
        public static IntPtr GetParent(IntPtr hWnd)
        {
            return IntPtr.Zero;
        }

        /// <summary>No window belongs to a thread or process: the process id becomes 0 and the thread id is 0.</summary>
        public static uint GetWindowThreadProcessId(IntPtr hWnd, ref uint processId)
        {
            processId = 0;
            return 0;
        }
    }
}
