/*
 * Gives callers one static way to get a fresh token from Token.NewToken.
 */
namespace Obnevio.WebAccess.Common.Util
{
    public static class TokenFactory
    {
        public static Token NextToken()
        {
            return Token.NewToken();
        }
    }
}
