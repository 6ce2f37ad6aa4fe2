/*
 * Delegate that turns a base name into a report file name.
 */
namespace Obnevio.WebAccess.Common.Security;

public delegate string FormatReportFileName(string baseName);
