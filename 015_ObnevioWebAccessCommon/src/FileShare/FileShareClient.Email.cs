using System;

namespace Obnevio.WebAccess.Common.FileShare
{
    public partial class FileShareClient
    {
        /// <summary>The longest a share may last, in days, as the file share service allows; this installation has no such service.</summary>
        public int GetMaxShareExpiration()
        {
            throw new NotSupportedException("This installation has no file share service.");
        }
    }
}
