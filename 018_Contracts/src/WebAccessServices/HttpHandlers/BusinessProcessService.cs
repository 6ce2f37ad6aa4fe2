/*
 * Answers web requests about business processes in a repository session: which process definitions
 * the user may start or view, starting a process on a set of entries, favorites and the
 * start-confirmation setting, and the running instances of an entry with their history and
 * instructions. GetProcessesHelper is the shared listing path: it parses each cached definition,
 * checks rights through the repository's permission cache, and converts each kept definition with
 * ToClientBP. StartProcess checks rights again, then for each entry applies EvaluateStartingRules
 * and starts the workflow with a short-lived token from MakeUserToken. GetBpeHistory combines
 * MakeInstructionTree and ReadJournal with duration figures, and the web methods pass their
 * exceptions through ErrorHandler.Standardize.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

using Contracts.WebAccess;

using Obnevio.RepositoryAccess;
using Obnevio.Workflow.BusinessProcess;
using Obnevio.Workflow.BusinessProcess.Filters;
using Obnevio.Workflow.BusinessProcess.Instructions;
using Obnevio.Workflow.BusinessProcess.Messages;
using Obnevio.Workflow.BusinessProcess.Security;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;

using Web.Util.Collections;
using Repository = Obnevio.RepositoryAccess.Repository;

namespace WebAccessServices.HttpHandlers 
{
    /// <summary>
    /// IReadOnlySessionState tells ASP.NET that the handler reads session state but does not write
    /// it, so the session is not locked for writing while a request runs.
    /// </summary>
    public class BusinessProcessService : BaseWAIHttpHandler, System.Web.SessionState.IReadOnlySessionState, System.Web.SessionState.IRequiresSessionState, Contracts.WebAccess.IBusinessProcessService
    {

        /// <summary>
        /// Returns client copies of every process definition that passes the retired, parse and
        /// rights checks. Favorites come first: each one is inserted at index 0, so favorites A
        /// then B come back as B, A, followed by the others in cache order. When requireStart or
        /// requireView is set, a process without that right is dropped.
        /// </summary>
        public static WABusinessProcess[] GetProcessesHelper(System.Web.HttpContext context, string repoName, bool includeRetiredFavorites, bool requireStart, bool requireView)
        {
            CallTracer.GetCallTracer().TraceMethod();
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                // A read-only session makes CanStart false for every process below, whatever the
                // user's rights.
                var readOnly     = repo.SessionAdapter.IsReadOnly;
                // The favorite ids are put in a set because each process is looked up in it up to
                // twice.
                var favIds       = new HashSet<int>(
                                    new FavoriteBusinessProcesses().GetFavoriteIds(repo.SettingsCache.GetUserSettings(repo, true)));
                var clientProcs  = new List<WABusinessProcess>();
                // One evaluator is built per call and shared by every rights check in the loop.
                var secEval      = new SecurityPolicyEvaluator(new ObnevioSDK84((Session)repo.Session));
                string userSid   = repo.SessionAdapter.UserIdentity.ToString();
                var permCache    = repo.BusinessProcessPermissionCache;

                foreach (BusinessProcessInfo bp in repo.BusinessProcessCache.GetAllBusinessProcesses())
                {
                    var bpFlags = (BpFlags)bp.Flags;
                    // Retired processes are skipped unless the caller asked for retired favorites
                    // and this process is one. A retired process that is kept still gets CanView
                    // and CanStart false below, so it is returned only when neither requireStart
                    // nor requireView is set.
                    if (BpHelper.IsRetired(bpFlags) && !(includeRetiredFavorites && favIds.Contains(bp.Id)))
                        continue;

                    // A process whose start instructions or policy cannot be parsed is dropped.
                    StartingInstructionsDocument startingInstr = new StartingInstructionsDocument();
                    var secPolicy = new SecurityPolicyDocument();
                    try
                    {
                        startingInstr.LoadXml(bp.StartInstructions);
                        secPolicy.LoadXml(bp.SecurityPolicy);
                    }
                    catch (Exception e)
                    {
                        // The parse failure is logged, and the loop moves on to the next process.
                        Logger.LogInformationalException(e);
                        continue;
                    }

                    SecurityPolicyToken permsToken;
                    // The rights check also hands back the policy token whose entry rights become
                    // RequiredAccessRights; the token can be null, so an empty rights string is
                    // used instead, which ConvertAccessRights turns into 0.
                    bool hasStartRights = permCache.HasStartRights(bp.Id, secEval, userSid, repo, out permsToken);
                    var cp = ToClientBP(bp, permsToken ?? new SecurityPolicyToken { EntryRightsString = "" }, startingInstr);

                    cp.IsFavorite = favIds.Contains(bp.Id);
                    cp.CanView    = !BpHelper.IsRetired(bpFlags) && permCache.HasViewRights(bp.Id, secEval, userSid, repo);
                    // Starting needs all four conditions: not retired, not disabled, start rights,
                    // and a writable session.
                    cp.CanStart   = (!BpHelper.IsRetired(bpFlags) && !BpHelper.IsDisabled(bpFlags)) && hasStartRights && !readOnly;

                    // The filters run only after the client object is built, because they read the
                    // CanStart and CanView values computed just above.
                    if (requireStart && !cp.CanStart)
                        continue;
                    if (requireView && !cp.CanView)
                        continue;

                    if (cp.IsFavorite)
                        clientProcs.Insert(0, cp);
                    else
                        clientProcs.Add(cp);
                }

                return clientProcs.ToArray();
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// Returns all the BP definitions that the current repository user can start. Favorites are sorted first.
        /// Also select the user role by which the user derives the right to start each BP.
        /// </summary>
        [WAWebMethod] 
        public WABusinessProcess[] GetStartableProcesses(string repoName, bool includeRetiredFavorites)
        {
            CallTracer.GetCallTracer().TraceMethod();
            // requireStart is true and requireView is false, so the result holds only processes
            // the user can start now.
            return GetProcessesHelper(context, repoName, includeRetiredFavorites, true, false);
        }

        /// <summary>
        /// Returns the names of all BP definitions that the current repository user can start. Favorites are sorted first.
        /// </summary>
        [WAWebMethod] 
        public string[] GetNamesOfStartableProcesses(string repoName, bool includeRetiredFavorites)
        {
            CallTracer.GetCallTracer().TraceMethod();
            // Uses the same filtering as GetStartableProcesses and keeps only the names, in the
            // same favorites-first order.
            return GetProcessesHelper(context, repoName, includeRetiredFavorites, true, false)
                .Select((bp) => bp.Name)
                .ToArray();
        }

        /// <summary>
        /// Builds the client object. enableFunc is JavaScript text that the client calls with an
        /// entry to decide whether the process is offered for it.
        /// </summary>
        private static WABusinessProcess ToClientBP(BusinessProcessInfo bp, SecurityPolicyToken rightsToken, StartingInstructionsDocument instr)
        {
            BpFlags flags = (BpFlags)bp.Flags;
            // For a disabled or retired process the function always returns false, so the client
            // never enables it; otherwise the filters in the start instructions are compiled to
            // JavaScript.
            string flt = ((BpHelper.IsDisabled(flags) || BpHelper.IsRetired(flags))) ? "function(entry) { return false; }" : instr.CompileFiltersToJavaScript();
            return new WABusinessProcess
                {
                    enableFunc = flt,
                    Name = bp.Name,
                    Instructions = instr.Instructions,
                    Id = bp.Id,
                    RequiredAccessRights = ConvertAccessRights(rightsToken.EntryRightsString),
                    IconIndex = instr.IconIndex,
                    IsRetired= BpHelper.IsRetired(flags),
                    IsDisabled= BpHelper.IsDisabled(flags)
                };
        }

        /// <summary>
        /// Reads the rights string three characters at a time, looks up each abbreviation and ORs
        /// the flags together; if two lookups give 1 and 4, the result is 5. An empty string gives
        /// 0, and a length that is not a multiple of three makes Substring throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static int ConvertAccessRights(string rightString)
        {
            int allRights = 0;
            for (int i = 0; i < rightString.Length; i += 3)
            {
                string right = rightString.Substring(i, 3);
                EntryRights rightValue = AccessRightsHelpers.LookupEntryAccessRightAbbreviation(right);
                allRights |= (int)rightValue;
            }
            return allRights;
        }

        /// <summary>
        /// Returns the starting-parameter form URL when the process defines one; otherwise it
        /// starts the process on each entry and returns null. When entries fail, it throws with
        /// their errors joined together.
        /// </summary>
        [WAWebMethod]
        public string StartProcess(string repoName, int processId, int[] entryIds)
        {
            CallTracer.GetCallTracer().TraceMethod();
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                // Rights are checked on the server even though the listing already hid processes
                // the user cannot start, because a client can call this method with any process
                // id.
                if (repo.SessionAdapter.IsReadOnly)
                {
                    throw new Exception(StringTable.GetString("ACCESS_IS_DENIED"));
                }
                BusinessProcessInfo info = BusinessProcess.GetInfo(processId, repo.Session);
                // Nor can a user without start rights.
                SecurityPolicyToken permsToken;
                if (!repo.BusinessProcessPermissionCache.HasStartRights(processId, new SecurityPolicyEvaluator(new ObnevioSDK84((Session)repo.Session)),
                    repo.SessionAdapter.UserIdentity.ToString(), repo, out permsToken))
                {
                    throw new Exception(StringTable.GetString("ACCESS_IS_DENIED"));
                }
                StartingInstructionsDocument doc = new StartingInstructionsDocument();
                doc.LoadXml(info.StartInstructions);
                // With a parameter form, no workflow is started here for any entry; the caller is
                // sent to the URL instead.
                if (!string.IsNullOrEmpty(doc.StartingParameterFormURL))
                    return doc.StartingParameterFormURL;

                List<string> exceptions = new List<string>();
                // These initiator and repository values are the same for every entry, so they are
                // read once, outside the loop.
                var initSid = repo.SessionAdapter.UserIdentity;
                var hostName = repo.SessionAdapter.HostName;
                var repoGuid = new Repository(repo.Session).Uuid.ToString();
                var userName = repo.SessionAdapter.UserName;
                foreach (var entryId in entryIds)
                {
                    EntryInfo entry = Entry.GetEntryInfo(entryId, repo.Session);
                    string fullPath = null;
                    // This runs outside the per-entry try, so an entry that fails the starting
                    // rules aborts the whole call, even with several entries; workflows already
                    // started for earlier entries stay started. fullPath is filled in through ref.
                    EvaluateStartingRules(repo, doc, entry, ref fullPath);
                    // A new token is made for each entry, so each workflow gets its own
                    // five-minute delegated credential.
                    string userToken = MakeUserToken(repo);
                    try
                    {
                        var response = doc.StartWorkflow(new StartingWorkflowInformation
                        {
                            EntryID = entryId,
                            BusinessProcessId = processId,
                            InitiatorSID = initSid.ToString(),
                            InitiatorName = userName,
                            ObnevioRepository = repoName,
                            ObnevioServer = hostName,
                            ObnevioRepositoryGuid = repoGuid, 
                            EntryGuid  = entry.Uuid.ToString(),
                            FullPath = fullPath,
                            ApplicationName = "Obnevio Web Access"
                        }, new[] { "$userToken" }, new object[] { userToken });

                        // A failure code in the response is turned into an exception so that the
                        // per-entry catch handles it like any other error.
                        if (response.ResponseErrorCode != ResponseErrorCode.NoError)
                        {
                            throw new Exception(response.DetailedErrorMessage);
                        }
                        // The audit event is reported only after the workflow has started without
                        // an error code.
                        var auditEvent = new Obnevio.RepositoryAccess.Audit.BusinessProcessAuditEvent(info, repo.Session);
                        auditEvent.AddEntry(entry);
                        auditEvent.Report();
                    }
                    catch (Exception ex)
                    {
                        Logger.LogInformationalException(ex);
                        if (entryIds.Length == 1)
                        {
                            // If only one entry was requested, then error out.  Otherwise, continue on.
                            throw;
                        }
                        // With several entries, each failure is recorded as a message naming the
                        // entry, and the loop goes on to the next entry.
                        string error = string.Format(StringTable.GetString("ERR_START_BP2"), entry.Name, ex.Message);
                        exceptions.Add(error);
                    }
                }
                if (exceptions.Count > 0)
                {
                    // All per-entry failures are reported together in one exception, joined with
                    // ", ".
                    throw new Exception(string.Join(", ", exceptions.ToArray()));
                }
                else
                {
                    return null;
                }
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }

        }

        /// <summary>
        /// Evaluates the starting rules of a business process and throws if the entry does not meet them.
        /// </summary>
        private static void EvaluateStartingRules(WARepository repo, StartingInstructionsDocument instr, EntryInfo entry, ref string fullPath)
        {
            // If the path cannot be read, the error is swallowed and fullPath stays null; the
            // filters and the started workflow then get a null path.
            try { fullPath = entry.Path; } catch { }

            var entryData = MakeEntryFilterData(entry, fullPath);
            if (!instr.MatchesEntryFilterEx(entryData))
                throw new Exception(StringTable.GetString("ENTRY_DOESNT_MATCH_RULES"));

            FieldValueCollection fieldData = entry.GetFieldValues();
            // The metadata filter pulls field values and tag checks through these delegates, so it
            // reads only the fields and tags its rules mention.
            Func<string, object> getFieldValue = (string fieldName) => fieldData[fieldName];
            Func<string, bool> entryHasTag = (string tagName) => {
                // A tag name the cache does not know counts as not assigned; a known tag matches
                // by id against the entry's assigned tags.
                var tag = repo.TagCache.GetTagInfo(tagName, repo);
                return tag != null && entry.GetAssignedTags().Any((assignedTag) => assignedTag.TagId == tag.Id);
            };

            // The configured fail reason, if any, is appended to the standard message after a ". "
            // separator.
            var failReason = !String.IsNullOrEmpty(instr.MetadataFilters.FailReason) ? ". " + instr.MetadataFilters.FailReason : "";

            if (!instr.MatchesMetadataFilter(entryData, getFieldValue, entryHasTag))
                throw new Exception(StringTable.GetString("ENTRY_DOESNT_MATCH_RULES") + failReason);
        }

        /// <summary>
        /// Builds the data the entry filter is matched against. A shortcut is classified by its
        /// target's type, and every other entry that is not a document counts as a Folder. Entries
        /// that are not DocumentInfo get a null extension and mimetype and a page count of 0.
        /// </summary>
        private static EntryFilterData MakeEntryFilterData(EntryInfo entry, string path)
        {
            var documentEntry = entry as DocumentInfo;
            var shortcutEntry = entry as ShortcutInfo;
            EntryTypeChoices entryType = (shortcutEntry == null) ? ((entry.EntryType == EntryType.Document) ? EntryTypeChoices.Document : EntryTypeChoices.Folder)
                                                                 : ((shortcutEntry.TargetType == EntryType.Document) ? EntryTypeChoices.DocumentShortcut : EntryTypeChoices.FolderShortcut);
            return new EntryFilterData() {
                EntryFullPath = path,
                EntryTemplateName = entry.TemplateName,
                EntryType = entryType,
                Extension = (documentEntry == null) ? null : documentEntry.Extension,
                Mimetype = (documentEntry == null) ? null : documentEntry.MimeType,
                PageCount = (documentEntry == null) ? 0 : documentEntry.PageCount,
                User = entry.Session.UserName
            };
        }

        /// <summary>
        /// Creates and Returns user token.
        /// </summary>
        private static string MakeUserToken(WARepository repo)
        {
            // The delegated token expires five minutes after the server's local time and carries
            // all privileges. It is wrapped in a usertoken XML element with the user name and the
            // token as attributes; XElement escapes the attribute values.
            var token = repo.SessionAdapter.GetDelegatedAccessToken(DateTime.Now.AddMinutes(5), 1, Privileges.AllPrivileges, false);
            return new XElement("usertoken",
                            new XAttribute("username", token.UserName), 
                            new XAttribute("token", token.Password)).ToString();
        }

        [WAWebMethod]
        public void AddFavoriteProcess(string repoName, int processId)    
        {
            CallTracer.GetCallTracer().TraceMethod();
            try
            {
                // Favorites are stored in the user's settings for the repository, which are
                // fetched through the Web Access session rather than the HTTP session used by the
                // listing methods.
                WAUserSettings settings = ConnectionManager.GetSettingsHelper(base.WASession, repoName);
                new FavoriteBusinessProcesses().AddFavoriteProcess(settings, processId);
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        [WAWebMethod]
        public void RemoveFavoriteProcess(string repoName, int processId)
        {
            CallTracer.GetCallTracer().TraceMethod();
            try
            {
                // Removes the id from the same user settings that AddFavoriteProcess writes and
                // GetProcessesHelper reads.
                WAUserSettings settings = ConnectionManager.GetSettingsHelper(base.WASession, repoName);
                new FavoriteBusinessProcesses().RemoveFavoriteProcess(settings, processId);
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// Whether the system should ask user to confirm starting a business process.
        /// </summary>
        [WAWebMethod]
        public bool ConfirmAskToStartBusinessProcess(string repoName, int processId)    
        {
            // The hidden-dialogs setting holds a comma-separated list of process ids for which the
            // confirmation was turned off. The result is false only when processId matches an item
            // exactly: with "12,40", id 40 gives false and id 4 gives true. An item with a space,
            // such as " 40", never matches. A missing setting gives true.
            CallTracer.GetCallTracer().TraceMethod();
            try
            {
                WAUserSettings settings = ConnectionManager.GetSettingsHelper(WASession, repoName);
                string confirmBeforeStartingBusinessProcess = settings.GetUserAttribute("[HiddenDialogs]ConfirmStartBusinessProcess", false);
                if (confirmBeforeStartingBusinessProcess != null)
                {
                    string[] processes = confirmBeforeStartingBusinessProcess.Split(',');
                    foreach (string process in processes)
                    {
                        if (process == processId.ToString())
                            return false;
                    }
                    return true;
                }
                else
                    return true;
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// Returns a list of processes currently running on the current entry.
        /// </summary>
        public static BpEntity[] GetBusinessProcessesByEntryHelper(WebAccessSession WASession, string dbname, int entryId)
        {
            CallTracer.GetCallTracer().TraceMethod();
            try
            {
                List<BpEntity> processes = new List<BpEntity>();

                WARepository repo = ConnectionManager.GetRepositoryHelper(WASession, dbname);
                var userSid   = repo.SessionAdapter.UserIdentity.ToString();
                var bpCache   = repo.BusinessProcessCache;
                var secEval   = new SecurityPolicyEvaluator(new ObnevioSDK84((Session)repo.Session));
                var permCache = repo.BusinessProcessPermissionCache;

                foreach (BusinessProcessEntityInfo processInfo in BusinessProcessEntity.EnumByEntry(entryId, repo.Session))
                {
                    // The definition is fetched before the view-rights check, because its name is
                    // needed for ProcessName.
                    var bpInfo = BusinessProcess.GetInfo(processInfo.BusinessProcessId, repo.Session);

                    if (!permCache.HasViewRights(processInfo.BusinessProcessId, secEval, userSid, repo))
                        continue;

                    // Only the icon class is taken from the process cache; the name it also
                    // returns is discarded.
                    bpCache.GetInfo(processInfo.BusinessProcessId, out string _, out string iconClass);
                    // An EndTime equal to default(DateTime) marks an instance that has not
                    // finished.
                    processes.Add(new BpEntity
                    {
                        BpeId     = processInfo.Id,
                        IconClass = iconClass,
                        Name      = processInfo.Name,
                        ProcessName  = bpInfo.Name,
                        StartTime = processInfo.StartTime.ToString("g"),
                        Status    = processInfo.Status,
                        IsComplete= processInfo.EndTime != default(DateTime)
                    });
                }

                return processes.OrderBy((bpe) => bpe.IsComplete).ToArray();
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// Returns a list of processes currently running on the current entry.
        /// </summary>
        [WAWebMethod]    
        public BpEntity[] GetBusinessProcessesByEntry(string repoName, int entryId)
        {
            CallTracer.GetCallTracer().TraceMethod();
            return GetBusinessProcessesByEntryHelper(this.WASession, repoName, entryId);
        }

        /// <summary>
        /// Turns the journal into history items for display, with times in the session's locale.
        /// This is an iterator, so nothing is read until the result is enumerated; GetBpeHistory
        /// does that with ToArray. All journal entries are buffered before the first item is
        /// yielded.
        /// </summary>
        private static IEnumerable<BpeHistoryItem> ReadJournal(Journal journal, ISessionLocale locale)
        {
            var binner = new DateBinner();
            var fact = new JournalMessageFactory();

            List<JournalEntry> entries = new List<JournalEntry>();
            try
            {
                var journalEntries = journal.Read();
                while (journalEntries.Read())
                {
                    entries.Add(journalEntries.Item);
                }
            }
            catch (ObnevioRepositoryException e)
            {
                // An exception with code 9506 ends reading and keeps the entries read so far; any
                // other code propagates.
                if (e.ErrorCode != 9506) throw;
            }

            foreach (var jentry in entries)
            {
                var message = fact.ConstructMessage(jentry.Schema, jentry.Text, jentry.TimeStamp, jentry.Id, true);

                var localTime = locale.ToLocalTime(message.JournalTimeStamp);
                var infoItems = new List<HistoryItem>();

                // The local time is placed in a date bin; the bin is returned as Category and also
                // selects the format of the short timestamp.
                int cat      = (int)binner.GetBin(localTime);
                string shortTimestamp= localTime.GetShortBPDateTimeString((BinType)cat);
                string longTimestamp = localTime.ToString("d");

                // Step messages list the step name, the elapsed or running time against the step
                // average, and a resolution when there is one. Status messages describe the stage
                // change. Any other message type yields an item with an empty Status array.
                if (message.Type == EntityMessageType.Step)
                {
                    IEntityStepMessage stepMsg  = (IEntityStepMessage)message;
                    var durationStr             = stepMsg.HasEndTime ? (stepMsg.EndTime - stepMsg.StartTime).GetShortDurationString() : StringTable.GetString("BPH_RUNNING");
                    var avgDurationString       = System.TimeSpan.FromSeconds(stepMsg.StepAverage).GetShortDurationString();
                    infoItems.Add(new HistoryItem(StringTable.GetString("HISTORY_STEP_LABEL"),   stepMsg.StepName));
                    infoItems.Add(new HistoryItem(StringTable.GetString("DURATION_PROMPT"), String.Format(StringTable.GetString("HISTORY_DURATION"), durationStr, avgDurationString)));
                    if (!String.IsNullOrEmpty(stepMsg.ResolutionMessage))
                        infoItems.Add(new HistoryItem(String.Format(StringTable.GetString("HISTORY_RESOLUTION_LABEL"), String.Empty), stepMsg.ResolutionMessage));
                }
                else if (message.Type == EntityMessageType.Status)
                {
                    var statusMsg = (IStatusUpdateMessage)message;
                    // Three cases: an unchanged stage is shown as the current stage, an empty old
                    // stage as a move to the new one, and otherwise as a move from the old stage
                    // to the new one.
                    if (statusMsg.OldStatus == statusMsg.NewStatus)
                        infoItems.Add(new HistoryItem(StringTable.GetString("BPH_CURR_STAGE") + statusMsg.NewStatus));
                    else if (String.IsNullOrEmpty(statusMsg.OldStatus))
                        infoItems.Add(new HistoryItem(String.Format(StringTable.GetString("BPH_STAGE_TO"), statusMsg.NewStatus)));
                    else
                        infoItems.Add(new HistoryItem(String.Format(StringTable.GetString("BPH_STAGE_FROM_TO"), statusMsg.OldStatus, statusMsg.NewStatus)));
                }

                yield return new BpeHistoryItem
                {
                    Status    = infoItems.ToArray(),
                    EventTime = shortTimestamp,
                    Category  = cat,
                    Date      = longTimestamp
                };
            }
        }

        /// <summary>
        /// Builds a forest of step instructions from a flat list by linking each step to its
        /// ParentStepId. Steps 1, 2 with parent 1, and 3 with parent 2 give one root, 1, holding 2,
        /// which holds 3. A step whose parent id is not in the list stays a root, and a later step
        /// with the same StepId replaces an earlier one.
        /// </summary>
        private static BpStepInstructions[] MakeInstructionTree(IEnumerable<StepInstructions> instructions, string currentTrustee, IReadOnlyCollection<System.Security.Principal.SecurityIdentifier> groups, WARepository repo)
        {
            var items = new Dictionary<long, BpStepInstructions>();
            foreach (var instr in instructions)
            {
                items[instr.StepId] = new BpStepInstructions(instr, currentTrustee, groups, repo);
            }

            // Pass 1: if an item has a parent, add it to its parent's children
            // Pass 2: for each item that was put into a list, remove it from the root list
            //
            var thingsToRemove = new List<long>();

            // Removals are collected and done after this loop, because removing from a Dictionary
            // while enumerating it throws InvalidOperationException.
            foreach (var pair in items)
            {
                BpStepInstructions parent;
                if (items.TryGetValue(pair.Value.ParentStepId, out parent))
                {
                    parent.Children.Add(pair.Value);
                    thingsToRemove.Add(pair.Key);
                }
            }

            foreach (var id in thingsToRemove)
            {
                items.Remove(id);
            }

            return items.Values.ToArray();
        }

        /// <summary>
        /// Gathers an instance's instruction tree, history, stage and timing into one object for
        /// the client.
        /// </summary>
        [WAWebMethod]
        public BpeInfo GetBpeHistory(string repoName, long bpeid)
        {
            CallTracer.GetCallTracer().TraceMethod();
            try
            {
                var repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                var bpeInfo = BusinessProcessEntity.GetInfo(bpeid, repo.Session);
                var instrDoc = new UserInstructionsDocument();
                instrDoc.LoadXml(bpeInfo.UserInstructions);

                var journal = new Journal(bpeInfo);
                var bpInfo = BusinessProcess.GetInfo(bpeInfo.BusinessProcessId, repo.Session);

                var avgDuration = System.TimeSpan.FromSeconds(bpInfo.AverageDuration);
                // An unfinished instance is measured up to the current UTC time, and a negative
                // result is clamped to zero.
                var duration = ((bpeInfo.EndTime == default(DateTime) ? DateTime.UtcNow : bpeInfo.EndTimeUtc) - bpeInfo.StartTimeUtc);
                if (duration.TotalSeconds < 0)
                    duration = new TimeSpan();
                int diffVsAverage = 0;
                // TimeDifference is the duration as a percentage of the process average: 90
                // seconds against a 60-second average gives 150. When the average is 0, it stays
                // 0.
                if (avgDuration.TotalSeconds > 0)
                    diffVsAverage = (int)Math.Round((duration.TotalSeconds * 100.0) / avgDuration.TotalSeconds);

                var groups = default(IReadOnlyCollection<System.Security.Principal.SecurityIdentifier>);
                // If the group identities cannot be read, the error is logged and an empty group
                // list is used, so the history is still returned.
                try { groups = repo.Session.GetGroupIdentities(); }
                catch (ObnevioRepositoryException e)
                {
                    groups = new List<System.Security.Principal.SecurityIdentifier>().AsReadOnly();
                    Logger.LogInformationalException(e);
                }
                return new BpeInfo
                {
                    Instructions = MakeInstructionTree(instrDoc.Instructions, repo.SessionAdapter.UserName, groups, repo),
                    History      = ReadJournal(journal, repo.SessionAdapter.GetSessionLocale()).ToArray(),
                    Milestone    = bpeInfo.Status,
                    StartTime    = bpeInfo.StartTime.ToString("g"),
                    Duration     = duration.GetShortDurationString(),
                    DurationSeconds = (long)duration.TotalSeconds,
                    AverageTime  = avgDuration.GetShortDurationString(),
                    TimeDifference = diffVsAverage,
                    IsComplete   = bpeInfo.EndTime != default(DateTime),
                    EntityName   = bpeInfo.Name,
                    ProcessName  = bpInfo.Name
                };
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }
    }
}
