using System;
using System.Diagnostics;
using Microsoft.Win32;
using Obnevio.OfficePlugin.Base.Utility;

namespace Obnevio.OfficePlugin
{
    public enum OfficeSoftware
    {
        Word,
        Excel,
        PowerPoint,
        Outlook,
    }

    public static class OfficeUtil
    {
        private static readonly string[] Versions = { "16.0", "15.0", "14.0", "12.0" };

        /// <summary>
        /// True when Office 2007 or later is installed. Off Windows there is no install to look at:
        /// the host that loads the add-in stands for it.
        /// </summary>
        public static bool IsOffice2007()
        {
            if (!SystemMethod.IsWindows)
                return true;
            foreach (var version in Versions)
            {
                using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Office\" + version + @"\Common\InstallRoot"))
                {
                    if (key != null)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The spreadsheet program (SpreadSheetPath setting, else Excel's install folder).
        /// </summary>
        public static string GetSpreadSheetPath()
        {
            var path = OPSettings.Get("SpreadSheetPath");
            if (!string.IsNullOrEmpty(path) || !SystemMethod.IsWindows)
                return path;
            foreach (var version in Versions)
            {
                using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Office\" + version + @"\Excel\InstallRoot"))
                {
                    if (key != null && key.GetValue("Path") != null)
                        return System.IO.Path.Combine((string)key.GetValue("Path"), "EXCEL.EXE");
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// The numeric default save format the user chose in the program, or "" when none.
        /// </summary>
        public static string GetDefaultOfficeFormat(OfficeSoftware software)
        {
            if (!SystemMethod.IsWindows)
                return string.Empty;
            foreach (var version in Versions)
            {
                using (var key = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Office\" + version + @"\" + software + @"\Options"))
                {
                    if (key != null && key.GetValue("DefaultFormat") != null)
                        return Convert.ToString(key.GetValue("DefaultFormat"));
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Opens the spreadsheet program on the two versions and the file for the differences.
        /// </summary>
        public static void CompareWithSpreadSheet(string prevVersion, string curVersion, string diffPath)
        {
            Process.Start(GetSpreadSheetPath(), string.Format("\"{0}\" \"{1}\" \"{2}\"", prevVersion, curVersion, diffPath));
        }
    }
}
