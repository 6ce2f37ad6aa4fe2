/*
 * Tells whether a file extension belongs to a fixed list of Office and msg file types.
 */
namespace Obnevio.WebAccess.Common.Util
{
    public partial class FileTypeUtil
    {
        public static bool IsOfficeFile(string ext)
        {
            string[] officeExts = new string[] { "doc", "docm", "docx", "dot", "dotm", "dotx",
                "pot", "potm", "potx", "ppam", "pps", "ppsm", "ppsx", "ppt", "pptm", "pptx",
                "xl", "xla", "xlam", "xlc", "xls", "xlsb", "xlsm", "xlsx", "xlt", "xltm", "xltx", "xlw", "msg" };
            for (int i = 0; i < officeExts.Length; i++)
            {
                // The comparison is exact and case-sensitive with no leading dot, so "DOCX" or
                // ".docx" returns false.
                if (ext == officeExts[i])
                { return true; }
            }
            return false;
        }
    }
}
