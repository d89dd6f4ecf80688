// Replaces the maker's HinxCor library (HinxCor.Win32.MessageBox and its enums), written from its callers.
using System;
using Forms = System.Windows.Forms;

namespace HinxCor.Win32
{
    /// <summary>The answer to a message box; the numbers are the Win32 ones, which Windows Forms shares.</summary>
    public enum DialogResult
    {
        None = 0,
        OK = 1,
        Cancel = 2,
        Yes = 6,
        No = 7,
    }

    /// <summary>The buttons of a message box, as Win32 MB_* codes (shared by Windows Forms).</summary>
    public enum DefaultButtons
    {
        OK = 0,
        YesNoCancel = 3,
        YesNo = 4,
        MB_YESNO = 4,
    }

    /// <summary>The icon of a message box, as Win32 MB_ICON* codes (shared by Windows Forms).</summary>
    public enum DefaultICON
    {
        None = 0,
        Question = 0x20,
        MB_ICONQUESTION = 0x20,
        Information = 0x40,
    }

    /// <summary>
    /// Asks the user through a Windows Forms message box, owned by a top-most form so that it
    /// stays above the program's window (under Mono it needs a display, such as Xvfb's).
    /// </summary>
    public static class MessageBox
    {
        /// <summary>
        /// Set by tests only: when set, it is given (text, caption, buttons) and its answer is
        /// returned instead of showing a box.
        /// </summary>
        public static Func<string, string, DefaultButtons, DialogResult> TestAnswer;

        public static DialogResult ShowTopMost(string text)
        {
            return ShowTopMost(text, string.Empty, DefaultButtons.OK, DefaultICON.None);
        }

        public static DialogResult ShowTopMost(string text, string caption)
        {
            return ShowTopMost(text, caption, DefaultButtons.OK, DefaultICON.None);
        }

        public static DialogResult ShowTopMost(string text, string caption, DefaultButtons buttons)
        {
            return ShowTopMost(text, caption, buttons, DefaultICON.None);
        }

        /// <summary>
        /// Shows the box and returns the button pressed. When no box can be shown (no display),
        /// the question is logged as an error and the answer is None, which no caller takes as
        /// consent.
        /// </summary>
        public static DialogResult ShowTopMost(string text, string caption, DefaultButtons buttons, DefaultICON icon)
        {
            Func<string, string, DefaultButtons, DialogResult> answer = TestAnswer;
            if (answer != null)
            {
                return answer(text, caption, buttons);
            }
            try
            {
                using (var owner = new Forms.Form { TopMost = true, ShowInTaskbar = false })
                {
                    Forms.DialogResult result = Forms.MessageBox.Show(owner, text, caption,
                        (Forms.MessageBoxButtons)buttons, (Forms.MessageBoxIcon)icon);
                    switch (result)
                    {
                        case Forms.DialogResult.OK: return DialogResult.OK;
                        case Forms.DialogResult.Cancel: return DialogResult.Cancel;
                        case Forms.DialogResult.Yes: return DialogResult.Yes;
                        case Forms.DialogResult.No: return DialogResult.No;
                        default: return DialogResult.None;
                    }
                }
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError("Message box could not be shown (" + e.Message + "): " + caption + ": " + text);
                return DialogResult.None;
            }
        }
    }
}
