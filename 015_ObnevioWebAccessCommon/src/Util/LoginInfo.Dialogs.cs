using Web.Util.Cloud;

namespace Obnevio.WebAccess.Common.Util
{
    public partial class LoginInfo
    {
        /// <summary>The hosted (cloud) service's account of the signed-in claims; empty off the cloud.</summary>
        public string CloudAccountID = OperationMode.Mode == Mode.Cloud ? ClaimsReader.GetCurrentClaims().AccountId ?? "" : "";

        /// <summary>The hosted (cloud) service's user (trustee) of the signed-in claims; empty off the cloud.</summary>
        public string CloudUserID = OperationMode.Mode == Mode.Cloud ? ClaimsReader.GetCurrentClaims().TrusteeId ?? "" : "";

        /// <summary>Whether the pages report the user's activity to the hosted service; only the cloud tracks activity, nothing sets it here.</summary>
        public bool EnableActivityTracking;
    }
}
