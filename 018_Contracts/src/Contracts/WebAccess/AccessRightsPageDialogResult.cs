/*
 * Serializable result of the access rights page dialog: a success flag, a message, and the
 * identities whose entries are empty.
 */
using System;
using System.Security.Principal;

namespace Contracts.WebAccess
{
    [Serializable()]
    public class AccessRightsPageDialogResult
    {
        public bool Success { get; set; }
        public IdentityReference[] EmptyACEs { get; set; }
        public string Message { get; set; }
    }
}
