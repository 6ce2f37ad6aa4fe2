using System;
using System.Collections.Generic;

namespace Obnevio.LicenseManager.LMO
{
    public class IssueTokenDelegator
    {
        /// <summary>
        /// Creates a delegator that issues tokens through the given generator.
        /// </summary>
        public IssueTokenDelegator(IIssueTokenGenerator issueTokenGenerator, IRegistryHelper registryHelper)
        {
            RegistryHelper = registryHelper;
            IssueTokenGenerator = issueTokenGenerator;
        }

        private readonly IRegistryHelper RegistryHelper;
        private readonly IIssueTokenGenerator IssueTokenGenerator;

        /// <summary>
        /// Goes to the Auth API when UseAuthAPIIssueToken says so, else to the license manager.
        /// </summary>
        public string IssueToken(
            Database database,
            string xmlRST,
            Dictionary<string, object> paramBag)
        {
            var sourceIP = SessionTokenFactory.TryGetParameter(paramBag, TokenParameterNames.SourceIP) as string;
            if (UseAuthAPIIssueToken(paramBag))
                return IssueTokenGenerator.AuthAPIIssueToken(database, xmlRST, sourceIP);
            return IssueTokenGenerator.HttpIssueToken(database, xmlRST, sourceIP);
        }

        /// <summary>
        /// A parseable registry value always wins, even "false". The param bag only counts if the
        /// registry value is missing or cannot be parsed.
        /// </summary>
        private bool UseAuthAPIIssueToken(Dictionary<string, object> paramBag)
        {
            // first, look in the registry
            var path = RegistryHelper.GetHKLMRegistryValue("Software\\Obnevio\\LicenseManager", "UseAuthAPIIssueToken");
            if (path != null && Boolean.TryParse(path.ToString(), out bool useAuthAPIIssueToken))
                return useAuthAPIIssueToken;

            // second, look in the param bag
            var oParamVal = SessionTokenFactory.TryGetParameter(paramBag, "UseAuthAPIIssueToken");
            // Only a boxed bool true turns the option on. A string "true" counts as off.
            if (oParamVal is bool bUseAuthAPIIssueToken && bUseAuthAPIIssueToken)
                return true;

            return false;
        }
    }
}
