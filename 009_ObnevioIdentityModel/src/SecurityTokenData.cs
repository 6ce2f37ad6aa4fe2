namespace Obnevio.IdentityModel
{
    /// <summary>
    /// Result of a login: Type tells how to read Token (a security token, or the continuation or
    /// password-reset token that the next step needs).
    /// </summary>
    public class SecurityTokenData
    {
        public SecurityTokenData(int type, string token)
        {
            Type = (TokenType)type;
            Token = token;
        }

        public TokenType Type { get; }

        public string Token { get; }
    }
}
