/*
 * Centers the next window activated on the calling thread, normally a message box, over a WPF
 * owner window. PrepToCenterMessageBoxOnForm installs a WH_CBT hook on the current thread, and
 * CenterOnOwner moves the first activated window and then removes the hook. The hook handle, owner
 * handle and delegate are static fields shared by both methods, so only one centering can be
 * pending at a time. Call the prep method on the UI thread just before showing the box.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace Galtarix.TaldeRo.KCKTMConverter.Helpers
{
    /// <summary>
    /// Centers the next message box of the calling thread on a window: a thread hook moves the box
    /// when it is activated and then removes itself.
    /// </summary>
    public static class MessageBoxHelper
    {
        private const int WH_CBT = 5;
        private const int HCBT_ACTIVATE = 5;
        private const uint SWP_NOSIZE = 0x0001, SWP_NOZORDER = 0x0004, SWP_NOACTIVATE = 0x0010;

        private delegate IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam);

        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int Left, Top, Right, Bottom;
        }

        [DllImport("user32.dll")]
        private static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hInstance, int threadId);

        [DllImport("user32.dll")]
        private static extern bool UnhookWindowsHookEx(IntPtr idHook);

        [DllImport("user32.dll")]
        private static extern IntPtr CallNextHookEx(IntPtr idHook, int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern bool GetWindowRect(IntPtr hWnd, out RECT rect);

        [DllImport("user32.dll")]
        private static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint flags);

        [DllImport("kernel32.dll")]
        private static extern int GetCurrentThreadId();

        private static IntPtr _hook;
        /// <summary>
        /// Kept in a static field so the delegate handed to unmanaged code is not garbage-collected
        /// while the hook is installed.
        /// </summary>
        private static HookProc _hookProc;
        private static IntPtr _owner;

        public static void PrepToCenterMessageBoxOnForm(Window owner)
        {
            // A second call while a hook is still pending does nothing, so the first owner stays
            // in effect.
            if (owner == null || _hook != IntPtr.Zero)
            {
                return;
            }

            _owner = new WindowInteropHelper(owner).Handle;
            _hookProc = CenterOnOwner;
            _hook = SetWindowsHookEx(WH_CBT, _hookProc, IntPtr.Zero, GetCurrentThreadId());
        }

        private static IntPtr CenterOnOwner(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (nCode == HCBT_ACTIVATE)
            {
                if (GetWindowRect(_owner, out RECT ownerRect) && GetWindowRect(wParam, out RECT boxRect))
                {
                    // The box's top-left corner is set to the owner's edge plus half the leftover
                    // space. For an owner with Left 100 and width 800 and a box 300 wide, x = 100
                    // + (800 - 300) / 2 = 350.
                    int x = ownerRect.Left + (ownerRect.Right - ownerRect.Left - (boxRect.Right - boxRect.Left)) / 2;
                    int y = ownerRect.Top + (ownerRect.Bottom - ownerRect.Top - (boxRect.Bottom - boxRect.Top)) / 2;
                    SetWindowPos(wParam, IntPtr.Zero, x, y, 0, 0, SWP_NOSIZE | SWP_NOZORDER | SWP_NOACTIVATE);
                }

                // The hook is removed after the first activation, even when either rectangle could
                // not be read.
                UnhookWindowsHookEx(_hook);
                _hook = IntPtr.Zero;
            }

            return CallNextHookEx(_hook, nCode, wParam, lParam);
        }
    }
}
