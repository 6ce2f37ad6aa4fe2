/*
 * Token kinds numbered from one, so the default zero names no member.
 */
namespace Obnevio.IdentityModel
{
    public enum TokenType
    {
        SecurityToken = 1,
        ContinuationToken = 2,
        PasswordResetToken = 3
    }
}
