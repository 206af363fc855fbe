/*
 * Declares user32 imports for watching window events and inspecting windows. SetWinEventHook
 * returns a hook handle that UnhookWinEvent releases. The WinEventDelegate passed in must stay
 * referenced while the hook is live, because native code holds only a function pointer.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Quarovan.Standard.Concurrency
{

   internal static class NativeMethods
   {
      [DllImport("user32.dll", EntryPoint = "SetWinEventHook")]
      internal static extern IntPtr SetWinEventHook(uint eventMin, uint eventMax,IntPtr hmodWinEventProc, WinEventDelegate lpfnWinEventProc, uint idProcess, uint idThread, uint dwFlags);

      public delegate void WinEventDelegate(IntPtr hWinEventHook, uint eventType, IntPtr hwnd, int idObject, int idChild,uint dwEventThread, uint dwmsEventTime);

      [DllImport("user32.dll", EntryPoint = "UnhookWinEvent")]
      internal static extern bool UnhookWinEvent(IntPtr hWinEventHook);

      [DllImport("user32.dll", EntryPoint = "GetForegroundWindow")]
      internal static extern IntPtr GetForegroundWindow();

      /// <summary>
      /// Returns nonzero for true, so callers test against zero; IsWindowVisible, IsZoomed and
      /// IsIconic follow the same pattern.
      /// </summary>
      [DllImport("user32", EntryPoint = "IsWindowEnabled")]
      internal static extern int IsWindowEnabled(IntPtr hWnd);

      [DllImport("user32", EntryPoint = "IsWindowVisible")]
      internal static extern int IsWindowVisible(IntPtr hWnd);

      [DllImport("user32", EntryPoint = "IsZoomed")]
      internal static extern int IsZoomed(IntPtr hWnd);

      [DllImport("user32", EntryPoint = "IsIconic")]
      internal static extern int IsIconic(IntPtr hWnd);

      [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
      internal static extern IntPtr GetParent(IntPtr hWnd);

      /// <summary>
      /// Fills the caller-sized builder with at most nMaxCount characters, including the
      /// terminator, and returns the copied length.
      /// </summary>
      [DllImport("user32", CharSet = CharSet.Auto, EntryPoint = "GetWindowText", SetLastError = true)]
      internal static extern int GetWindowText(IntPtr hWnd, [Out, MarshalAs(UnmanagedType.LPTStr)] StringBuilder lpString, int nMaxCount);
   }
}
