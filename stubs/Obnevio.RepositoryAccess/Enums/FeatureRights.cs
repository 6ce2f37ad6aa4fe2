// Stand-in for the repository client SDK: feature rights of a session (flags).
using System;

namespace Obnevio.RepositoryAccess
{
    [Flags]
    public enum FeatureRights
    {
        None = 0,
        Move = 1,
        Delete = 2,
        Scan = 4,
        Import = 8,
        Search = 16,
        Print = 32,
        Export = 64,
        Edit = 128,
        Process = 256,
        EditProperties = 512,
        Migrate = 1024,
        Watermark = 2048,
        // the names of the access token pages
        DocMove = Move,
        DocDelete = Delete,
        Browse = Search,
        Modify = Edit,
        SaveAs = Process,
        PageRestore = EditProperties,
        // the e-mail basket's name: sending documents by e-mail is exporting them
        EmailEntries = Export,
        // the older API's names of the same twelve feature rights, one each
        LF_FEATURE_AUDITTRAIL = Move,
        LF_FEATURE_ADMINISTER = Delete,
        LF_FEATURE_LICENSEMANAGER = Scan,
        LF_FEATURE_IMPORT = Import,
        LF_FEATURE_BROWSE = Search,
        LF_FEATURE_REPORT = Print,
        LF_FEATURE_PUBLISH = Export,
        LF_FEATURE_AUTHOR = Edit,
        LF_FEATURE_QUERY = Process,
        LF_FEATURE_VOLUMEATTRIBUTES = EditProperties,
        LF_FEATURE_RECORDMANAGEMENT = Migrate,
        LF_FEATURE_DOCSIGNER = Watermark,
        EnterpriseWeb = 4096,
        LFUseWebAnnotate = 8192,
        // the right to put optional watermarks on exports (the value the web app's PDF export names)
        CanApplyWatermarks = 0x20000000,
        // the names of the management pages
        EditText = Edit,
        Extended = EditProperties,
        EnterpriseFileSystemAccess = 16384,
        DirectAccessClient = 32768,
        // the sign-in result's names
        PrintImage = Print,
        Processing = Process,
        MoreInfo = EditProperties,
    }
}
