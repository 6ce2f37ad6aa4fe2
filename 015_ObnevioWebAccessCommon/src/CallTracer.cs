/*
 * Writes an indented line naming the calling method each time TraceMethod runs on the shared
 * instance from GetCallTracer. The line goes to System.Diagnostics.Trace once
 * InitializeMethodTracer has installed listeners, and to Logger when informational tracing is on.
 * The indent counts the consecutive stack frames, from the caller outward, whose types sit in the
 * two listed namespaces. Initialize and ShutdownMethodTracer swap the file and console listeners
 * kept in static fields, under a lock on the shared instance.
 */
namespace Obnevio.WebAccess.Common
{
  using System;
  using System.Collections.Generic;
  using System.Diagnostics;
  using System.Linq;
  using System.Globalization;
  using System.IO;
  using System.Reflection;
  using System.Runtime.CompilerServices;
  using System.Text;
  using System.Threading;

  public sealed class CallTracer
  {
    #region Private Constants

    private const string FileTracerName = "RAMethodTracer";
    private const string ConsoleTracerName = "ConsoleTracer";

    private const string OneSpace = " ";
    private const string TwoSpaces = "  ";

    /// <summary>
    /// The widths run 0, 1, 3, 4, 6 and 7 spaces, adding one space on odd levels and two on even
    /// levels.
    /// </summary>
    private const string LevelZero = "";
    private const string LevelOne = " ";
    private const string LevelTwo = "   ";
    private const string LevelThree = "    ";
    private const string LevelFour = "      ";
    private const string LevelFive = "       ";

    #endregion

    #region private static member variable

    /// <summary>
    /// An offLevel of 2 skips TraceCaller or LogCaller and then TraceMethod in the captured stack,
    /// so frame 0 is the method that called TraceMethod.
    /// </summary>
    private static CallTracer GlobalTracer = new CallTracer(2);
    private static string[] NameSpaces = new string[] { "Obnevio.WebAccess", "Obnevio.WebAccess.Common" };
    private static TraceListener GlobalFileListener;
    private static TraceListener GlobalConsoleListener;

    #endregion

    private bool initialized;
    private int offLevel;

    private CallTracer(int offLevel)
    {
      this.offLevel = offLevel;
    }

    private static void InitializeMethodTracer()
    {
      TextWriterTraceListener consoleListener = new TextWriterTraceListener(Console.Out);

      Initialize(null, consoleListener, false);
    }

    public static void InitializeMethodTracer(string logFilePath)
    {
      InitializeMethodTracer(logFilePath, false);
    }

    public static void InitializeMethodTracer(string logFilePath, bool logConsole)
    {
      // Checked before the listener opens the file; it only decides whether a separator line is
      // written ahead of the header.
      bool append = File.Exists(logFilePath);

      var file = new TextWriterTraceListener(logFilePath, FileTracerName);
      var console = logConsole ? new TextWriterTraceListener(Console.Out, ConsoleTracerName) : null;
      Initialize(file, console, append);
    }

    /// <summary>
    /// Closes and forgets the file listener; the console listener is detached from Trace but kept
    /// in its field, and initialized is left set.
    /// </summary>
    public static void ShutdownMethodTracer()
    {
      lock (GlobalTracer)
      {
        if (GlobalFileListener != null)
        {
          Trace.Listeners.Remove(GlobalFileListener);
          GlobalFileListener.Close();
          GlobalFileListener = null;
        }
        if (GlobalConsoleListener != null)
        {
          Trace.Listeners.Remove(GlobalConsoleListener);
        }
      }
    }

