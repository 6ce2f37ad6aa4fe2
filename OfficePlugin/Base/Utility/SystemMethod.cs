using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace Obnevio.OfficePlugin.Base.Utility
{
    /// <summary>
    /// Window and process calls. Off Windows there are no native windows to find: the window
    /// calls answer "none".
    /// </summary>
    public static class SystemMethod
    {
        public static bool IsWindows
        {
            get { return Environment.OSVersion.Platform == PlatformID.Win32NT; }
        }

        public static IntPtr FindWindow(string className, string windowName)
        {
            return IsWindows ? NativeMethods.FindWindow(className, windowName) : IntPtr.Zero;
        }

        public static bool ShowWindowAsync(IntPtr hWnd, int nCmdShow)
        {
            return IsWindows && NativeMethods.ShowWindowAsync(hWnd, nCmdShow);
        }

        public static bool SetForegroundWindow(IntPtr hWnd)
        {
            return IsWindows && NativeMethods.SetForegroundWindow(hWnd);
        }

        public static IntPtr GetForegroundWindow()
        {
            return IsWindows ? NativeMethods.GetForegroundWindow() : IntPtr.Zero;
        }

        public static int GetClassName(IntPtr hWnd, StringBuilder className, int maxCount)
        {
            return IsWindows ? NativeMethods.GetClassName(hWnd, className, maxCount) : 0;
        }

        /// <summary>
        /// An owner for dialogs given by a window handle.
        /// </summary>
        public sealed class OPWindowOwner : IWin32Window
        {
            public OPWindowOwner(IntPtr handle)
            {
                Handle = handle;
            }

            public IntPtr Handle { get; private set; }
        }

        public static class ParentProcessUtilities
        {
            /// <summary>
            /// The process that started this one.
            /// </summary>
            public static Process GetParentProcess()
            {
                int parentId;
                if (IsWindows)
                {
                    var info = new NativeMethods.PROCESS_BASIC_INFORMATION();
                    int returned;
                    NativeMethods.NtQueryInformationProcess(Process.GetCurrentProcess().Handle, 0, ref info, Marshal.SizeOf(info), out returned);
                    parentId = info.InheritedFromUniqueProcessId.ToInt32();
                }
                else
                {
                    // /proc/self/stat: "pid (name) state ppid ..."
                    var stat = File.ReadAllText("/proc/self/stat");
                    parentId = int.Parse(stat.Substring(stat.LastIndexOf(')') + 2).Split(' ')[1]);
                }
                return Process.GetProcessById(parentId);
            }
        }

        private static class NativeMethods
        {
            [StructLayout(LayoutKind.Sequential)]
            internal struct PROCESS_BASIC_INFORMATION
            {
                internal IntPtr Reserved1;
                internal IntPtr PebBaseAddress;
                internal IntPtr Reserved2_0;
                internal IntPtr Reserved2_1;
                internal IntPtr UniqueProcessId;
                internal IntPtr InheritedFromUniqueProcessId;
            }

            [DllImport("user32.dll", CharSet = CharSet.Unicode)]
            internal static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

            [DllImport("user32.dll")]
            internal static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);

            [DllImport("user32.dll")]
            internal static extern bool SetForegroundWindow(IntPtr hWnd);

            [DllImport("user32.dll")]
            internal static extern IntPtr GetForegroundWindow();

            [DllImport("user32.dll", CharSet = CharSet.Unicode)]
            internal static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

            [DllImport("ntdll.dll")]
            internal static extern int NtQueryInformationProcess(IntPtr processHandle, int processInformationClass, ref PROCESS_BASIC_INFORMATION processInformation, int processInformationLength, out int returnLength);
        }
    }
}
