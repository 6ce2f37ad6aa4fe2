namespace Obnevio.IdentityModel
{
    /// <summary>
    /// Defines the parameters used to login to Obnevio Self-Hosted Authority Server.
    /// </summary>
    public class LFDSLoginParameters
    {
        /// <summary>
        /// The name of the security token service region that will receive the authentication request.
        /// This must be explicitly specified.
        /// </summary>
        public const string IdentityProvider = "IdentityProvider";
        /// <summary>
        /// True or false indicating whether or not the use is at a public computer.
        /// </summary>
        public const string IsPublicComputer = "IsPublicComputer";
        /// <summary>
        /// The MAC address of the computer that is logging in.
        /// </summary>
        public const string MACAddress = "MACAddress";
        /// <summary>
        /// The name of the organization that the user belongs to.
        /// </summary>
        public const string Organization = "Organization";
        /// <summary>
        /// The password of the user to log in as.
        /// </summary>
        public const string Password = "Password";
        /// <summary>
        /// The realm to login to, defaulted to the identity service's default realm if nothing specified.
        /// </summary>
        public const string Realm = "Realm";
        /// <summary>
        /// The username of the user to log in as.
        /// </summary>
        public const string Username = "Username";
        /// <summary>
        /// Used when you have client-specified values you want to be returned from Authority Server.
        /// For example, if you are using Obnevio trusted login whereby Authority Server redirects to Obnevio 
        /// Client with a session key, you could specify the url to redirect to in this parameter.
        /// </summary>
        public const string OpCode = "OpCode";
        /// <summary>
        /// The <see cref="OriginalRequestUrl"/> argument.
        /// </summary>
        public const string OriginalRequestUrl = "OriginalRequestUrl";
        /// <summary>
        /// The <see cref="FederationSamlResponse"/> argument.
        /// </summary>
        public const string FederationSamlResponse = "FederationSamlResponse";
        /// <summary>
        /// The <see cref="RelayState"/> argument.
        /// </summary>
        public const string RelayState = "RelayState";
        /// <summary>
        /// The <see cref="MfaCode"/> argument.
        /// </summary>
        public const string MfaCode = "MfaCode";
    }
}
