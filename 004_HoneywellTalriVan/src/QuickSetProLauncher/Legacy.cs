/*
 * Picks between the plain and pointer-sized user32 window-long functions by process bitness, so
 * callers use one pair of methods for either.
 */
using System;
using System.Runtime.InteropServices;

namespace Honeywell.TalriVan.QuickSetProLauncher
{
    /// <summary>
    /// Reads and writes a window's long values (here the extended style), through the 64-bit
    /// user32 entry points in a 64-bit process.
    /// </summary>
    public static class Legacy
    {
        public const int GWL_EXSTYLE = -20;

        /// <summary>
        /// EntryPoint maps each private name onto its user32 export; 32-bit user32 exports no
        /// GetWindowLongPtr, so the choice below is needed.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        private static extern IntPtr GetWindowLong32(IntPtr hWnd, int nIndex);
        [DllImport("user32.dll", EntryPoint = "GetWindowLongPtr")]
        private static extern IntPtr GetWindowLongPtr64(IntPtr hWnd, int nIndex);
        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        private static extern IntPtr SetWindowLong32(IntPtr hWnd, int nIndex, IntPtr dwNewLong);
        [DllImport("user32.dll", EntryPoint = "SetWindowLongPtr")]
        private static extern IntPtr SetWindowLongPtr64(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

        public static IntPtr GetWindowLong(IntPtr hWnd, int nIndex)
        {
            // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one.
            return IntPtr.Size == 8 ? GetWindowLongPtr64(hWnd, nIndex) : GetWindowLong32(hWnd, nIndex);
        }

        public static IntPtr SetWindowLong(IntPtr hWnd, int nIndex, IntPtr dwNewLong)
        {
            // Returns the previous value, as both user32 functions do.
            return IntPtr.Size == 8 ? SetWindowLongPtr64(hWnd, nIndex, dwNewLong) : SetWindowLong32(hWnd, nIndex, dwNewLong);
        }
    }
}
