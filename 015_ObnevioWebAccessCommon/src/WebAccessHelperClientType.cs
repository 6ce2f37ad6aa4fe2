/*
 * Tells whether the WebAccessHelper client uses a named pipe or HTTP.
 */
namespace Obnevio.WebAccess.Common
{
    public enum WebAccessHelperClientType
    {
        NamedPipe = 0,
        Http = 1
    }
}
