/*
 * Holds mail settings in three groups: a host and port with SSL, timeout and login; EWS with its
 * own URL and login; and AWS keys, profile and region. It also holds the reply address and the
 * size limit.
 */
namespace Obnevio.WebAccess.Common
{
    public interface IMailSettings
    {
        string Host { get; set; }
        int Port { get; set; }
        bool UseSSL { get; set; }
        int Timeout { get; set; }
        string User { get; set; }
        string Password { get; set; }
        string EWSUrl { get; set; }
        string EWSUser { get; set; }
        string EWSPassword { get; set; }
        bool IsVerified { get; set; }
        string ReplyEmail { get; set; }
        string ReplyDisplayName { get; set; }
        string PasswordRequired { get; set; }
        /// <summary>
        /// The message size limit is an int counting bytes, so it cannot go above 2,147,483,647.
        /// </summary>
        int MaxMessageSizeBytes { get; set; }
        string AWSAccessKey { get; set; }
        string AWSSecretKey { get; set; }
        string AWSProfileName { get; set; }
        string AWSProfilesLocation { get; set; }
        string AWSRegion { get; set; }
    }
}
