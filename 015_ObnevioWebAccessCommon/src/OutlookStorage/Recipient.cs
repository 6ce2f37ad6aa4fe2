using MsgReader.Outlook;
using Storage = MsgReader.Outlook.Storage;

namespace Obnevio.WebAccess.Common.OutlookStorage
{
    /// <summary>A recipient of an Outlook message, with its MAPI recipient type.</summary>
    public sealed class Recipient : IRecipient
    {
        public enum RecipientType
        {
            MAPI_ORIG = 0,
            MAPI_TO = 1,
            MAPI_CC = 2,
            MAPI_BCC = 3
        }

        internal Recipient(Storage.Recipient recipient)
        {
            DisplayName = recipient.DisplayName ?? "";
            Email = recipient.Email ?? "";
            switch (recipient.Type)
            {
                case MsgReader.Outlook.RecipientType.To: Type = RecipientType.MAPI_TO; break;
                case MsgReader.Outlook.RecipientType.Cc: Type = RecipientType.MAPI_CC; break;
                case MsgReader.Outlook.RecipientType.Bcc: Type = RecipientType.MAPI_BCC; break;
                default: Type = RecipientType.MAPI_ORIG; break;
            }
        }

        public string DisplayName { get; private set; }

        public string Email { get; private set; }

        public RecipientType Type { get; private set; }

        Common.RecipientType IRecipient.Type
        {
            get
            {
                switch (Type)
                {
                    case RecipientType.MAPI_TO: return Common.RecipientType.To;
                    case RecipientType.MAPI_CC: return Common.RecipientType.CC;
                    case RecipientType.MAPI_BCC: return Common.RecipientType.BCC;
                    default: return Common.RecipientType.Unknown;
                }
            }
        }
    }
}
