/*
 * Contract that resolves a file token to physical file details.
 */
using System.Net.Http;

namespace Obnevio.Integration.Wopi
{
    public interface IWopiPhysicalFile
    {
        WopiPhysicalFileInfo GetFileInfo(string fileToken);
    }
}
