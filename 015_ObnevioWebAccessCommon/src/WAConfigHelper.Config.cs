namespace Obnevio.WebAccess.Common
{
    public partial class WAConfigHelper
    {
        /// <summary>Whether the directory server's sign-in offers its extra endpoint: the attribute ExtraEndpoint of &lt;LFDSSettings&gt;.</summary>
        public static bool getLFDSExtraEndpoint()
        {
            return GetConfiguration().LFDSExtraEndpoint;
        }

        /// <summary>The e-signature account id, decrypted when the settings keep it encrypted (as the web app's start reads it).</summary>
        public static string getDSAPIAccountID()
        {
            IDocuSignSettings settings = GetConfiguration().DocuSignSettings;
            string accountId;
            if (!settings.APIAccountIdEncrypted || !StringUtil.DecryptCredential(settings.APIAccountId, out accountId))
            {
                accountId = settings.APIAccountId;
            }
            return accountId;
        }
    }
}
