/*
 * Holds a login outcome: flags for a failed password check and a password warning, an optional
 * error with message and code, and keyed login info.
 */
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Util;
using System.Collections.Generic;

namespace Contracts.WebAccess
{
    public class LoginResult
    {
        public bool PasswordCheckFailed { get; set; }

        public bool PasswordWarning { get; set; }

        public LoginError ErrorObject { get; set; }

        public Dictionary<string, LoginInfo> LoginInfo { get; set; }

    }

    public class LoginError
    {
        public string Message { get; set; }
        public int Code { get; set; }
    }
}
