/*
 * Maps WOPI lock requests onto persistent checkouts in the repository, with the WOPI lock token
 * stored as the checkout comment. Process reads the document, requires an X-WOPI-Lock header for
 * every operation except GetLock, and dispatches to Lock, RefreshLock or Unlock. Lock itself hands
 * off to UnlockAndRelock when X-WOPI-OldLock is present. Alongside each checkout, a per-user
 * attribute keyed by document id holds the token and an expiry as JSON, and the timer is started
 * with the time left. ReleaseAllLocks walks those attributes later to release expired locks and
 * returns the next interval to wait.
 */
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Web;
using System.Web.Script.Serialization;

namespace Obnevio.Integration.Wopi
{
    public class WopiLockApi
    {
        /// <summary>
        /// Applied in milliseconds through AddMilliseconds, so this is 1,800,000 ms.
        /// </summary>
        private const int LOCK_TIMEOUT = 30 * 60 * 1000; // lock will expire in 30 minutes.
        private const string LOCK_ATTRIBUTE_PREFIX = "[OWAS]";
        /// <summary>
        /// For document 42 the key is "[OWAS]42"; ReleaseAllLocks cuts the prefix off by its length
        /// to parse the id back.
        /// </summary>
        private static string GetLockAttributeKey(int docId)
        {
            return string.Format("{0}{1}", LOCK_ATTRIBUTE_PREFIX, docId.ToString());
        }

        /// <summary>
        /// Writing the attribute replaces any earlier one for the same document, so relocking or
        /// refreshing resets the expiry.
        /// </summary>
        private static void AddLockAttribute(HttpContext context, WopiUtilBase wopiUtil, DocumentInfo document, string lockToken)
        {
            WopiLockApi.WopiLockAttribute wopiLockAttribute = new WopiLockApi.WopiLockAttribute
            {
                Token = lockToken
            };
            var js = new JavaScriptSerializer();
            string wopiLockAttributeJsonString = js.Serialize(wopiLockAttribute);
            wopiUtil.UserAttribute.SetUserAttribute(WopiLockApi.GetLockAttributeKey(document.Id), wopiLockAttributeJsonString);
            wopiUtil.UserAttribute.Update();
            // Expiration is in ticks of 100 ns, so dividing the remaining ticks by 10000 gives
            // milliseconds, rounded up; just after construction this is about 1,800,000.
            wopiUtil.Timer.Start(Convert.ToInt32(Math.Ceiling(Convert.ToDouble(wopiLockAttribute.Expiration - DateTime.UtcNow.Ticks) / 10000.0)));
        }

        private static void RemoveLockAttribute(HttpContext context, WopiUtilBase wopiUtil, DocumentInfo document)
        {
            RemoveLockAttributes(wopiUtil, new DocumentInfo[] { document });
            wopiUtil.Timer.Start(0);
        }

        private static void RemoveLockAttributes(WopiUtilBase wopiUtil, DocumentInfo[] documents)
        {
            RemoveLockAttributes(wopiUtil, documents.Select(d => d.Id).ToArray());
        }

        private static void RemoveLockAttributes(WopiUtilBase wopiUtil, int[] docIds)
        {
            foreach (int id in docIds)
            {
                wopiUtil.UserAttribute.RemoveAttribute(GetLockAttributeKey(id));
            }
            // A single Update persists all the removals made in the loop.
            wopiUtil.UserAttribute.Update();
        }

        internal static bool HasLockAttribute(WopiUtilBase wopiUtil, DocumentInfo document)
        {
            // Any non-empty value counts as a lock attribute; its expiry is not checked here.
            return !string.IsNullOrEmpty(wopiUtil.UserAttribute.GetUserAttribute(GetLockAttributeKey(document.Id)));
        }

