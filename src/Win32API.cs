using System;
using System.Runtime.InteropServices;

namespace DormeRen
{
    /// <summary>
    /// The user32 window calls Program uses to find a running copy and bring it forward.
    /// </summary>
    class Win32API
    {
        [DllImport("user32.dll")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
    }
}
