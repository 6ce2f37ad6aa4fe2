/*
 * Manages the lifecycle of web-access sessions kept in DynamoDB, moving them from the live
 * sessions table into an expired-sessions table and deleting the data they own. That data lives in
 * an object table keyed by session id and in dictionary and set tables whose names begin with the
 * session id. ExpireSessions and ExpireSession record an expired entry and then call
 * CleanupSession to purge its data. UpdateSessionTimeouts pushes expiry times forward and removes
 * the expired entry again. CleanupExpiredSessions sweeps leftover rows, deleting rows of sessions
 * with no live row on their second sighting. Two static collections carry state between these
 * periodic calls: orphan ids from the last sweep and per-session counts of repeated end
 * notifications.
 */
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.DocumentModel;
using Amazon.DynamoDBv2.Model;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Obnevio.WebAccess.WebStorage
{
    /// <summary>
    /// All members are static and reach DynamoDB through pooled table handles, so every operation
    /// opens and disposes its own handle inside a using block.
    /// </summary>
    class DynamoDBBase : PersistentBase
    {
        /// <summary>
        /// One row of the expired-sessions table as returned by LookupExpiredSessions;
        /// serializedSessionObjects stays null when the row has no SerializedSessionList or it
        /// could not be read.
        /// </summary>
        public class ExpiredSessionInfo
        {
            public string sessionId;
            public DateTime expired;
            public byte[] serializedSessionObjects;
        }
        /// <summary>
        /// Session ids whose rows had neither a live nor an expired session at the previous
        /// CleanupExpiredSessions run. That run swaps in a new set at its end, so an id lasts only
        /// one run unless it is seen again.
        /// </summary>
        static ConcurrentSet<string> s_orphanSessionIds = new ConcurrentSet<string>();
        
        /// <summary>
        /// Counts how often ExpireSessions has re-sent the end notification for a session that is
        /// still in the expired table; sessionLastEnded takes the local time when the entry is
        /// created or updated.
        /// </summary>
        private class SessionEndedInfo
        {
            public int sessionEndCount = 0;
            public DateTime sessionLastEnded = DateTime.Now;
        }

        /// <summary>
        /// Keyed by session id; entries are removed when a session is revived through
        /// UpdateSessionTimeouts or UnExpireSession, or when the id no longer appears in the
        /// expired table.
        /// </summary>
        static ConcurrentDictionary<string, SessionEndedInfo> s_sessionEndedCounts = new ConcurrentDictionary<string, SessionEndedInfo>();

        public DynamoDBBase() :
            base()
        {

        }

        /// <summary>
        /// Returns the SessionId value of every row in the live sessions table, in scan order and
        /// possibly empty. The whole table is read page by page.
        /// </summary>
        public static List<string> LookupActiveSessions()
        {
            List<string> activeSessionIds = new List<string>();

            WebStorageUtil.GetDynamoDBConfigSettings();

            using (DynamoDBTable table = DynamoDBConnectionPool.GetTable(WebStorageUtil.GetRawTableName(WebStorageTable.WebStorageSessions)))
            {
                // Only SessionId is projected, so each page transfers the minimum needed for the
                // returned list.
                ScanOperationConfig config = new ScanOperationConfig();
                config.AttributesToGet = new List<string> { "SessionId" };
                config.Select = SelectValues.SpecificAttributes;
                ISearch search = table.GetTable().Scan(config);
                // A do-while asks for at least one page; scanning continues until the SDK reports
                // no more pages, so tables larger than one scan response are fully read.
                do
                {
                    List<Document> docList = search.GetNextSet();
                    foreach (Document doc in docList)
                    {
                        string sessionId = (string)doc["SessionId"];
                        activeSessionIds.Add(sessionId);
                    }
                } while (!search.IsDone);
            }

            return activeSessionIds;
        }

        /// <summary>
        /// Returns expired rows whose session is not live again, newest expiry first. Rows expired
        /// more than 24 hours ago are also deleted from the table during the same pass.
        /// </summary>
        public static List<ExpiredSessionInfo> LookupExpiredSessions()
        {
            Dictionary<string, ExpiredSessionInfo> sessionIdToExpiredInfo = new Dictionary<string, ExpiredSessionInfo>();
            // The live list is read first so that a session revived after expiring is neither
            // reported nor deleted here; Contains is a linear search of this list per scanned row.
            List<string> activeSessionIds = LookupActiveSessions();
            using (DynamoDBTable table = DynamoDBConnectionPool.GetTable(WebStorageUtil.GetRawTableName(WebStorageTable.ExpiredSessions)))
            {
                ScanOperationConfig config = new ScanOperationConfig();
                config.AttributesToGet = new List<string> { "SessionId", "Expired", "SerializedSessionList" };
                config.Select = SelectValues.SpecificAttributes;
                ISearch search = table.GetTable().Scan(config);

                IDocumentBatchWrite batch = table.GetTable().CreateBatchWrite();
                do
                {
                    List<Document> docList = search.GetNextSet();
                    foreach (Document doc in docList)
                    {
                        string sessionId = (string)doc["SessionId"];

                        // A live session id skips the whole block, so its expired row survives
                        // even when older than 24 hours.
                        if (!activeSessionIds.Contains(sessionId))
                        {
                            DateTime expiredDate = (DateTime)doc["Expired"];

                            byte[] serializedSessionObjects = null;
                            // A SerializedSessionList value that cannot be converted to bytes is
                            // logged and treated as absent, so one bad row does not stop the scan.
                            try
                            {
                                DynamoDBEntry sessionValue;
                                if (doc.TryGetValue("SerializedSessionList", out sessionValue))
                                {
                                    serializedSessionObjects = (byte[])sessionValue;
                                }
                            }
                            catch (Exception ex)
                            {
                                StorageEvents.ExceptionOccurred(ex);
                            }

                            // Uses UTC, matching the UtcNow stamp written by ExpireSession and
                            // ExpireSessions. Example: a row stamped 25 hours ago gives 25 > 24
                            // and is queued for deletion, yet it is still added to the returned
                            // list below for this call.
                            if (DateTime.UtcNow.Subtract(expiredDate).TotalHours > 24)
                            {
                                batch.AddItemToDelete(doc);
                            }
                            // Keyed by id, so if the scan yields the same id twice the later row
                            // wins and the result holds each id once.
                            sessionIdToExpiredInfo[sessionId] = new ExpiredSessionInfo
                            {
                                sessionId = sessionId,
                                expired = expiredDate,
                                serializedSessionObjects = serializedSessionObjects
                            };
                        }
                    }
                } while (!search.IsDone);

                batch.Execute();
            }
            List<KeyValuePair<string, ExpiredSessionInfo>> myList = sessionIdToExpiredInfo.ToList();
            // Sorting ascending and then reversing gives newest first. Example: expiries at 10:00
            // and 12:00 come back as 12:00, then 10:00.
            myList.Sort((firstPair, nextPair) => { return firstPair.Value.expired.CompareTo(nextPair.Value.expired); });
            myList.Reverse();
            List<ExpiredSessionInfo> retlist = new List<ExpiredSessionInfo>();
            foreach (KeyValuePair<string, ExpiredSessionInfo> sessionId in myList)
            {
                retlist.Add(sessionId.Value);
            }

            return retlist;
        }

        /// <summary>
        /// Deletes every row a session owns in the object, dictionary and set tables. The
        /// expired-session row and the live session row are left untouched.
        /// </summary>
        public static void CleanupSession(string sessionId)
        {
            StorageEvents.MessageOccurred(LogLevel.Informational, "DynamoDB: Cleaning up session " + sessionId);

            // The informational message above is logged before this check, so a null or empty id
            // is still logged and then rejected before any table is opened.
            if (string.IsNullOrEmpty(sessionId))
            {
                throw new ArgumentNullException("sessionId");
            }

            using (DynamoDBTable table = DynamoDBConnectionPool.GetTable(WebStorageUtil.GetRawTableName(WebStorageTable.WebStorageObject)))
            {
                // A scan filter rather than a query, so the whole object table is read and only
                // rows with this SessionId are returned.
                ScanFilter filter = new ScanFilter();
                filter.AddCondition("SessionId", Amazon.DynamoDBv2.DocumentModel.ScanOperator.Equal, new List<AttributeValue> { new AttributeValue(sessionId) });

                ScanOperationConfig config = new ScanOperationConfig();
                // SessionId and ObjKey are requested because the batch delete takes each item's
                // key from the document it is given.
                config.AttributesToGet = new List<string> { "SessionId", "ObjKey" };
                config.Select = SelectValues.SpecificAttributes;
                config.Filter = filter;

                ISearch search = table.GetTable().Scan(config);

                IDocumentBatchWrite batch = table.GetTable().CreateBatchWrite();
                do
                {
                    List<Document> docList = search.GetNextSet();
                    foreach (Document doc in docList)
                    {
                        batch.AddItemToDelete(doc);
                    }
                } while (!search.IsDone);

                batch.Execute();
            }

            using (DynamoDBTable table = DynamoDBConnectionPool.GetTable(WebStorageUtil.GetRawTableName(WebStorageTable.WebStorageDictionary)))
            {
                ScanFilter filter = new ScanFilter();
                // BeginsWith matches every dictionary name whose text starts with the session id,
                // which covers the sessionId-name form parsed in CleanupExpiredSessions.
                filter.AddCondition("DictionaryName", Amazon.DynamoDBv2.DocumentModel.ScanOperator.BeginsWith, new List<AttributeValue> { new AttributeValue(sessionId) });

                ScanOperationConfig config = new ScanOperationConfig();
                config.AttributesToGet = new List<string> { "DictionaryName", "ObjKey" };
                config.Select = SelectValues.SpecificAttributes;
                config.Filter = filter;

                ISearch search = table.GetTable().Scan(config);

                IDocumentBatchWrite batch = table.GetTable().CreateBatchWrite();
                do
                {
                    List<Document> docList = search.GetNextSet();
                    foreach (Document doc in docList)
                    {
                        batch.AddItemToDelete(doc);
                    }
                } while (!search.IsDone);

                batch.Execute();
            }

            using (DynamoDBTable table = DynamoDBConnectionPool.GetTable(WebStorageUtil.GetRawTableName(WebStorageTable.WebStorageSet)))
            {
                ScanFilter filter = new ScanFilter();
                // Same prefix rule as the dictionary table, applied to set names; SetName and
                // Value are fetched so each set member row can be deleted by key.
                filter.AddCondition("SetName", Amazon.DynamoDBv2.DocumentModel.ScanOperator.BeginsWith, new List<AttributeValue> { new AttributeValue(sessionId) });

                ScanOperationConfig config = new ScanOperationConfig();
                config.AttributesToGet = new List<string> { "SetName", "Value" };
                config.Select = SelectValues.SpecificAttributes;
                config.Filter = filter;

                ISearch search = table.GetTable().Scan(config);

                IDocumentBatchWrite batch = table.GetTable().CreateBatchWrite();
                do
                {
                    List<Document> scanResults = search.GetNextSet();
                    foreach (Document setName in scanResults)
                    {
                        batch.AddItemToDelete(setName);
                    }
                } while (!search.IsDone);

                batch.Execute();
            }

        }

        /// <summary>
        /// Applies queued keep-alive pings to the live sessions table, moving each session's
        /// Expires forward. A session that gets updated has its expired row removed and its
        /// notification count cleared.
        /// </summary>
        public static void UpdateSessionTimeouts()
        {
            WebStorageUtil.DynamoDBConfigOptions configOptions = WebStorageUtil.GetDynamoDBConfigSettings();
            // The pending pings are taken out of WebStorageUtil by this call, so each ping is
            // applied once; a ping whose update fails its condition is not retried.
            List<KeyValuePair<string, DateTime>> pingRequests = WebStorageUtil.PopSessionPingRequests();

            using (DynamoDBTable table = DynamoDBConnectionPool.GetTable(WebStorageUtil.GetRawTableName(WebStorageTable.WebStorageSessions)))
            using (DynamoDBTable expiredTable = DynamoDBConnectionPool.GetTable(WebStorageUtil.GetRawTableName(WebStorageTable.ExpiredSessions)))
            {
                foreach (KeyValuePair<string, DateTime> sessionIdAndExpiry in pingRequests)
                {
                    Document doc = new Document();
                    string sessionKey;
                    // With an application name configured, the live row key is prefixed. For
                    // example application "app" and session "s1" give "app-s1", while the expired
                    // row and the count below use the bare "s1".
                    if (string.IsNullOrEmpty(configOptions._application))
                    {
                        sessionKey = sessionIdAndExpiry.Key;
                    }
                    else
                    {
                        sessionKey = string.Format("{0}-{1}", configOptions._application, sessionIdAndExpiry.Key);
                    }
                    doc["SessionId"] = sessionKey;
                    doc["Expires"] = sessionIdAndExpiry.Value;

                    // The condition lets Expires only grow. A ping older than the stored expiry
                    // fails the check, TryUpdateItem returns false, and the row is left alone. A
                    // row with no Expires attribute also fails the comparison, so no new row is
                    // created.
                    Expression expression = new Expression();
                    expression.ExpressionStatement = "Expires < :val";
                    expression.ExpressionAttributeValues[":val"] = sessionIdAndExpiry.Value;
                    UpdateItemOperationConfig options = new UpdateItemOperationConfig() {
                        ConditionalExpression = expression,
                        ReturnValues = ReturnValues.None
                    };

                    // TryUpdateItem reports a failed condition as false instead of throwing.
                    bool updated = table.GetTable().TryUpdateItem(doc, options);
                    if (updated)
                    {
                        // Reached only when the expiry really moved forward, so the session is
                        // live again and its expired record and retry count are removed.
                        Document deleteDoc = new Document();
                        deleteDoc["SessionId"] = sessionIdAndExpiry.Key;

                        DeleteItemOperationConfig deleteConfig = new DeleteItemOperationConfig();
                        deleteConfig.ReturnValues = ReturnValues.None;

                        expiredTable.GetTable().DeleteItem(deleteDoc);

                        SessionEndedInfo ended;
                        s_sessionEndedCounts.TryRemove(sessionIdAndExpiry.Key, out ended);
                    }

                    // Throttling reads and writes to not spike database throughput usage.
                    Thread.Sleep(50);
                }
            }
        }

        /// <summary>
        /// Ends every session that is still in the expired table, then sweeps the object,
        /// dictionary and set tables. Rows of expired sessions are deleted, and rows of sessions
        /// with no record at all are deleted on their second sighting. When throttled is true, a 50
        /// ms pause follows each end notification.
        /// </summary>
        public static void CleanupExpiredSessions(bool throttled)
        {
            StorageEvents.MessageOccurred(LogLevel.Informational, "DynamoDB: Cleaning up expired sessions");

            // LookupExpiredSessions also deletes expired rows older than 24 hours as a side effect
            // of this call.
            List<ExpiredSessionInfo> expiredSessions = LookupExpiredSessions();
            HashSet<string> expiredSessionIds = new HashSet<string>();
            foreach (ExpiredSessionInfo expiredSession in expiredSessions)
            {
                expiredSessionIds.Add(expiredSession.sessionId);
                WebAccessSession.SessionEnded(expiredSession.sessionId);
                if (throttled)
                {
                    // Throttling reads and writes to not spike database throughput usage.
                    Thread.Sleep(50);
                }
            }

            List<string> activeSessionIds = LookupActiveSessions();
            // These two ids are added to the live list so rows stored under them are never treated
            // as expired or orphaned; CleanupExpiredSecurityTokens reads the FederatedAuthGlobal
            // rows.
            activeSessionIds.Add("<global>");
            activeSessionIds.Add("FederatedAuthGlobal");

            // Built fresh for this run and swapped into s_orphanSessionIds at the end, so only ids
            // seen in two runs in a row are deleted as orphans.
            ConcurrentSet<string> orphanSessionIds = new ConcurrentSet<string>();

            StorageEvents.MessageOccurred(LogLevel.Debug, "DynamoDB: {0} expired sessions", expiredSessions.Count);
            using (DynamoDBTable table = DynamoDBConnectionPool.GetTable(WebStorageUtil.GetRawTableName(WebStorageTable.WebStorageObject)))
            {
                ScanOperationConfig config = new ScanOperationConfig();
                config.AttributesToGet = new List<string> { "SessionId", "ObjKey" };
                config.Select = SelectValues.SpecificAttributes;
                IDocumentBatchWrite batch = table.GetTable().CreateBatchWrite();
                ISearch search = table.GetTable().Scan(config);
                do
                {
                    IEnumerable<Document> docList = search.GetNextSet();
                    foreach (Document doc in docList)
                    {
                        string sessionId = (string)doc["SessionId"];
                        // Rows of live sessions, including the two reserved ids, are never touched
                        // by the sweep.
                        if (!activeSessionIds.Contains(sessionId))
                        {
                            // A row is deleted if its session is known to be expired, or if its id
                            // was already an orphan in the previous run. Example: rows for "s9"
                            // with no session on run 1 are only remembered, and are deleted on run
                            // 2 if "s9" is still unknown.
                            if (expiredSessionIds.Contains(sessionId) || s_orphanSessionIds.Contains(sessionId))
                            {
                                batch.AddItemToDelete(doc);
                            }
                            else
                            {
                                // First sighting of an unknown id: it is kept in the new set and
                                // no row is deleted yet.
                                orphanSessionIds.Add(sessionId);
                            }
                        }
                    }
                } while (!search.IsDone);
                batch.Execute();
            }

            using (DynamoDBTable table = DynamoDBConnectionPool.GetTable(WebStorageUtil.GetRawTableName(WebStorageTable.WebStorageDictionary)))
            {
                ScanOperationConfig config = new ScanOperationConfig();
                config.AttributesToGet = new List<string> { "DictionaryName", "ObjKey" };
                config.Select = SelectValues.SpecificAttributes;
                IDocumentBatchWrite batch = table.GetTable().CreateBatchWrite();
                ISearch search = table.GetTable().Scan(config);
                do
                {
                    IEnumerable<Document> docList = search.GetNextSet();
                    foreach (Document doc in docList)
                    {
                        string dictionaryName = (string)doc["DictionaryName"];
                        // Dictionary names are read as sessionId-name, with the session id being
                        // the text before the first hyphen. Example: "abc-cart" gives "abc".
                        int pos = dictionaryName.IndexOf("-");
                        // pos > 0 requires a non-empty prefix. A name without a hyphen, or one
                        // starting with a hyphen, is only logged and its row is kept.
                        if (pos > 0)
                        {
                            string sessionId = dictionaryName.Substring(0, pos);
                            if (!activeSessionIds.Contains(sessionId))
                            {
                                if (expiredSessionIds.Contains(sessionId) || s_orphanSessionIds.Contains(sessionId))
                                {
                                    batch.AddItemToDelete(doc);
                                }
                                else
                                {
                                    orphanSessionIds.Add(sessionId);
                                }
                            }
                        }
                        else
                        {
                            StorageEvents.MessageOccurred(LogLevel.Important, "CleanupExpiredSessions: Invalid dictionary name " + dictionaryName);
                        }
                    }
                } while (!search.IsDone);
                batch.Execute();
            }

            using (DynamoDBTable table = DynamoDBConnectionPool.GetTable(WebStorageUtil.GetRawTableName(WebStorageTable.WebStorageSet)))
            {
                ScanOperationConfig config = new ScanOperationConfig();
                config.AttributesToGet = new List<string> { "SetName", "Value" };
                config.Select = SelectValues.SpecificAttributes;
                IDocumentBatchWrite batch = table.GetTable().CreateBatchWrite();
                ISearch search = table.GetTable().Scan(config);
                do
                {
                    IEnumerable<Document> docList = search.GetNextSet();
                    foreach (Document doc in docList)
                    {
                        string setName = (string)doc["SetName"];
                        // Set names follow the same sessionId-name rule as dictionary names, split
                        // at the first hyphen.
                        int pos = setName.IndexOf("-");
                        if (pos > 0)
                        {
                            string sessionId = setName.Substring(0, pos);
                            if (!activeSessionIds.Contains(sessionId))
                            {
                                if (expiredSessionIds.Contains(sessionId) || s_orphanSessionIds.Contains(sessionId))
                                {
                                    batch.AddItemToDelete(doc);
                                }
                                else
                                {
                                    orphanSessionIds.Add(sessionId);
                                }
                            }
                        }
                        else
                        {
                            StorageEvents.MessageOccurred(LogLevel.Important, "CleanupExpiredSessions: Invalid set name " + setName);
                        }
                    }
                } while (!search.IsDone);
                batch.Execute();
            }

            // The static set is replaced rather than merged, so ids that have become live or were
            // deleted in this run drop out of it.
            s_orphanSessionIds = orphanSessionIds;
        }

        /// <summary>
        /// Expires a single session at once. It writes the expired record with the current
        /// serialized session data, purges the session's owned rows, and then sends the end
        /// notification.
        /// </summary>
        public static void ExpireSession(string sessionId)
        {
            StorageEvents.MessageOccurred(LogLevel.Debug, string.Format("DynamoDB: Expiring session {0}", sessionId));
            try
            {
                using (DynamoDBTable table = DynamoDBConnectionPool.GetTable(WebStorageUtil.GetRawTableName(WebStorageTable.ExpiredSessions)))
                {
                    // Taken before the record is written so the expired row can carry the session
                    // list; when none is returned the attribute is left out, and
                    // LookupExpiredSessions then reports null.
                    byte[] serializedSessionObjects = ConnectionManager.GetSerializedSessions(sessionId);

                    Document doc = new Document();
                    doc["SessionId"] = sessionId;
                    doc["Expired"] = DateTime.UtcNow;
                    if (serializedSessionObjects != null)
                    {
                        doc["SerializedSessionList"] = serializedSessionObjects;
                    }
                    
                    table.GetTable().PutItem(doc);

                    // Runs only after PutItem succeeds; any exception in this block is logged and
                    // not rethrown.
                    CleanupSession(sessionId);
                }
            }
            catch (Exception ex)
            {
                StorageEvents.ExceptionOccurred(ex);
            }
            // In its own try block so the end notification is sent even when storing or cleanup
            // failed above.
            try
            {
                WebAccessSession.SessionEnded(sessionId);
            }
            catch (Exception ex)
            {
                StorageEvents.ExceptionOccurred(ex);
            }
        }

        /// <summary>
        /// Reverses an expiry by deleting the session's expired row and its retry count. It does
        /// not write a live session row.
        /// </summary>
        public static void UnExpireSession(string sessionId)
        {
            using (DynamoDBTable table = DynamoDBConnectionPool.GetTable(WebStorageUtil.GetRawTableName(WebStorageTable.ExpiredSessions)))
            {
                Document doc = new Document();
                doc["SessionId"] = sessionId;

                DeleteItemOperationConfig config = new DeleteItemOperationConfig();
                config.ReturnValues = ReturnValues.None;

                table.GetTable().DeleteItem(doc);

                SessionEndedInfo ended;
                s_sessionEndedCounts.TryRemove(sessionId, out ended);
            }
        }

        /// <summary>
        /// Expires every live session whose Expires is before now, plus sessions handed over as
        /// abandoned. Each one is moved to the expired table, logged out, notified and purged.
        /// Sessions left in the expired table from earlier runs then get the end notification
        /// re-sent, at most three times each.
        /// </summary>
        public static void ExpireSessions()
        {
            StorageEvents.MessageOccurred(LogLevel.Informational, "DynamoDB: Expiring sessions");
            // Pops the abandoned list, so each abandoned id is handled by one call only.
            List<string> abandonedSessions = WebAccessSession.PopAbandonedSessions();
            using (DynamoDBTable table = DynamoDBConnectionPool.GetTable(WebStorageUtil.GetRawTableName(WebStorageTable.WebStorageSessions)))
            using (DynamoDBTable expiredTable = DynamoDBConnectionPool.GetTable(WebStorageUtil.GetRawTableName(WebStorageTable.ExpiredSessions)))
            {
                ScanFilter filter = new ScanFilter();
                // The cutoff here is local time from DateTime.Now, compared against the Expires
                // values written by UpdateSessionTimeouts.
                filter.AddCondition("Expires", Amazon.DynamoDBv2.DocumentModel.ScanOperator.LessThan, DateTime.Now);

                ScanOperationConfig config = new ScanOperationConfig();
                config.AttributesToGet = new List<string> { "SessionId" };
                config.Select = SelectValues.SpecificAttributes;
                config.Filter = filter;

                IDocumentBatchWrite batch = table.GetTable().CreateBatchWrite();
                ISearch search = table.GetTable().Scan(config);
                List<string> expiredSessions = new List<string>();

                do
                {
                    List<Document> docList = search.GetNextSet();
                    foreach (Document doc in docList)
                    {
                        // The live row is queued for deletion from the scanned document, which
                        // holds only SessionId as its key.
                        batch.AddItemToDelete(doc);
                        string sessionId = (string)doc["SessionId"];
                        StorageEvents.MessageOccurred(LogLevel.Informational, string.Format("DynamoDB: Expiring session {0}", sessionId));
                        expiredSessions.Add(sessionId);
                    }
                } while (!search.IsDone);

                // Abandoned sessions are deleted by hash key alone and join the same list, so from
                // here on they are handled exactly like timed-out ones.
                foreach (string sessionId in abandonedSessions)
                {
                    batch.AddKeyToDelete(sessionId);
                    expiredSessions.Add(sessionId);
                }

                // All live-row deletions are sent before any expired record is written.
                batch.Execute();

                foreach (string sessionId in expiredSessions)
                {
                    // The serialized sessions are read before LogoutSession is called for the same
                    // id, then stored with a UTC expiry stamp.
                    byte[] serializedSessionObjects = ConnectionManager.GetSerializedSessions(sessionId);
                    ConnectionManager.LogoutSession(sessionId);
                    Document doc = new Document();
                    doc["SessionId"] = sessionId;
                    doc["Expired"] = DateTime.UtcNow;
                    if (serializedSessionObjects != null)
                    {
                        doc["SerializedSessionList"] = serializedSessionObjects;
                    }
                    expiredTable.GetTable().PutItem(doc);

                    // Throttling reads and writes to not spike database throughput usage.
                    Thread.Sleep(50);

                    // The end notification and the purge of owned rows follow the record write, so
                    // the expired row exists before the session's data is removed.
                    WebAccessSession.SessionEnded(sessionId);

                    CleanupSession(sessionId);
                }

                // Reads the expired table again, now including the sessions just written, and
                // deletes rows older than 24 hours.
                List<ExpiredSessionInfo> activeExpiredSessions = LookupExpiredSessions();
                HashSet<string> expiredSessionIds = new HashSet<string>();
                foreach (ExpiredSessionInfo expiredSession in activeExpiredSessions)
                {
                    expiredSessionIds.Add(expiredSession.sessionId);
                    // Sessions expired in this call were already notified above and are skipped
                    // here.
                    if ( !expiredSessions.Contains(expiredSession.sessionId) )
                    {
                        SessionEndedInfo ended;
                        if (s_sessionEndedCounts.TryGetValue(expiredSession.sessionId, out ended) == false)
                        {
                            ended = new SessionEndedInfo();
                        }
                        // Bounds re-notification to three per session. Example: counts 0, 1 and 2
                        // each allow one more call on successive runs, and at 3 the session is no
                        // longer re-ended.
                        if (ended.sessionEndCount < 3)
                        {
                            WebAccessSession.SessionEnded(expiredSession.sessionId);

                            // Make sure user connections are removed...don't need to do this for ended sessions...they get cleaned up
                            ConnectionManager.LogoutSerializedSessions(expiredSession.serializedSessionObjects);

                            // Throttling reads and writes to not spike database throughput usage.
                            Thread.Sleep(50);

                            // The entry is written back into the dictionary so a new
                            // SessionEndedInfo created above is stored and its count persists to
                            // the next run.
                            ended.sessionEndCount++;
                            ended.sessionLastEnded = DateTime.Now;
                            s_sessionEndedCounts[expiredSession.sessionId] = ended;
                        }
                    }
                }
                // Cleanup any ended entries that are old
                foreach (string sessionId in s_sessionEndedCounts.Keys.ToArray())
                {
                    // Counts are dropped for sessions that no longer have an expired row, such as
                    // rows deleted after 24 hours or sessions revived.
                    if ( !expiredSessionIds.Contains(sessionId))
                    {
                        SessionEndedInfo ended;
                        s_sessionEndedCounts.TryRemove(sessionId, out ended);
                    }
                }
            }
        }
        /// <summary>
        /// Deletes federated-auth security tokens whose expiry has passed. They are stored as
        /// object rows under the reserved session id FederatedAuthGlobal. Any exception aborts the
        /// remaining work and is only logged.
        /// </summary>
        public static void CleanupExpiredSecurityTokens(bool throttled)
        {
            StorageEvents.MessageOccurred(LogLevel.Informational, "DynamoDB: Cleaning up expired security tokens");

            try
            {
                using (DynamoDBTable table = DynamoDBConnectionPool.GetTable(WebStorageUtil.GetRawTableName(WebStorageTable.WebStorageObject)))
                {
                    QueryOperationConfig config = new QueryOperationConfig();
                    config.AttributesToGet = new List<string> { "ObjKey", "ObjValue" };
                    config.ConsistentRead = false;
                    config.Select = SelectValues.SpecificAttributes;

                    // A query on the hash key reads just the FederatedAuthGlobal partition instead
                    // of scanning the whole table.
                    QueryFilter filter = new QueryFilter("SessionId", QueryOperator.Equal, new DynamoDBEntry[] { "FederatedAuthGlobal" });

                    config.Filter = filter;

                    ISearch search = table.GetTable().Query(config);
                    List<string> deleteTokenIds = new List<string>();
                    List<Document> updatedDocs = new List<Document>();
                    do
                    {
                        IEnumerable<Document> docList = search.GetNextSet();
                        foreach (Document doc in docList)
                        {
                            // Each stored value is deserialized as a SessionToken to read its UTC
                            // expiry; a row that fails to deserialize throws and ends the whole
                            // cleanup.
                            SessionToken sessionToken = Deserialize<SessionToken>((byte[])doc["ObjValue"]);
                            if ( sessionToken.ExpiryTime < DateTime.UtcNow )
                            {
                                deleteTokenIds.Add((string)doc["ObjKey"]);
                            }
                        }
                    } while (!search.IsDone);

                    // Deletion waits until paging is finished, then removes each token one at a
                    // time by hash key FederatedAuthGlobal and range key ObjKey.
                    foreach (string deleteTokenId in deleteTokenIds)
                    {
                        DeleteItemOperationConfig deleteConfig = new DeleteItemOperationConfig();
                        deleteConfig.ReturnValues = ReturnValues.None;
                        table.GetTable().DeleteItem("FederatedAuthGlobal", deleteTokenId, deleteConfig);
                    }
                }
            }
            catch (Exception ex)
            {
                StorageEvents.ExceptionOccurred(ex);
            }
        }
    }
}