    /// <summary>
    /// The compiler fills in the caller attributes, and value, when given, is appended in
    /// parentheses. Any exception is swallowed so tracing never throws into the traced code.
    /// </summary>
    public void TraceMethod(object value = null,
      [CallerMemberName] string callerName = "",
      [CallerFilePath] string callerPath = "",
      [CallerLineNumber] int callerLineNumber = 0)
    {
      try
      {
        bool logTrace = Logger.AnyTracingEnabled(Logger.LogLevel.Informational);

        //If neither type is enabled, there's nothing more
        //to do, so return control to the caller.
        if (!logTrace && !GlobalTracer.initialized) { return; }

        // Find the caller's file name and line number so that we
        // can add that information to the method trace.
        string callerInfo = "";
        // callerInfo becomes, for example, "Save (CICO.cs:127)"; it is used only when the top
        // frame is a reflection invoke.
        if (!string.IsNullOrEmpty(callerName))
        {
          callerInfo += callerName;

          if (!string.IsNullOrEmpty(callerPath) && callerLineNumber > 0)
          {
            callerInfo += " (" + Path.GetFileName(callerPath) + ":" + callerLineNumber + ")";
          }
        }
        // Log it as needed...
        if (GlobalTracer.initialized)
        {
          TraceCaller(callerInfo, value != null ? value.ToString() : null);
        }
        if (logTrace)
        {
          LogCaller(callerInfo, value != null ? value.ToString() : null);
        }
      }
      catch (Exception)
      { }
    }

    private void TraceCaller(string callerInfo, string strValue)
    {
      DateTime now = DateTime.Now;
      StackTrace stackTrace = new StackTrace(offLevel);

      string className = stackTrace.GetFrame(0).GetMethod().DeclaringType.Name;
      string methodName = stackTrace.GetFrame(0).GetMethod().Name;
      string message = className + "." + methodName;
      // A method reached through reflection shows as RuntimeMethodHandle.InvokeMethod, so the
      // compiler-supplied caller name is used instead.
      if (message == "RuntimeMethodHandle.InvokeMethod")
        message = callerInfo;

      if (strValue != null)
        message += "(" + strValue + ")";

      string levelSpaces = GetLevelSpaces(GetIndentLevel(stackTrace));

      // A line reads like "09:05:07.042 [12]   CICO.Save(x)": the time to the millisecond, the
      // managed thread id, the indent, then the message.
      Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0:D2}:{1:D2}:{2:D2}.{3:D3} [{4}]{5}{6}", now.Hour, now.Minute, now.Second, now.Millisecond, Thread.CurrentThread.ManagedThreadId, levelSpaces, message));
    }

    private void LogCaller(string callerInfo, string strValue)
    {
      StackTrace stackTrace = new StackTrace(offLevel);

      string className = stackTrace.GetFrame(0).GetMethod().DeclaringType.Name;
      string methodName = stackTrace.GetFrame(0).GetMethod().Name;
      string message = className + "." + methodName;
      if (message == "RuntimeMethodHandle.InvokeMethod")
        message = callerInfo;

      if (strValue != null)
        message += "(" + strValue + ")";

      string levelSpaces = GetLevelSpaces(GetIndentLevel(stackTrace));

      // Logger gets only the indent and the message, without the time or the thread id.
      Logger.LogMessage(Logger.LogLevel.Informational, string.Format(CultureInfo.InvariantCulture, "{0}{1}", levelSpaces, message));
    }

