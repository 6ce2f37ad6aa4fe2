namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Creates proxies for the authentication service.
    /// </summary>
    public interface IConnectionServiceProxyFactory
    {
        /// <summary>
        /// Returns a proxy to the authentication service each time it is called.
        /// </summary>
        LfAuthenticationLib.ILfAuthenticationService GetConnectionServiceProxy();
    }
}
