/*
 * Holds the issuer URL with enable and SSO switches. RequireSSL can only be read.
 */
namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// ILFDSSettings interface
    /// </summary>
    public interface ILFDSSettings
    {
        bool Enabled { get; set; }
        string IssuerUrl { get; set; }
        bool RequireSSL { get; }
        bool UseSSO { get; set; }
    }
}
