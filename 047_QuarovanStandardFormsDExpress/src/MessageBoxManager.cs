using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Gives the OK and Cancel buttons of the system dialogs (file dialogs, message boxes) the texts
    /// set here, from Register until Unregister, so they show in the program's language. On Windows
    /// a thread hook renames the buttons as each dialog window is activated; where there is no such
    /// hook (Mono's managed dialogs), the dialogs keep their own texts.
    /// </summary>
    public static class MessageBoxManager
    {
        private const int WH_CBT = 5, HCBT_ACTIVATE = 5, IDOK = 1, IDCANCEL = 2;
        private delegate IntPtr HookProc(int code, IntPtr wParam, IntPtr lParam);
        private static readonly HookProc hookProc = OnHook;
        private static IntPtr hook = IntPtr.Zero;

        public static string OK { get; set; } = "&OK";
        public static string Cancel { get; set; } = "&Cancel";

        public static bool IsRegistered { get; private set; }

        public static void Register()
        {
            // A second Register (after a dialog that threw before its Unregister) keeps the one hook.
            if (IsRegistered)
            {
                return;
            }
            IsRegistered = true;
            if (Environment.OSVersion.Platform == PlatformID.Win32NT && Type.GetType("Mono.Runtime") == null)
            {
                hook = SetWindowsHookEx(WH_CBT, hookProc, IntPtr.Zero, GetCurrentThreadId());
            }
        }

        public static void Unregister()
        {
            if (hook != IntPtr.Zero)
            {
                UnhookWindowsHookEx(hook);
                hook = IntPtr.Zero;
            }
            IsRegistered = false;
        }

        private static IntPtr OnHook(int code, IntPtr wParam, IntPtr lParam)
        {
            if (code == HCBT_ACTIVATE)
            {
                var className = new StringBuilder(10);
                GetClassName(wParam, className, className.Capacity);
                // "#32770" is the window class of the system dialogs.
                if (className.ToString() == "#32770")
                {
                    SetDlgItemText(wParam, IDOK, OK);
                    SetDlgItemText(wParam, IDCANCEL, Cancel);
                }
            }
            return CallNextHookEx(hook, code, wParam, lParam);
        }

        [DllImport("user32.dll")] private static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hInstance, int threadId);
        [DllImport("user32.dll")] private static extern bool UnhookWindowsHookEx(IntPtr idHook);
        [DllImport("user32.dll")] private static extern IntPtr CallNextHookEx(IntPtr idHook, int nCode, IntPtr wParam, IntPtr lParam);
        [DllImport("user32.dll", CharSet = CharSet.Auto)] private static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);
        [DllImport("user32.dll", CharSet = CharSet.Auto)] private static extern bool SetDlgItemText(IntPtr hWnd, int nIDDlgItem, string lpString);
        [DllImport("kernel32.dll")] private static extern int GetCurrentThreadId();
    }
}