    private static void Initialize(TraceListener fileListener, TraceListener consoleListener, bool append)
    {
      // The lock on the shared instance keeps Initialize and ShutdownMethodTracer from
      // interleaving their listener swaps.
      lock (GlobalTracer)
      {
        if (GlobalFileListener != null)
        {
          Trace.Listeners.Remove(GlobalFileListener);
          GlobalFileListener.Close();
        }
        GlobalFileListener = fileListener;
        if (GlobalFileListener != null)
        {
          Trace.Listeners.Add(GlobalFileListener);
        }
        if (GlobalConsoleListener != null)
        {
          Trace.Listeners.Remove(GlobalConsoleListener);
        }
        GlobalConsoleListener = consoleListener;
        if (GlobalConsoleListener != null)
        {
          Trace.Listeners.Add(GlobalConsoleListener);
        }
        // UseGlobalLock serialises listener writes across threads, and AutoFlush flushes after
        // each write.
        Trace.UseGlobalLock = true;
        Trace.AutoFlush = true;
        GlobalTracer.initialized = true;

        DateTime now = DateTime.Now;
        string date = string.Format(CultureInfo.InvariantCulture, "{0:D4}-{1:D2}-{2:D2}", now.Year, now.Month, now.Day);
        string name = GetVersionName();
        string processName = GetProcessName();
        if (append)
          Trace.WriteLine("\n=========================================");
        Trace.WriteLine(date + " " + name);
        Trace.WriteLine("Current Process: " + processName);
        Trace.WriteLine("Computer Name: " + System.Environment.MachineName + "\n");
      }
    }

    /// <summary>
    /// Prefers the file version attribute and falls back to the assembly version, giving "Name
    /// (version)".
    /// </summary>
    private static string GetVersionName()
    {
      Assembly assembly = Assembly.GetExecutingAssembly();
      object[] attributes = assembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false);

      AssemblyName assemblyName = assembly.GetName();
      StringBuilder versionName = new StringBuilder(64);
      versionName.Append(assemblyName.Name);
      versionName.Append(" (");
      if (attributes == null || attributes.Length == 0)
      {
        versionName.Append(assemblyName.Version.ToString());
      }
      else
      {
        versionName.Append(((AssemblyFileVersionAttribute)attributes[0]).Version);
      }
      versionName.Append(")");
      return versionName.ToString();
    }

    private static string GetProcessName()
    {
      string processPath = "";
      int id = 0;
      try
      {
        Process p = Process.GetCurrentProcess();
        id = p.Id;
        processPath = p.MainModule.FileName;
      }
      catch (Exception ex)
      {
        // If reading MainModule throws, the PID already read is kept and the path becomes the
        // exception message in angle brackets, e.g. "<message> [PID=4242]".
        processPath = string.Format("<{0}>", ex.Message);
      }
      return string.Format("{0} [PID={1}]", processPath, id);
    }

    public static CallTracer GetCallTracer()
    {
      return GlobalTracer;
    }

    /// <summary>
    /// Past level 5, each level adds one space if odd and two if even, recursing down to the table:
    /// level 6 is 7 + 2 = 9 spaces and level 7 is 10. Negative levels get no indent.
    /// </summary>
    private static string GetLevelSpaces(int level)
    {
      if (level < 0)
      {
        return LevelZero;
      }
      else if (level <= 5)
      {
        switch (level)
        {
          case 0:
            return LevelZero;
          case 1:
            return LevelOne;
          case 2:
            return LevelTwo;
          case 3:
            return LevelThree;
          case 4:
            return LevelFour;
          // will reach the default only if level==5
          default:
            return LevelFive;
        }
      }
      else
      {
        if (level % 2 == 1)
        {
          return GetLevelSpaces(level - 1) + OneSpace;
        }
        else
        {
          return GetLevelSpaces(level - 1) + TwoSpaces;
        }
      }
    }

    /// <summary>
    /// Counts frames from frame 0 outward while each frame's ReflectedType lies in NameSpaces, and
    /// stops at the first frame that doesn't. A Common method called from a WebAccess method that
    /// was called by framework code gives 2.
    /// </summary>
    private int GetIndentLevel(StackTrace stackTrace)
    {
      int indentLevel = 0;

      StackFrame[] stackFrames = stackTrace.GetFrames();

      // Add indent for each stack frame that starts with the desired namespace
      for (int i = 0; i < stackFrames.Length; i++)
      {
        if (NameSpaces.Contains(stackFrames[i].GetMethod().ReflectedType.Namespace))
        {
          indentLevel++;
          continue;
        }
        return indentLevel;
      }
      return indentLevel;
    }
  }
}
