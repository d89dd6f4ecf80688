// Replaces the maker's HinxCor library (HinxCor.Win32.Kernel), written from its callers.
namespace HinxCor.Win32
{
    /// <summary>The kernel call the launchers make while searching their window.</summary>
    public static class Kernel
    {
        /// <summary>
        /// Does nothing: there is no Win32 last-error slot under Mono, and its only callers run it
        /// inside a window enumeration that finds no windows here.
        /// </summary>
        public static void SetLastError(uint errorCode)
        {
        }
    }
}
