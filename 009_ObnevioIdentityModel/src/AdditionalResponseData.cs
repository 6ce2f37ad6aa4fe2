/*
 * String keys for extra values that can accompany a response, kept as shared constants.
 */
namespace Obnevio.IdentityModel
{
    public static class AdditionalResponseData
    {
        public const string LocationURL = "LocationURL";
        public const string AccountID = "AccountID";
        public const string OpCode = "OpCode";
        public const string DefaultAppUrl = "DefaultAppUrl";
    }
}
