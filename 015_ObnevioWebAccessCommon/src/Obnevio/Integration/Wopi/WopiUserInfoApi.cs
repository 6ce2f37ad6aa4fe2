/*
 * Stores the raw request body as a single per-user attribute and reads it back as text.
 * PutUserInfo reads the whole input stream and persists it with one Update. GetUserInfo returns an
 * empty string, not null, when nothing is stored.
 */
using Obnevio.WebAccess.Common;
using System.IO;
using System.Web;
using System.Web.Script.Serialization;

namespace Obnevio.Integration.Wopi
{
    class WopiUserInfoApi
    {
        private const string OWAS_ATTRIBUTE_PREFIX = "[OWAS]";
        /// <summary>
        /// This key shares the lock prefix; WopiLockApi.ReleaseAllLocks skips it because "Userinfo"
        /// does not parse as a document id.
        /// </summary>
        private const string USER_INFO_ATTRIBUTE = OWAS_ATTRIBUTE_PREFIX + "Userinfo";

        public static void PutUserInfo(HttpContext context, WopiUtilBase wopiUtil)
        {
            HttpRequest request = context.Request;
            using (StreamReader reader = new StreamReader(request.InputStream))
            {
                string content = reader.ReadToEnd();
                // The content is stored as received, without parsing or size checks.
                wopiUtil.UserAttribute.SetUserAttribute(USER_INFO_ATTRIBUTE, content);
                wopiUtil.UserAttribute.Update();
            }
        }

        public static string GetUserInfo(WopiUtilBase wopiUtil)
        {
            string userInfo = wopiUtil.UserAttribute.GetUserAttribute(USER_INFO_ATTRIBUTE);

            if (!string.IsNullOrEmpty(userInfo))
            {
                return userInfo;
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
