/*
 * Opens an email file as an IEmail, choosing the reader by extension. .msg files go to Message
 * with Outlook web service settings built from the user settings, .eml files go to EmlParser, and
 * anything else raises NotAnEmailException.
 */
using System;
using System.IO;
using Obnevio.WebAccess.Common.OutlookImport;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.OutlookStorage;

namespace Obnevio.WebAccess.Common
{
    public static class Email
    {
        public static IEmail OpenEmail(string msgPath, WAUserSettings settings)
        {
            string extension = Path.GetExtension(msgPath);
            return OpenEmail(msgPath, extension, settings);
        }
        /// <summary>
        /// originalExt lets a caller open a file whose path lacks the real extension. It must
        /// include the leading dot, as Path.GetExtension returns it, and matching ignores case, so
        /// ".MSG" also opens as a message.
        /// </summary>
        public static IEmail OpenEmail(string msgPath, string originalExt, WAUserSettings settings)
        {
            if (String.Equals(originalExt, ".msg", StringComparison.InvariantCultureIgnoreCase)) 
            {
                return new Message(msgPath, new OutlookWebServiceSettings(settings));
            }
            else if(String.Equals(originalExt, ".eml", StringComparison.InvariantCultureIgnoreCase))
            {
                EmlParser eParser = new EmlParser();
                return eParser.Parse(msgPath);
            }
            else
            {
                throw new NotAnEmailException("unknown email extension: " + originalExt);
            }
        }
    }

    /// <summary>
    /// Derives from ArgumentException, so handlers for ArgumentException also catch an unsupported
    /// extension.
    /// </summary>
    public class NotAnEmailException : ArgumentException
    {
        public NotAnEmailException(string msg) : base(msg){}
    }
}
