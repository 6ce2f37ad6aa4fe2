/*
 * Four internal authentication kinds, valued 0 to 3 in declaration order.
 */
namespace Obnevio.WebAccess.Common
{
    internal enum AuthenticationType
    {
        CLAIMS,
        WINDOWS,
        PROFILE,
        LF
    }
}
