using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common.UserSettings
{
    /// <summary>
    /// Computes which lockdown properties apply to a session and edits the per-trustee lockdown
    /// lines kept in everyone-scope settings.
    /// </summary>
    public class Lockdown
    {
        /// <summary>
        /// Get set of LockDownProps that apply to the current session, considering the user's full list
        /// of trustees (enabled groups + user SID).  This method always returns empty if the current
        /// session user has system admin privilege.
        /// </summary>
        public static IEnumerable<LockdownProp> GetLockedDownProps(WARepository repo, WAUserSettings settings)
        {
            if (repo.SessionAdapter.HasAnyPrivileges(Privileges.Administrator | Privileges.ConnectionAdmin | Privileges.AuditAdmin))
            {
                // SA is exempt from lockdown all together.
                // master task manager is exempt from lockdown all together
                // all of the other APIs in Service Account require Audit Configure privilege.
                return Enumerable.Empty<LockdownProp>();
            }
            // Keys compare case-insensitively, so SIDs differing only in case share one entry and
            // the later line wins.
            var settingsDictionary = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
            foreach (var cfgLine in settings.GetEveryoneAttributes("Lockdown"))
            {
                // parse out setting key/value pairs in this cfg line
                var keyValue = cfgLine.Value.Split('=').Select(str => str.Trim()).ToList();
                // Lines without exactly one '=' are skipped, so a value containing '=' is ignored
                // rather than truncated.
                if (keyValue.Count == 2)
                {
                    // LockdownUid is key, (comma separated) list of LockDownProps is value
                    string trusteeSid = keyValue[0];
                    string lockDownProps = keyValue[1];
                    settingsDictionary[trusteeSid] = lockDownProps;
                }
            }
            // With no lockdown lines at all, the identity and group lookups below are never made.
            if (settingsDictionary.Count == 0) return Enumerable.Empty<LockdownProp>();

            // start collecting LockDownProps for the session users' list of trustees
            string value;
            // A user with no line of their own still collects their groups' props, so an empty
            // string stands in.
            if (!settingsDictionary.TryGetValue(repo.SessionAdapter.UserIdentity.ToString(), out value)) value = "";
            IEnumerable<LockdownProp> result = SplitAndParse(value);

            foreach (string sid in repo.SessionAdapter.GetGroupIdentities().Select(sid => sid.ToString()))
            {
                if (settingsDictionary.TryGetValue(sid, out value))
                {
                    // Concat keeps duplicates when the user and several groups lock the same prop;
                    // callers get a lazy sequence, evaluated per enumeration.
                    result = result.Concat(SplitAndParse(value));
                }
            }
            return result;
        }

        public static IEnumerable<LockdownProp> GetEveryoneLockedDownProps(WAUserSettings settings)
        {
            // Get "everyone" LockDownProps only
            var settingsDictionary = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
            foreach (var cfgLine in settings.GetEveryoneAttributes("Lockdown"))
            {
                // parse out setting key/value pairs in this cfg line
                var keyValue = cfgLine.Value.Split('=').Select(str => str.Trim()).ToList();
                if (keyValue.Count == 2)
                {
                    // LockdownUid is key, (comma separated) list of LockDownProps is value
                    var trusteeSid = keyValue[0];
                    var lockDownProps = keyValue[1];
                    settingsDictionary[trusteeSid] = lockDownProps;
                }
            }
            string value;
            // Only the line keyed by the Everyone SID counts; user and group lines are ignored
            // here.
            if (!settingsDictionary.TryGetValue(new SecurityIdentifier(WellKnownSidType.WorldSid, null).ToString(), out value)) value = "";
            return SplitAndParse(value);
        }

        public void SetLockdownProps(string trusteeSid, WAUserSettings settings, IEnumerable<LockdownProp> toAdd, IEnumerable<LockdownProp> toRemove)
        {
            // find existing settings value for this trustee
            foreach (var cfgLine in settings.GetEveryoneAttributes("Lockdown"))
            {
                // parse out setting key/value pairs in this cfg line
                var keyValue = cfgLine.Value.Split('=').Select(str => str.Trim()).ToList();
                if (keyValue.Count == 2)
                {
                    // LockdownUid is key, (comma separated) list of LockDownProps is value
                    string keySid = keyValue[0];
                    string value = keyValue[1];
                    // Unlike the lookups above, this match is ordinal and case-sensitive, so a
                    // differently cased SID gets a new line.
                    if (keySid == trusteeSid)
                    {
                        // combine the add and remove arrays; existing LockdownProp that are specified in "toRemove" should be removed
                        LockdownProp[] combinedProps = toAdd.Concat(toRemove).ToArray();
                        // remove existing LockdownProp that are specified in "combinedProps"
                        value = string.Join(",", SplitAndParse(value).Where(p => !combinedProps.Contains(p)));

                        // add new LockdownProp that are specified in toAdd
                        var addProps = string.Join(",", toAdd);
                        // Removing props from toAdd first and appending them again avoids
                        // duplicates, e.g. existing "A,B" with toAdd "B" and toRemove "A" gives
                        // "B".
                        if (addProps.Length > 0)
                        {
                            if (value.Length > 0) value += ",";
                            value += addProps;
                        }

                        // Rewrites under the existing key and returns, so only the first matching
                        // line is updated.
                        settings.SetEveryoneAttribute(cfgLine.Key, keySid + "=" + value);
                        return;
                    }
                }
            }
            // no existing line for this trustee, add a new one
            settings.SetEveryoneAttribute("[Lockdown]" + trusteeSid, trusteeSid + "=" + string.Join(",", toAdd));
        }

        /// <summary>
        /// Splits on commas and spaces and drops unknown names, so "a, Bogus" yields only the prop
        /// parsed case-insensitively from "a".
        /// </summary>
        private static IEnumerable<LockdownProp> SplitAndParse(string value)
        {
            foreach (var str in value.Split(new char[] { ',', ' ' }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                LockdownProp prop;
                if (System.Enum.TryParse(str, true, out prop))
                {
                    yield return prop;
                }
            }
        }
    }
}
