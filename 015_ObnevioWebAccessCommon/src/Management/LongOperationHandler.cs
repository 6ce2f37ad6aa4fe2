/*
 * Reports and controls long-running repository operations for the web layer. GetLongOperations and
 * GetLongOperationCount enumerate operations from the session of the given WARepository and skip
 * completed ones. GetLongOperations joins each operation to a snapshot of sessions to fill in the
 * account name and adds a locale-formatted start time and progress. Cancel looks operations up by
 * GUID string and cancels and closes each.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common.Management
{
    using Repository = Obnevio.RepositoryAccess.Repository;
    /// <summary>
    /// All repository calls use m_repo.Session; the repository can be read by callers but only set
    /// by the constructor.
    /// </summary>
    internal class LongOperationHandler : ILongOperation
    {
        public WARepository m_repo { get; private set; }

        public LongOperationHandler(WARepository repo)
        {
            this.m_repo = repo;
        }

        public WebLongOperation[] GetLongOperations()
        {
            List<WebLongOperation> LongOperationList = new List<WebLongOperation>();

            Dictionary<int, SessionInfo> sessions = new Dictionary<int, SessionInfo>();
            using (var sessionInfos = Repository.EnumSessions(m_repo.Session))
            {
                // ToDictionary throws if two sessions share a SessionId.
                sessions = sessionInfos.ToDictionary(sessionInfo => sessionInfo.SessionId);
            }

            using (var longOperations = Repository.EnumLongOperations(m_repo.Session))
            {
                var locale = m_repo.SessionAdapter.GetSessionLocale();
                foreach (LongOperation lo in longOperations)
                {
                    // Completed operations are left out, so the array holds only operations still
                    // running when they were enumerated.
                    if (lo.IsCompleted)
                        continue;

                    WebLongOperation webLO = new WebLongOperation();

                    // These five operation types get a fixed account name instead of a user looked
                    // up from the session snapshot.
                    if (lo.Type == OperationType.Copy ||
                        lo.Type == OperationType.Move ||
                        lo.Type == OperationType.Register ||
                        lo.Type == OperationType.DHUpdate ||
                        lo.Type == OperationType.DHRegister)
                    {
                        webLO.AccountName = WebAccessConstants.DATA_MIGRATION_ASSISTANT_USER_TEXT;
                    }
                    else
                    {
                        // The account name is left empty if the operation's session ended after the
                        // session snapshot above was taken.
                        SessionInfo sessionInfo;
                        webLO.AccountName = sessions.TryGetValue(lo.Session.SessionId, out sessionInfo) ? sessionInfo.UserName : string.Empty;
                    }

                    // The web enum is a direct numeric cast, so the two enums must keep the same
                    // values.
                    webLO.OperationType = (WebOperationType)lo.Type;

                    // The formatted text uses the session locale's local time, while Ticks keeps
                    // the raw OperationBegan value.
                    webLO.StartedTime = new WebDateTime
                    {
                        LocaleFormatedTicks = locale.Format(locale.ToLocalTime(lo.OperationBegan), Obnevio.RepositoryAccess.LocaleFormat.YearMonthDayHourMinuteSecond),
                        Ticks = lo.OperationBegan.Ticks
                    };

                    // The operation is refreshed just before its progress is read, so
                    // PercentComplete is current at that point.
                    lo.Refresh();
                    webLO.CompletedPercent = lo.PercentComplete;
                    webLO.ID = lo.Id.ToString();

                    LongOperationList.Add(webLO);
                }
            }
            return LongOperationList.ToArray();
        }

        public int GetLongOperationCount()
        {
            Dictionary<int, SessionInfo> sessions = new Dictionary<int, SessionInfo>();
            using (var sessionInfos = Repository.EnumSessions(m_repo.Session))
            {
                sessions = sessionInfos.ToDictionary(sessionInfo => sessionInfo.SessionId);
            }

            int retVal = 0;
            using (var longOperations = Repository.EnumLongOperations(m_repo.Session))
            {
                // The count uses the same completed-operation filter as GetLongOperations.
                foreach (LongOperation lo in longOperations)
                {
                    if (lo.IsCompleted)
                        continue;

                    retVal++;
                }
            }
            return retVal;
        }

        public void Cancel(string[] ids)
        {
            //perform cancel
            foreach (string id in ids)
            {
                // Each id must be in a format the Guid constructor accepts; otherwise it throws
                // and the remaining ids are not processed.
                var foundLongOp = LongOperation.Get(new Guid(id), m_repo.Session);
                foundLongOp.Cancel();
                // Any exception from Close is swallowed, so a cancelled operation that fails to
                // close does not stop the loop.
                try
                {
                    foundLongOp.Close();
                }
                catch
                {
                }
            }
        }
    }
}
