/*
 * Builds a text reporting the logged-in repository's name and user, followed by each supplied
 * argument, and returns it under the "message" key. PerformAction passes every call to
 * SampleAction, whatever the actionID.
 */
using System.Collections.Generic;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
namespace WebAccessCustomActions
{
    public class CustomActions
    {
        public CustomActions()
        {
        }

        public static IDictionary<string, object> PerformAction(string actionID, IDictionary<string, object> args)
        {
            return SampleAction(args);
        }
        private static IDictionary<string, object> SampleAction(IDictionary<string, object> args)
        {
            WARepository repository = ConnectionManager.GetLoggedInRepositoryHelper(null);
            string message = string.Format("You are currently logged into {0} as {1}.\nYou have provided the following arguments:\n",
                    repository.Name, repository.SessionAdapter.UserName);
            foreach (KeyValuePair<string, object> arg in args)
            {
                // Each argument is appended as "\nkey:value" in the dictionary's enumeration
                // order, so values must be non-null because ToString is called on each.
                message += string.Format("\n{0}:{1}", arg.Key, arg.Value.ToString());
            }
            // The result holds one entry. For example, args {a:1} yield the header text followed
            // by "\na:1".
            IDictionary<string, object> customActionResult = new Dictionary<string, object>();
            customActionResult.Add("message", message);
            return customActionResult;
        }
    }
}
