namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// One attachment taken from an e-mail; ContentType comes from both the filename extension and
    /// the header.
    /// </summary>
    public interface IGenericAttachment
    {
        /// <summary>
        /// Get the name of the attachment that is extracted from the email.
        /// </summary>
        string Filename { get; }

        /// <summary>
        /// Gets the content type of the attachment.
        /// This is a combination of the filename extension and “content-type” HTTP header.
        /// </summary>
        string ContentType { get; }

        /// <summary>
        /// Save the content of the attachment to the given file.
        /// </summary>
        /// <param name="fileName">The name of the file to be saved to</param>
        void Save(string fileName);
    }
}
