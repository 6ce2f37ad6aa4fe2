using System;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess
{
    /// <summary>
    /// A ProfileInfo object houses a user name and a type of login.
    /// </summary>
    public class ProfileInfo
    {
        /// <summary>
        /// The ProfileInfo constructor initializes the ProfileInfo object's
        /// user name and login type attributes.
        /// </summary>
        /// <param name="autoLogin">The account for automatically logging in.</param>
        public ProfileInfo(IAutoLogon autoLogin)
        {
            // Prompting for credentials wins over any stored user name, so the result is 2 when
            // PromptForLogin is set, otherwise 1 when a user name is present and 0 when it is null
            // or empty.
            this.loginType = autoLogin.PromptForLogin ? 2 : String.IsNullOrEmpty(autoLogin.UserName) ? 0 : 1;
            // Copied even when empty or null, so a loginType of 0 can travel with an empty
            // userName.
            this.userName = autoLogin.UserName;
        }

        /// <summary>
        /// An unencrypted string that holds the user name.
        /// </summary>
        public string userName;

        /// <summary>
        /// An int that holds the login type /#req00014 .
        /// </summary>
        public int loginType;
    }
}
