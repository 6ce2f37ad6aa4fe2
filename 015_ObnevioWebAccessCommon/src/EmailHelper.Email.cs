namespace Obnevio.WebAccess.Common
{
    public static partial class EmailHelper
    {
        /// <summary>Whether mail can be sent with these settings (a mail server and a well-formed reply address).</summary>
        public static bool IsValidMailSetings(IMailSettings settings)
        {
            return IsValidMailSetings(settings.Host, settings.ReplyEmail);
        }
    }
}
