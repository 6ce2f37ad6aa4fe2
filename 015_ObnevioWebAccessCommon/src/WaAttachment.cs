/*
 * Carries an attachment's directory, path and content type as three settable properties with no
 * checks or derived values.
 */
using Obnevio.WebAccess.Common.Util;
using Encoding = System.Text.Encoding;
namespace Obnevio.WebAccess.Common
{
    internal class WaAttachment
    {
        public string Directory
        {
            get;
            set;
        }
        public string Path
        {
            get;
            set;
        }
        public string ContentType
        {
            get;
            set;
        }
    }
}
