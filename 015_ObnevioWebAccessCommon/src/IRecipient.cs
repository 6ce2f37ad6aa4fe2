using System;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// One recipient; DisplayName is null when there is no name.
    /// </summary>
    public interface IRecipient
    {
        /// <summary>
        /// The name used in the To field. If no name found, this property is set to null.
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// The email address used in the To field.
        /// </summary>
        string Email { get; }

        /// <summary>
        /// Type tells whether the recipient is in To, CC or BCC.
        /// </summary>
        RecipientType Type { get; }
    }
}
