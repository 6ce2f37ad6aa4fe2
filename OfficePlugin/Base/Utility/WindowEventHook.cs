using System;
using System.Runtime.InteropServices;

namespace Obnevio.OfficePlugin.Base.Utility
{
    public interface IWindowEventObserver
    {
        void OnWindowEventOccured(uint accEvent, IntPtr windowHandle, int objectId, int childId, uint eventThreadId, uint eventTimeInMilliseconds);
    }

    /// <summary>
    /// Reports mouse capture start and end (events 8 and 9) of this process's windows to the
    /// observer. Off Windows there are no such window events, and nothing is hooked.
    /// </summary>
    public sealed class WindowEventHook : IDisposable
    {
        private const uint EVENT_SYSTEM_CAPTURESTART = 8;
        private const uint EVENT_SYSTEM_CAPTUREEND = 9;
        private const uint WINEVENT_OUTOFCONTEXT = 0;

        private delegate void WinEventDelegate(IntPtr hWinEventHook, uint eventType, IntPtr hwnd, int idObject, int idChild, uint dwEventThread, uint dwmsEventTime);

        private readonly IWindowEventObserver observer;
        private readonly WinEventDelegate callback;
        private IntPtr hook;

        public WindowEventHook(IWindowEventObserver observer)
        {
            this.observer = observer;
            if (!SystemMethod.IsWindows)
                return;
            callback = OnWinEvent;
            hook = SetWinEventHook(EVENT_SYSTEM_CAPTURESTART, EVENT_SYSTEM_CAPTUREEND, IntPtr.Zero, callback,
                (uint)System.Diagnostics.Process.GetCurrentProcess().Id, 0, WINEVENT_OUTOFCONTEXT);
        }

        private void OnWinEvent(IntPtr hWinEventHook, uint eventType, IntPtr hwnd, int idObject, int idChild, uint dwEventThread, uint dwmsEventTime)
        {
            try
            {
                observer.OnWindowEventOccured(eventType, hwnd, idObject, idChild, dwEventThread, dwmsEventTime);
            }
            catch (Exception ex)
            {
                EventLogger.TraceDebug(ex);
            }
        }

        public void Dispose()
        {
            if (hook != IntPtr.Zero)
            {
                UnhookWinEvent(hook);
                hook = IntPtr.Zero;
            }
        }

        [DllImport("user32.dll")]
        private static extern IntPtr SetWinEventHook(uint eventMin, uint eventMax, IntPtr hmodWinEventProc, WinEventDelegate lpfnWinEventProc, uint idProcess, uint idThread, uint dwFlags);

        [DllImport("user32.dll")]
        private static extern bool UnhookWinEvent(IntPtr hWinEventHook);
    }
}
