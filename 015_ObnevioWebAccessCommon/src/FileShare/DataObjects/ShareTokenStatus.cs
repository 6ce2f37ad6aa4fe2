/*
 * Lists the states a share token can be in. Members start at 1, so a default value of 0 names none
 * of them.
 */
namespace Obnevio.WebAccess.Common.FileShare.DataObjects
{
    public enum ShareTokenStatus
    {
        ACTIVE = 1,
        EXPIRED = 2,
        REVOKED = 3,
        PASSWORD_LOCKED_OUT = 4,
        PENDING = 5,
        FAILED = 6
    }
}
