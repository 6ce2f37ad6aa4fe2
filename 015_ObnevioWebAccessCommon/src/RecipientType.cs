/*
 * Tells which address line a recipient is on. Unknown is 3.
 */
namespace Obnevio.WebAccess.Common
{
    public enum RecipientType
    {
        To = 0,
        CC = 1,
        BCC = 2,
        Unknown = 3
    }
}
