/*
 * Declares single-instance mode values and user32 P/Invoke bindings to find a top-level window,
 * change its show state and bring it to the foreground.
 */
using System;
using System.Runtime.InteropServices;

namespace Honeywell.TalriVan.QuickSetProLauncher
{
    public enum SingleInstanceModes
    {//0-NotInited,1-ForEveryUser
        NotInited,
        ForEveryUser,
    }

    public static class Win32
    {
        public const int SW_SHOWNORMAL = 1;
        public const int SW_SHOWMAXIMIZED = 3;
        public const int SW_RESTORE = 9;

        [DllImport("user32.dll")]
        public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
        [System.Runtime.InteropServices.DllImport("USER32.DLL")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);
        /// <summary>
        /// Returns IntPtr.Zero when no window matches; SetLastError lets Marshal.GetLastWin32Error
        /// report failures.
        /// </summary>
        [DllImportAttribute("user32.dll", SetLastError = true)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
    }
}
