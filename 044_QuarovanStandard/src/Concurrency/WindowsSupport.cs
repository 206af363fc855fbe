/*
 * Kills registered processes whose main window turns out to be the disabled parent of a newly
 * foregrounded window. KillWhenDisabled adds a process and makes sure a single foreground-change
 * hook is installed. On each event, WinEventProc checks the current foreground window's parent; if
 * that parent is disabled and belongs to a registered process, the process is killed and dropped
 * from the list. StopListening removes the hook but leaves the registered processes in place.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;


namespace Quarovan.Standard.Concurrency
{
    public static class WindowsSupport
    {
        public const uint EVENT_SYSTEM_FOREGROUND = 3;
        public const uint WINEVENT_OUTOFCONTEXT = 0;

        static IntPtr hhook = IntPtr.Zero;
        private static readonly List<Process> processes = new List<Process>();
        /// <summary>
        /// The callback delegate is kept in a static field so the garbage collector does not
        /// reclaim it while the native hook can still call it.
        /// </summary>
        private static readonly NativeMethods.WinEventDelegate winEventDelegate = WinEventProc;

        private static void StartListening()
        {
            // Only one hook is installed however many processes are registered; a failed
            // SetWinEventHook leaves hhook at zero, so the next registration tries again.
            if (hhook == IntPtr.Zero)
            {
                hhook = NativeMethods.SetWinEventHook(EVENT_SYSTEM_FOREGROUND,
                    EVENT_SYSTEM_FOREGROUND,
                    IntPtr.Zero,
                    winEventDelegate,
                    0,
                    0,
                    WINEVENT_OUTOFCONTEXT);
            }
        }
        
        public static void StopListening()
        {
            if (hhook != IntPtr.Zero)
            {
                NativeMethods.UnhookWinEvent(hhook);
                hhook = IntPtr.Zero;
            }
        }

        private static void WinEventProc(IntPtr hWinEventHook, uint eventType,
                                                 IntPtr hwnd, int idObject, int idChild,
                                                 uint dwEventThread, uint dwmsEventTime)
        {
            // The event's own hwnd argument is not used; the foreground window is queried again,
            // and one without a parent is ignored.
            var foregroundWindowHandle = NativeMethods.GetForegroundWindow();
            var parentHandle = NativeMethods.GetParent(foregroundWindowHandle);
            if (parentHandle != IntPtr.Zero && !IsEnabled(parentHandle))
            {
                // Matches the parent window handle against the main window handle of each registered
                // process; an exited one is skipped, as asking it for its main window throws.
                var process = processes.FirstOrDefault(p => !p.HasExited && p.MainWindowHandle.Equals(parentHandle));
                if (process != null)
                {
                    process.Kill();
                    processes.Remove(process);
                }
            }
        }

        public static bool IsMaximized(IntPtr hWnd)
        {
            return NativeMethods.IsZoomed(hWnd) != 0;
        }

        public static bool IsMinimized(IntPtr hWnd)
        {
            return NativeMethods.IsIconic(hWnd) != 0;
        }

        public static bool IsEnabled(IntPtr hWnd)
        {
            return NativeMethods.IsWindowEnabled(hWnd) != 0;
        }

        public static bool IsVisible(IntPtr hWnd)
        {
            return NativeMethods.IsWindowVisible(hWnd) != 0;
        }

        public static void KillWhenDisabled(Process process)
        {
            processes.Add(process);
            StartListening();
        }
    }
}
