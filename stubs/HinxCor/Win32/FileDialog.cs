// Replaces the maker's HinxCor library (HinxCor.Win32 file dialogs), written for the project's callers.
using System;
using Forms = System.Windows.Forms;

namespace HinxCor.Win32
{
    /// <summary>
    /// Asks for a file to open or a place to save through the Windows Forms dialogs (under Mono
    /// they need a display, such as Xvfb's). The filter has the Windows Forms form, for example
    /// "Images|*.png;*.jpg|All files|*.*".
    /// </summary>
    public static class FileDialog
    {
        /// <summary>
        /// Set by tests only: when set, it is given (filter, isSave) and its answer, a path or null
        /// for a cancelled dialog, is returned instead of showing a dialog.
        /// </summary>
        public static Func<string, bool, string> TestAnswer;

        /// <summary>The chosen existing file, or null when the user cancels.</summary>
        public static string OpenFile(string filter)
        {
            return Show(filter, false);
        }

        /// <summary>The chosen place to save, or null when the user cancels.</summary>
        public static string SaveFile(string filter)
        {
            return Show(filter, true);
        }

        private static string Show(string filter, bool save)
        {
            Func<string, bool, string> answer = TestAnswer;
            if (answer != null)
            {
                return answer(filter, save);
            }
            try
            {
                using (Forms.FileDialog dialog = save ? (Forms.FileDialog)new Forms.SaveFileDialog() : new Forms.OpenFileDialog())
                {
                    dialog.Filter = filter ?? string.Empty;
                    return dialog.ShowDialog() == Forms.DialogResult.OK ? dialog.FileName : null;
                }
            }
            catch (Exception e)
            {
                // No display: nothing can be chosen, which the callers handle as a cancel.
                UnityEngine.Debug.LogError("File dialog could not be shown: " + e.Message);
                return null;
            }
        }
    }
}
