/*
 * Keeps a single running instance. If no window with the configured title exists, it runs the
 * KeyLoad form; otherwise it brings the existing window to the foreground and shows it.
 */
using System;
using System.Windows.Forms;
using DormeRen.Properties;

namespace DormeRen
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            // When Language is true, the window is looked up by EnglishText; when false, by
            // CNText.
            IntPtr note = Win32API.FindWindow(null, Settings.Default.Language ? Settings.Default.EnglishText : Settings.Default.CNText);
            if (note == IntPtr.Zero)
            {
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new KeyLoad());
            }
            else
            {
                Win32API.SetForegroundWindow(note);
                Win32API.ShowWindow(note, 1);
            }
        }
    }
}