        /// <summary>
        /// When the header is missing or empty, only status 400 is set and false makes Process stop
        /// without any further response.
        /// </summary>
        private static bool ValidateLockToken(HttpContext context, out string lockToken)
        {
            HttpRequest request = context.Request;
            HttpResponse response = context.Response;

            lockToken = request.Headers["X-WOPI-Lock"];

            // lockToken must not be empty.
            if (string.IsNullOrEmpty(lockToken))
            {
                response.StatusCode = 400;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Succeeds only if the checkout call succeeds and the comment read back equals the
        /// requested token. The token read back is returned so that the caller can report the lock
        /// that is really held.
        /// </summary>
        internal static bool AcquireLock(WopiUtilBase wopiUtil, DocumentInfo document, string lockToken, out string currentLockToken)
        {
            // Check out persistently on behalf of the request user.
            bool success = wopiUtil.CICO.CheckoutDocument(document, lockToken);
            // when the checkout comment is set, Office Online edit version would remain opened.

            WopiLockApi.GetCurrentLockToken(wopiUtil, document, out currentLockToken);

            return success && (lockToken == currentLockToken);
        }

        internal static bool GetCurrentLockToken(WopiUtilBase wopiUtil, DocumentInfo document, out string currentLockToken)
        {
            // The return value is whatever GetCheckoutComment reports, which GetLock treats as
            // locked or not locked.
            return wopiUtil.CICO.GetCheckoutComment(document, out currentLockToken);
        }

        internal static bool HasLockWithToken(WopiUtilBase wopiUtil, DocumentInfo document, string lockToken, out string currentLockToken)
        {
            // Set first because the short-circuit below can skip GetCurrentLockToken, leaving null
            // for the mismatch response.
            currentLockToken = null;

            // Check if the document is locked by the user and the provided token matches the stored token.
            return wopiUtil.CICO.IsPersistentlyLockedByMe(document)
                && GetCurrentLockToken(wopiUtil, document, out currentLockToken)
                && lockToken == currentLockToken;
        }

        internal static bool IsLocked(WopiUtilBase wopiUtil, DocumentInfo document)
        {
            return wopiUtil.CICO.IsPersistentlyLocked(document);
        }

        internal static void ReleaseLock(WopiUtilBase wopiUtil, DocumentInfo document, bool forceCheckIn = false)
        {
            // Starts as true so a document that is not persistently locked is checked in.
            bool hasChange = true;
            HttpRequest request = HttpContext.Current?.Request;
            wopiUtil.LogMessage(request, string.Format("WopiHandler: ReleaseLock, IsPersistentlyLocked: {0}",document.IsPersistentlyLocked));
            if (document.IsPersistentlyLocked)
            {
                // Content modified after the lock was created, or a forced check-in, counts as a
                // change.
                hasChange = document.ElecDocumentLastModifiedUtc > document.PersistentLock.CreationTimestampUtc || forceCheckIn;
                wopiUtil.LogMessage(request, string.Format("WopiHandler: ReleaseLock, hasChange 1: {0}", hasChange));

                // The else branch runs both when a change was already found and when the document
                // is not under version control, so unversioned documents are always checked in.
                if (!hasChange && document.IsUnderVersionControl)
                {
                    try
                    {
                        // Compares the newest version's size with the current size and the
                        // metadata time with the lock time. If this throws, for example on an
                        // empty history, the catch leaves hasChange false and the checkout is
                        // undone.
                        hasChange = ((DocumentVersion)document.GetVersionHistory().Last()).ElecDocumentSize != document.ElecDocumentSize || document.LastModifiedTimeUtc > document.PersistentLock.CreationTimestampUtc;
                    }
                    catch { }
                }
                else
                {
                    hasChange = true;
                }
                wopiUtil.LogMessage(request, string.Format("WopiHandler: ReleaseLock, hasChange 2: {0}", hasChange));
            }
            // Checking in keeps the edits, while undoing the checkout drops a lock that changed
            // nothing.
            if (hasChange)
            {
                wopiUtil.CICO.CheckinDocument(document);
            }
            else
            {
                wopiUtil.CICO.UndoCheckoutDocument(document);
            }
        }

        /// <summary>
        /// With checkExpired false every lock still held under its stored token is released.
        /// Otherwise, only those past their expiry are released. Returns the smallest remaining
        /// lifetime in ms among the locks kept, or 0 when there are none or no repository.
        /// </summary>
        internal static int ReleaseAllLocks(WopiUtilBase wopiUtil, bool checkExpired = false)
        {
            int lockRefreshInterval = 0;
            WARepository repository = wopiUtil.Connection.GetRepository();
            if (repository != null)
            {
                List<int> idsToClearLock = new List<int>();
                // The user-info key "[OWAS]Userinfo" shares this prefix; if it is returned, its
                // suffix fails TryParse and the entry is left untouched.
                foreach (KeyValuePair<string, string> kv in Obnevio.RepositoryAccess.Trustee.GetAttributes(repository.SessionAdapter.UserIdentity, LOCK_ATTRIBUTE_PREFIX, repository.Session))
                {
                    try
                    {
                        int docId;
                        if (int.TryParse(kv.Key.Substring(LOCK_ATTRIBUTE_PREFIX.Length), out docId) && !string.IsNullOrEmpty(kv.Value))
                        {
                            bool unlock = false;
                            WopiLockApi.WopiLockAttribute wopiLockAttribute = null;
                            try
                            {
                                var js = new JavaScriptSerializer();
                                wopiLockAttribute = js.Deserialize<WopiLockApi.WopiLockAttribute>(kv.Value);
                            }
                            catch
                            {
                                // An unreadable value leaves the attribute null, so no document is
                                // looked up and the entry is simply cleared.
                                unlock = true;
                            }
                            if (wopiLockAttribute != null)
                            {
                                DocumentInfo document = wopiUtil.EntryOperation.GetDocumentInfo(docId);
                                string currentToken;
                                if (WopiLockApi.HasLockWithToken(wopiUtil, document, wopiLockAttribute.Token, out currentToken))
                                {
                                    DateTime now = DateTime.UtcNow;
                                    // Without checkExpired, the lock is released even if it is not
                                    // yet expired.
                                    if (!checkExpired || now.Ticks > wopiLockAttribute.Expiration)
                                    {
                                        WopiLockApi.ReleaseLock(wopiUtil, document, false);
                                        unlock = true;
                                    }
                                    else
                                    {
                                        // lock is not expired. calculate lock refresh interval.
                                        int docRefreshInterval = Convert.ToInt32(Math.Ceiling(Convert.ToDouble(wopiLockAttribute.Expiration - now.Ticks) / 10000.0));
                                        // Zero marks that no interval has been found yet, so the
                                        // first lock sets it and later ones can only lower it.
                                        if (lockRefreshInterval == 0)
                                        {
                                            lockRefreshInterval = docRefreshInterval;
                                        }
                                        else
                                        {
                                            lockRefreshInterval = Math.Min(lockRefreshInterval, docRefreshInterval);
                                        }
                                    }
                                }
                                else if (!wopiUtil.CICO.IsPersistentlyLocked(document))
                                {
                                    unlock = true;
                                }
                            }
                            if (unlock)
                            {
                                idsToClearLock.Add(docId);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Lost connection, session logout or timeout ends the scan. Any other
                        // exception skips just this entry, and ids collected before a break are
                        // still cleared below.
                        if (ex is NoConnectionException)
                        {
                            break;
                        }
                        else if (ex is ObnevioRepositoryException)
                        {
                            int errorCode = ((ObnevioRepositoryException)ex).ErrorCode;
                            if (errorCode == 9037 || errorCode == 9067)
                            {
                                // ERROR_CLIENT_SESSION_LOGOUT 9037
                                // ERROR_CLIENT_TIMEOUTEXPIRED 9067
                                break;
                            }
                        }
                    }
                }
                if (idsToClearLock.Count > 0)
                {
                    WopiLockApi.RemoveLockAttributes(wopiUtil, idsToClearLock.ToArray());
                }
            }
            return lockRefreshInterval;
        }

        private static void Lock(HttpContext context, WopiUtilBase wopiUtil, DocumentInfo document, string lockToken)
        {
            HttpRequest request = context.Request;
            HttpResponse response = context.Response;

            // Set before the lock attempt, so every outcome carries the version header.
            WopiFileApi.SetWopiItemVersionHeader(context, wopiUtil, document);

            string oldLockToken = request.Headers["X-WOPI-OldLock"];
            if (string.IsNullOrEmpty(oldLockToken))
            {
                string currentLockToken;
                // Trying to lock the docment, i.e. checkout the document persistently.
                bool success = WopiLockApi.AcquireLock(wopiUtil, document, lockToken, out currentLockToken);
                if (success)
                {
                    try
                    {
                        // A failure to store the attribute is ignored; the checkout already holds
                        // the lock and 200 is still returned.
                        WopiLockApi.AddLockAttribute(context, wopiUtil, document, lockToken);
                    }
                    catch { }
                    response.StatusCode = 200;
                }
                else
                {
                    // STATUS: 409 CONFLICT
                    // Description: The file isn't locked, or the lock provided doesn't match the WOPI lock currently on the file
                    WopiLockApi.GetCurrentLockToken(wopiUtil, document, out currentLockToken);
                    // The token was re-read just above so that the response reports the current
                    // holder.
                    WopiResponseHandler.GenerateLockMismatchedResponse(context, currentLockToken);
                }
            }
            else
            {
                UnlockAndRelock(context, wopiUtil, document, lockToken, oldLockToken);
            }

        }

        private static void GetLock(HttpContext context, WopiUtilBase wopiUtil, DocumentInfo document)
        {
            HttpResponse response = context.Response;

            string currentLockToken;
            bool success = WopiLockApi.GetCurrentLockToken(wopiUtil, document, out currentLockToken);
            if (success)
            {
                response.AddHeader("X-WOPI-Lock", currentLockToken);

                // STATUS: 200 OK
                response.StatusCode = 200;
            }
            else
            {
                // An empty header tells the client no lock exists, yet the status stays 200.
                response.AddHeader("X-WOPI-Lock", string.Empty);

                // STATUS: 200 OK
                // Description: The file is not locked. The UnlockTime response header should be absent.
                response.StatusCode = 200;
            }
        }
        private static void RefreshLock(HttpContext context, WopiUtilBase wopiUtil, DocumentInfo document, string lockToken)
        {
            HttpResponse response = context.Response;


            string currentLockToken;
            bool hasLock = WopiLockApi.HasLockWithToken(wopiUtil, document, lockToken, out currentLockToken);
            if (hasLock)
            {
                try
                {
                    // A new attribute is built with a fresh 30-minute expiry, and the timer is
                    // restarted.
                    WopiLockApi.AddLockAttribute(context, wopiUtil, document, lockToken); // refresh the lock attribute
                }
                catch { }
                response.StatusCode = 200;
            }
            else
            {
                WopiResponseHandler.GenerateLockMismatchedResponse(context, currentLockToken);
            }
        }

        private static void Unlock(HttpContext context, WopiUtilBase wopiUtil, DocumentInfo document, string lockToken)
        {
            HttpResponse response = context.Response;

            string currentLockToken;
            bool hasLock = WopiLockApi.HasLockWithToken(wopiUtil, document, lockToken, out currentLockToken);
            if (hasLock)
            {
                // Checks in or undoes the checkout depending on whether the document changed.
                WopiLockApi.ReleaseLock(wopiUtil, document);
                try
                {
                    WopiLockApi.RemoveLockAttribute(context, wopiUtil, document);
                }
                catch
                {
                }
                response.StatusCode = 200;
            }
            else
            {
                WopiResponseHandler.GenerateLockMismatchedResponse(context, currentLockToken);
            }

            // Set after the release in both branches, so it reflects the state after any check-in.
            WopiFileApi.SetWopiItemVersionHeader(context, wopiUtil, document);
        }

        private static void UnlockAndRelock(HttpContext context, WopiUtilBase wopiUtil, DocumentInfo document, string newLockToken, string oldLockToken)
        {
            HttpResponse response = context.Response;

            string currentLockToken;
            bool hasLock = WopiLockApi.HasLockWithToken(wopiUtil, document, oldLockToken, out currentLockToken);
            // The old token must be held by this user before the comment is switched to the new
            // token; otherwise nothing changes.
            bool success = hasLock && wopiUtil.CICO.ChangeCheckoutComment(document, newLockToken);
            if (success)
            {
                try
                {
                    WopiLockApi.AddLockAttribute(context, wopiUtil, document, newLockToken);
                }
                catch { }
                response.StatusCode = 200;
            }
            else
            {
                // STATUS: 409 CONFLICT
                // Description: The file isn't locked, or the lock provided doesn't match the WOPI lock currently on the file
                WopiResponseHandler.GenerateLockMismatchedResponse(context, currentLockToken);
            }
        }

        /// <summary>
        /// The document is loaded before the operation is checked, so even an unknown operation
        /// triggers the lookup.
        /// </summary>
        public static void Process(HttpContext context, WopiUtilBase wopiUtil, int docId, WopiLockOperation op)
        {
            DocumentInfo document = wopiUtil.EntryOperation.GetDocumentInfo(docId);

            if (op == WopiLockOperation.GET_LOCK)
            {
                WopiLockApi.GetLock(context, wopiUtil, document);
            }
            else
            {
                string lockToken;
                bool validLockToken = WopiLockApi.ValidateLockToken(context, out lockToken);
                if (validLockToken)
                {
                    switch (op)
                    {
                        case WopiLockOperation.LOCK:
                            WopiLockApi.Lock(context, wopiUtil, document, lockToken);
                            break;
                        case WopiLockOperation.REFRESH_LOCK:
                            WopiLockApi.RefreshLock(context, wopiUtil, document, lockToken);
                            break;
                        case WopiLockOperation.UNLOCK:
                            WopiLockApi.Unlock(context, wopiUtil, document, lockToken);
                            break;
                        default:
                            // Reached for any operation other than the three handled lock
                            // operations when a lock token is present.
                            WopiResponseHandler.GenerateNotImplementedResponse(context);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Stored as JSON through JavaScriptSerializer, which builds it with the parameterless
        /// constructor before assigning the stored properties.
        /// </summary>
        [Serializable]
        private class WopiLockAttribute
        {
            public WopiLockAttribute()
            {
                // A new instance expires 30 minutes from creation, measured in UTC ticks.
                DateTime utcNow = DateTime.UtcNow;
                // lock will expire in 30 minutes
                utcNow = utcNow.AddMilliseconds(LOCK_TIMEOUT);
                this.Expiration = utcNow.Ticks;
            }
            public long Expiration
            {
                get;
                set;
            }

            public string Token
            {
                get;
                set;
            }
        }

    }
}
