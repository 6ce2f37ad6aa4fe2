using System;

namespace DocusignIntegration
{
    /// <summary>
    /// An error from the e-signature service, reworded for the user by DSProxy.
    /// </summary>
    public abstract class DocuSignException : Exception
    {
        protected DocuSignException(string message, Exception inner = null) : base(message, inner) { }
    }

    /// <summary>
    /// The envelope could not be sent because of the account, the sender or the documents.
    /// </summary>
    public class DocuSignGeneralException : DocuSignException
    {
        public DocuSignGeneralException(string message, Exception inner = null) : base(message, inner) { }
    }

    /// <summary>
    /// The chosen template does not fit the recipients or documents given.
    /// </summary>
    public class DocuSignTemplateErrorException : DocuSignException
    {
        public DocuSignTemplateErrorException(string message, Exception inner = null) : base(message, inner) { }
    }
}
