using System;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Lists the file extensions that may be converted for DocuSign.
    /// </summary>
    public interface IDocuSignConversionSettings
    {
        /// <summary>
        /// Gets or sets supported extensions for DocuSign
        /// </summary>
        String[] SupportedExtensions { get; set; }
    }
}
