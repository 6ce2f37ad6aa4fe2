namespace Obnevio.WebAccess.Common
{
    /// <summary>How the e-mail basket sends its documents: the "send as" numbers EmailBasketService.SendEmailEx reads.</summary>
    public enum EmailBasketMode
    {
        /// <summary>A link to each document.</summary>
        SmartAttachment = 0,
        /// <summary>The documents' files attached.</summary>
        Attachments = 1,
        /// <summary>The documents' repository paths.</summary>
        Links = 3,
    }
}
