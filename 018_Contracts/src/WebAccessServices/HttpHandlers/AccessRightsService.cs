/*
 * Web methods that read and edit an entry's access rights within a web session, each resolving the
 * repository from the session and passing any exception through ErrorHandler.Standardize. The read
 * paths build per-right tables: effective rights, with a shortcut falling back to its target,
 * explanations traced up the folder chain, the list of ACEs, and the allow and deny values of one
 * ACE. Edits go through ACEChanges, which stores the entry id on repo.AccessRightsChanges before
 * ApplyAceChanges reads it back. ApplyAceChanges then runs ProcessRightsChanges, which removes and
 * adds rules, and ChangeDocRightsInherit. Discussions rights live in a separate service reached
 * through a helper, and most failures there are logged or ignored so the entry's own security
 * still saves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Security.Principal;
using System.Security.Policy;
using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Records;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common.Management;
using System.Data;
using System.Text;
using Obnevio.WebAccess.Resources;
using System.Linq;
using LfPortable.Security.Principal;
using LfPortable.Security.AccessControl;
using Util = Obnevio.WebAccess.Common.Util;
using Trustee = Obnevio.RepositoryAccess.Trustee;
using TrusteeType = Obnevio.RepositoryAccess.TrusteeType;

namespace WebAccessServices.HttpHandlers
{
	/// <summary>
	/// Exposes the web methods of the access-rights contract. The session marker interfaces give
	/// each call read access to the session, from which the repository connection and
	/// AccessRightsChanges state are taken.
	/// </summary>
	public class AccessRightsService : BaseWAIHttpHandler, System.Web.SessionState.IReadOnlySessionState, System.Web.SessionState.IRequiresSessionState, Contracts.WebAccess.IAccessRightsService
	{
		public AccessRightsService()
		{
		}

		/// <summary>
		/// Returns one row per right valid on the server, each marked granted or not for the
		/// session user or for the given trustee, followed by three discussions rows when the
		/// discussions service is configured and not skipped.
		/// </summary>
		[WAWebMethod]
		public List<Contracts.WebAccess.RightsGranted> GetEffectiveRightsTable(string repoName, int entryId, string trusteeName, string SID, bool skipDiscussions)
		{
			CallTracer.GetCallTracer().TraceMethod(null, System.Reflection.MethodBase.GetCurrentMethod().Name, "AccessRightsService.cs", 35);
			try
			{
				WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
				WebAccessSession wsession = WebAccessSession.GetSessionObject(context.Session);
				EntryInfo ei = repo.OpenEntries.GetEntry(entryId, OpenOption.ReadWrite, ShortcutOption.OpenShortcut);

				EntryRights entryRights, targetRights;
				AccountReference acctRef = null;
				// An explicit trustee is used only when both trusteeName and SID are non-empty; if
				// either is empty, the rights are computed for the logged-in user. trusteeName
				// takes part only in this check.
				if (!string.IsNullOrEmpty(trusteeName) && !string.IsNullOrEmpty(SID))
				{
					acctRef = new AccountReference(new SecurityIdentifier(SID), ei.Session);
				}

				if (acctRef == null)
				{
					entryRights = ei.GetEffectiveRights();
				}
				else
				{
					entryRights = ei.GetEffectiveRights(acctRef);

				}
				// targetRights starts as entryRights, so rights that don't apply to a shortcut fall back to the
				// entry's own rights when the target lookup fails.
				targetRights = entryRights;
				// A failure to open the shortcut target is only logged, so targetRights keeps the
				// shortcut's own rights and the table is still produced.
				try
				{
					//this doesn't work very well; shortcuts still don't work in many places in Web Access
					if (ei.EntryType == EntryType.Shortcut)
					{
						//this means that the trustee showing EffectiveRights may be different than the logged in user
						if (acctRef == null)
						{
							targetRights = Entry.GetEntryInfo(((ShortcutInfo)ei).TargetId, ei.Session).GetEffectiveRights();
						}
						else
						{
							targetRights = Entry.GetEntryInfo(((ShortcutInfo)ei).TargetId, ei.Session).GetEffectiveRights(acctRef);
						}
					}
				}
				catch (Exception ex)
				{
					Logger.LogInformationalException(ex);
				}

				// Rows follow the order of the helper's valid-right list, so the client sees them
				// in that order.
				var enRights = AccessRightsHelpers.GetValidEntryAccessRights(repo.Server).ToArray();
				var result = new List<Contracts.WebAccess.RightsGranted>();
				for (int i = 0; i < enRights.Length; i++)
				{
					EntryRights enRight = enRights[i];
					string displayName = AccessRightsHelpers.GetEntryAccessRightDisplayName(enRight);
					bool granted = entryRights.HasAll(enRight);
					// Example: for a shortcut, a right that ValidRightForEntryType rejects for the
					// shortcut type is read from the target's rights instead, while rights valid
					// for shortcuts keep the shortcut's own value.
					if (ei.EntryType == EntryType.Shortcut && !AccessRightsHelpers.ValidRightForEntryType(enRight, ei.EntryType))
					{
						granted = targetRights.HasAll(enRight);
					}
					var row = new Contracts.WebAccess.RightsGranted();
					row.AccessRightDisplayName = displayName;
					row.AccessRight = (int)enRight;
					row.Granted = granted;
					row.CategoryNum = (int)AccessRightsHelpers.GetEntryAccessRightCategory(enRight);
					row.CategoryName = AccessRightsHelpers.GetEntryAccessRightCategory(enRight).ToString();
					row.CategoryDisplayName = AccessRightsHelpers.GetEntryAccessRightCategoryDisplayName(enRight);

					result.Add(row);
				}

				// Discussions rows are appended only when a discussions id exists for this
				// repository and the caller has not asked to skip them.
				ISocialBPMID sbid = SocialBPMAPIHelper.GetSocialBpmId(repo.Name);
				if (!skipDiscussions && sbid != null)
				{
					try
					{
						SocialBPMAPIHelper discussionsHelper = new SocialBPMAPIHelper(sbid);
						// Opened with DoNotOpenShortcut, so discussions rights are looked up for
						// the id as given, not for a shortcut's target.
						EntryInfo discussionsEntry = repo.OpenEntries.GetEntry(entryId, OpenOption.ReadWrite, ShortcutOption.DoNotOpenShortcut);
						// With no SID passed, the discussions lookup uses the SID of the
						// repository's current trustee.
						if (string.IsNullOrEmpty(SID))
							SID = repo.TrusteeInfo.Sid.ToString();
						List<int> discussionsrw = AccessRightsHelpers.GetDiscussionsEffectiveReadCreateEdit(repo, discussionsEntry, SID, discussionsHelper);
						// The helper must return exactly three values in read, create, edit order;
						// any other count, or null, adds no discussions rows.
						if (discussionsrw != null && discussionsrw.Count == 3)
						{
							var displayNames =
								new List<string> { "DISCUSSIONS_RIGHT_READ_DESC", "DISCUSSIONS_RIGHT_CREATE_DESC", "DISCUSSIONS_RIGHT_EDIT_DESC" };
							var discussionsRights = // used for SOWA 8.1 UI compatibility
								new List<int> { (int)DiscussionsRights.DiscussionRead, (int)DiscussionsRights.DiscussionCreate, (int)DiscussionsRights.DiscussionEdit };
							for (int i = 0; i < 3; i++)
							{
								// A value of 1 marks the right granted; any other value, including
								// 0, marks it not granted.
								result.Add(new Contracts.WebAccess.RightsGranted
								{
									AccessRightDisplayName = StringTable.GetString(displayNames[i]),
									AccessRight = discussionsRights[i],
									Granted = discussionsrw[i] == 1,
									CategoryNum = (int)AccessRightsHelpers.AccessRightCategory.Discussions,
									CategoryName = AccessRightsHelpers.AccessRightCategory.Discussions.ToString(),
									CategoryDisplayName = StringTable.GetString(AccessRightsHelpers.AccessRightCategory.Discussions.ToString())
								});
							}
						}

					}
					catch (Exception e)
					{
						// Any discussions failure is logged and the table of entry rights is
						// returned without the discussions rows.
						Logger.LogInformationalException(e);
					}
				}

				return result;
			}
			catch (Exception e)
			{
				throw Util.ErrorHandler.Standardize(e);
			}
		}

		[WAWebMethod()]
		public Contracts.WebAccess.EffectiveRightsDetails[] GetEffectiveRightDetails(string repoName, int entryId, string SID, bool skipDiscussions)
		{
			// Builds, for every EntryRights value except AllAccessRights, an HTML text that
			// explains where the right comes from: holds on the entry, privileges of the user or
			// its groups, and explicit rules on the entry and each folder above it.
			CallTracer.GetCallTracer().TraceMethod(null, System.Reflection.MethodBase.GetCurrentMethod().Name, "AccessRightsService.cs", 143);
			try
			{
				WARepository currentRepo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
				// Maps each right to its accumulated HTML explanation; each source appends its
				// sentence after a "<br>" when text is already present.
				Dictionary<EntryRights, string> detailsColumn = new Dictionary<EntryRights, string>();
				EntryInfo entry = currentRepo.OpenEntries.GetEntry(entryId, OpenOption.ReadOnly, ShortcutOption.OpenShortcut);
				// Any freeze on the entry adds a denied-from-hold sentence to each right in the
				// fixed list below, which also includes ModifyStartPoints.
				var freezes = Freeze.GetFreezes(entryId, currentRepo.Session);
				if (freezes.Count > 0) //remove write, update field values, update template, checkin, checkout, destroy, modify audit trail, modify security
				{
					foreach (EntryRights er in new EntryRights[] { EntryRights.RemoveWrite, EntryRights.WriteFieldValues, EntryRights.WriteTemplate,
					EntryRights.CheckIn, EntryRights.CheckOut, EntryRights.Destroy, EntryRights.ModifyAuditTrail, EntryRights.ModifySecurity, EntryRights.ModifyStartPoints })
					{
						var deniedFromHolds = string.Format(StringTable.GetString("RIGHT_DENIED_FROM_HOLD"), string.Format("{0}", AccessRightsHelpers.GetEntryAccessRightDisplayName(er).EscapeHtml()));
						if (detailsColumn.ContainsKey(er))
							deniedFromHolds = detailsColumn[er] + "<br>" + deniedFromHolds;
						detailsColumn[er] = deniedFromHolds;
					}
				}

				// The Everyone group is put first, so rules granted to Everyone are matched for
				// every user.
				AccountReference groupEveryoneRef = currentRepo.GetAccountReference(new SecurityIdentifier("S-1-1-0"));
				LFSecurityIdentifier userSid;
				// With no SID passed, the explanation is built for the logged-in user's identity.
				if (string.IsNullOrEmpty(SID))
					userSid = LFSecurityIdentifier.ToLFSid(currentRepo.SessionAdapter.UserIdentity);
				else
					userSid = new LFSecurityIdentifier(SID);
				AccountReference userSIDRef = currentRepo.GetAccountReference(userSid);
				List<AccountReference> accountAndGroups = new List<AccountReference>();
				accountAndGroups.Add(groupEveryoneRef);
				accountAndGroups.Add(userSIDRef);
				// Inherited groups are added unless an account with the same SID is already
				// present, so each SID appears once in accountAndGroups.
				foreach (AccountReference anAccount in Trustee.EnumInheritedGroups(userSid, currentRepo.Session))
				{
					if (accountAndGroups.Select(acct => acct.ToSecurityIdentifier()).Contains(anAccount.ToSecurityIdentifier()) == false)
					{
						accountAndGroups.Add(anAccount);
					}
				}
				// These SIDs decide which rules found while walking up the folders apply to this
				// user.
				var identityReferences = new List<SecurityIdentifier>();
				foreach (AccountReference acct in accountAndGroups)
				{
					identityReferences.Add(acct.ToSecurityIdentifier());
				}

				// Maps each SID back to its account so a matching rule can be shown with the
				// account's display name.
				var accountReferencesLookup = new Dictionary<SecurityIdentifier, AccountReference>();
				foreach (AccountReference acct in accountAndGroups)
				{
					accountReferencesLookup[acct.ToSecurityIdentifier()] = acct;
				}

				foreach (AccountReference acct in accountAndGroups)
				{
					// Accounts with this SID add no privilege sentences; rules for them are still
					// matched in the folder walk below.
					if (acct.ToSecurityIdentifier().ToString() == "S-1-18-2")
					{
						continue;
					}
					string trusteeName = RAExtension.GetDisplayName(acct);

					if (acct.ToSecurityIdentifier().ToString() == "S-1-1-0")
					{
						trusteeName = StringTable.GetString("EVERYONE");
					}

					TrusteeInfo trustee = Trustee.GetInfo(acct, currentRepo.Session);
					// Security administration privilege adds an allowed-from-privilege sentence to
					// each of these four rights, naming the trustee that holds it.
					if (trustee.HasAnyPrivileges(Privileges.SecurityAdministration))
					{
						foreach (EntryRights er in new EntryRights[] { EntryRights.ListChildren, EntryRights.ChangeSecurity, EntryRights.Modify, EntryRights.ModifyVersionAttributes })
						{
							string detail = string.Format(StringTable.GetString("RIGHT_ALLOWED_FROM_PRIVILEGE"), string.Format("{0}", AccessRightsHelpers.GetEntryAccessRightDisplayName(er).EscapeHtml()),
								string.Format("{0}", trusteeName.EscapeHtml()), string.Format("{0}", StringTable.GetString("PRIV_ENTRY_ACCESS_DESC").EscapeHtml()));
							if (detailsColumn.ContainsKey(er))
								detail = detailsColumn[er] + "<br>" + detail;
							detailsColumn[er] = detail;
						}
					}
					// System administration privilege adds a sentence to ListChildren only.
					if (trustee.HasAnyPrivileges(Privileges.SystemAdministration))
					{
						string detailText = string.Format(StringTable.GetString("RIGHT_ALLOWED_FROM_PRIVILEGE"), string.Format("{0}", AccessRightsHelpers.GetEntryAccessRightDisplayName(EntryRights.ListChildren).EscapeHtml()),
							string.Format("{0}", trusteeName.EscapeHtml()), string.Format("{0}", StringTable.GetString("PRIV_BYPASS_BROWSE_DESC").EscapeHtml()));
						if (detailsColumn.ContainsKey(EntryRights.ListChildren))
							detailText = detailsColumn[EntryRights.ListChildren] + "<br>" + detailText;
						detailsColumn[EntryRights.ListChildren] = detailText;
					}
				}

				EntryInfo currentEntry = Entry.GetEntryInfo(entryId, currentRepo.Session);
				EntryInfo parentEntryObj = currentEntry;
				// levelsUp counts how far the current folder is above the entry: 0 for the entry
				// itself, 1 for its parent, and so on.
				int levelsUp = 0;
				while (true)
				{
					EntrySecurity esLevel = parentEntryObj.GetAccessControl();
					string folderPath = parentEntryObj.Path;
					// Entry id 1 ends the walk, and its path is shown as the repository's display
					// name.
					if (parentEntryObj.Id == 1)
					{
						folderPath = currentRepo.DisplayName;
					}

					foreach (EntryAccessRule r in esLevel.GetAccessRules(true, true))
					{
						// Only rules set directly on this level are used; inherited copies are
						// skipped, since the walk reaches the level where each rule is set
						// directly, and counting both would list it twice.
						if (r.IsInherited == false && identityReferences.Contains(r.IdentityReference))
						{
							foreach (EntryRights er in AccessRightsHelpers.GetValidEntryAccessRights(currentRepo.Server).ToArray())
							{
								// A rule contributes to every valid right that shares at least one
								// bit with its rights mask.
								if ((r.EntryRights & er) != 0)
								{
									string resourceString;
									if (r.AccessControlType == AccessControlType.Allow)
									{
										resourceString = "RIGHT_ALLOWED_FROM_THIS_ENTRY";
									}
									else
									{
										resourceString = "RIGHT_DENIED_FROM_THIS_ENTRY";
									}
									bool isFileOrFolder = currentEntry.EntryType == EntryType.File || currentEntry.EntryType == EntryType.Folder;
									EntryAccessScope scope = r.EntryAccessScope;
									bool skipRight = false;
									// Filters a rule by its scope, the distance levelsUp and
									// whether the entry is a file or folder. Example: a
									// ThisEntryOnly rule is used only at levelsUp 0, and a
									// SubFilesOnly rule only at levelsUp 1. A scope not listed
									// here is never skipped.
									switch (scope)
									{
										case EntryAccessScope.ThisEntryOnly:
											if (levelsUp > 0)
												skipRight = true;
											break;
										case EntryAccessScope.SubEntriesOnly:
											if (isFileOrFolder == false)
												skipRight = true;
											break;
										case EntryAccessScope.ThisEntryAndSubFolders:
											if (levelsUp == 0)
												skipRight = true;
											break;
										case EntryAccessScope.ThisEntryAndSubfiles:
											if (isFileOrFolder == false)
												skipRight = true;
											if (levelsUp == 0)
												skipRight = true;
											break;
										case EntryAccessScope.ThisEntryAndSubEntries:
											if (isFileOrFolder)
												skipRight = true;
											break;
										case EntryAccessScope.SubFoldersOnly:
											if (levelsUp > 1)
												skipRight = true;
											break;
										case EntryAccessScope.SubFilesOnly:
											if (levelsUp != 1)
												skipRight = true;
											break;
										case EntryAccessScope.SubFoldersAndSubfiles:
											if (isFileOrFolder)
												skipRight = true;
											if (levelsUp != 1)
												skipRight = true;
											break;
									}
									if (skipRight == false)
									{

										// The lookup always finds the SID, because
										// identityReferences and accountReferencesLookup are both
										// built from accountAndGroups and only rules whose
										// identity is in identityReferences reach this line.
										string displayName = RAExtension.GetDisplayName(accountReferencesLookup[(SecurityIdentifier)r.IdentityReference]);
										if (r.IdentityReference.ToString() == "S-1-1-0")
										{
											displayName = StringTable.GetString("EVERYONE");
										}
										string trusteeName = displayName.EscapeHtml();
										string rightName = AccessRightsHelpers.GetEntryAccessRightDisplayName(er).EscapeHtml();
										string text = folderPath.EscapeHtml();
										string details = "";
										if (detailsColumn.ContainsKey(er))
											details = detailsColumn[er];
										if (details != "")
											details += "<br>";
										string linkText = "";
										// A rule found on a folder above the entry is shown as a
										// link that opens that folder in a new window; a rule on
										// the entry itself is shown as plain text.
										if (levelsUp > 0)
											linkText = string.Format("<a href=\"Browse.aspx?db={0}&id={1}\" target=\"_blank\">{2}</a>", currentRepo.Name, parentEntryObj.Id, text);
										else
											linkText = string.Format("{0}", text);
										// The resource string receives the trustee, the right and
										// the location, in that order, as its three arguments.
										details += string.Format(StringTable.GetString(resourceString), string.Format("{0}", trusteeName), string.Format("{0}", rightName), linkText);
										detailsColumn[er] = details;
									}
								}

							}
						}
					}
					// The root is handled before the loop ends, so its rules are included.
					if (parentEntryObj.Id == 1)
						break;
					parentEntryObj = parentEntryObj.GetParentFolder();
					levelsUp++;
				}

				var result = new List<Contracts.WebAccess.EffectiveRightsDetails>();
				// Covers every EntryRights value except AllAccessRights, including values not in
				// the server's valid list; any right with no collected text gets a
				// no-relevant-rights message.
				foreach (EntryRights erOne in (EntryRights[])Enum.GetValues(typeof(EntryRights)))
				{
					if (erOne != EntryRights.AllAccessRights)
					{
						var row = new Contracts.WebAccess.EffectiveRightsDetails
						{
							AccessRight = (int)erOne,
							SID = userSid.ToString()
						};
						if (detailsColumn.ContainsKey(erOne))
						{
							row.Details = detailsColumn[erOne];
						}
						else
						{
							// Here the whole formatted message is HTML-escaped, whereas collected
							// details were escaped piece by piece.
							row.Details = string.Format(StringTable.GetString("NO_RELEVANT_RIGHTS_FOUND"), AccessRightsHelpers.GetEntryAccessRightDisplayName(erOne)).EscapeHtml();
						}
						result.Add(row);
					}
				}
				return result.ToArray();
			}
			catch (Exception e)
			{
				throw Util.ErrorHandler.Standardize(e);
			}
		}

		[WAWebMethod()]
		public EntryARInfo GetEntryAccessRightInfo(string repoName, int entryId)
		{
			// Opens the entry read-only and delegates the whole result to
			// AccessRightsHelpers.GetEntryARInfo.
			CallTracer.GetCallTracer().TraceMethod(null, System.Reflection.MethodBase.GetCurrentMethod().Name, "AccessRightsService.cs", 400);
			try
			{
				WARepository currentRepo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
				EntryInfo ei = currentRepo.OpenEntries.GetEntry(entryId, OpenOption.ReadOnly, ShortcutOption.OpenShortcut);
				return AccessRightsHelpers.GetEntryARInfo(currentRepo, ei);
			}
			catch (Exception e)
			{
				throw Util.ErrorHandler.Standardize(e);
			}
		}

		/// <summary>
		/// Account names hidden from the ACE table. GetAccessControlTable matches them with an
		/// exact, case-sensitive Contains, while IsFilteredUser ignores case.
		/// </summary>
		protected static string[] filteredUsers = { "FTSUSER$", "WFUSER$" };

		[WAWebMethod()]
		public List<Contracts.WebAccess.AccessControlEntryInfo> GetAccessControlTable(string repoName, int entryId, bool showInherited)
		{
			// Lists the ACEs assigned to an entry, optionally with inherited ones, as rows with
			// trustee, SID, disabled flag, scope and the source of inheritance.
			CallTracer.GetCallTracer().TraceMethod(null, System.Reflection.MethodBase.GetCurrentMethod().Name, "AccessRightsService.cs", 420);
			try
			{
				WARepository currentRepo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
				EntryInfo entry = currentRepo.OpenEntries.GetEntry(entryId, OpenOption.ReadOnly, ShortcutOption.OpenShortcut);
				EntrySecurity en = entry.GetAccessControl();

				var result = new List<Contracts.WebAccess.AccessControlEntryInfo>();

				foreach (AccessControlEntry ace in AccessControlEntry.GetAssignedAceList(en, showInherited))
				{
					//change the display text for uninherited
					string inheritedFromLabel = ace.InheritedFrom;
					var aceRow = new Contracts.WebAccess.AccessControlEntryInfo();
					// A null InheritedFrom marks an ACE set on this entry itself.
					if (inheritedFromLabel == null)
					{
						aceRow.isInherited = false;
						inheritedFromLabel = StringTable.GetString("NOT_INHERITED_SENTENCE_CASE");
					}
					else
					{
						aceRow.isInherited = true;
						// A source of one character or less, such as the root path "\\", is shown
						// as the repository display name; GetAccessControlEntryTable maps that
						// display name back to "\\".
						inheritedFromLabel = inheritedFromLabel.Length > 1 ? inheritedFromLabel : currentRepo.DisplayName;
					}

					//assign values to the row
					aceRow.trustee = new Contracts.WebAccess.WAAccountReference(ace.Trustee);
					SecurityIdentifier secid = ace.Trustee.ToSecurityIdentifier();
					aceRow.sid = secid.ToString();

					// Only user trustees are looked up in the account cache; groups, and users
					// missing from the cache, are reported as not disabled.
					if (aceRow.trustee.TrusteeType == TrusteeType.User)
					{
						LFAccountInfo accountInfo = ObnevioAccountCache.LookupAccount(currentRepo, secid);
						if (accountInfo != null && accountInfo.IsDisabled)
						{
							aceRow.isDisabled = true;
						}
						else
						{
							aceRow.isDisabled = false;
						}
					}
					else
					{
						aceRow.isDisabled = false;
					}

					//should not be able to tell that admin user has been disabled
					if (!filteredUsers.Contains(aceRow.trustee.AccountName))
					{
						aceRow.scope = AccessRightsHelpers.GetScopeDisplayName(ace.EntryAccessScope);
						aceRow.scopeVal = ace.EntryAccessScope;
						aceRow.inherited = inheritedFromLabel;
						result.Add(aceRow);
					}
				}

				return result;
			}
			catch (Exception e)
			{
				throw Util.ErrorHandler.Standardize(e);
			}
		}

		[WAWebMethod()]
		public Contracts.WebAccess.AccessControlEntryControlStringResult GetAccessControlEntryTable(string repoName, int entryId, int scopeKey, string trustee, string sid, string inheritedFrom, bool skipDiscussions, bool isNew)
		{
			// Builds the per-right allow and deny grid for one ACE, found by trustee SID, scope
			// and inheritance source, or a blank grid for a new ACE, together with the categories
			// in use and any discussions rights.
			CallTracer.GetCallTracer().TraceMethod(null, System.Reflection.MethodBase.GetCurrentMethod().Name, "AccessRightsService.cs", 482);
			try
			{
				var result = new Contracts.WebAccess.AccessControlEntryControlStringResult();
				result.success = true;
				// scopeKey is cast straight to EntryAccessScope without a range check, so an
				// unknown number simply matches no ACE.
				EntryAccessScope scope = (EntryAccessScope)scopeKey;

				var aceItems = new List<Contracts.WebAccess.AccessControlEntryStringItem>();

				WARepository repo = WASession.ConnectionManager.GetRepositoryByName(repoName, false);
				EntryInfo ei = repo.OpenEntries.GetEntry(entryId, OpenOption.ReadOnly, ShortcutOption.OpenShortcut);
				AccountReference trusteeRef = new AccountReference(new SecurityIdentifier(sid), repo.Session);
				EntrySecurity en = ei.GetAccessControl();
				// The repository display name is turned back into "\\", so the label shown by
				// GetAccessControlTable finds the ACE inherited from the root.
				AccessControlEntry ace = isNew ? null : GetAceByTrusteeSID(en, sid, scope, inheritedFrom == repo.DisplayName ? "\\" : inheritedFrom);

				var enRights = AccessRightsHelpers.GetValidEntryAccessRights(repo.Server).ToArray();
				EntryInfo shortcutInfo = ei;
				AccessControlEntry shortcutAce = null;
				// For a shortcut, the ACE with the same trustee, scope and source is also read
				// from the target entry.
				if (ei.EntryType == EntryType.Shortcut)
				{
					shortcutInfo = Entry.GetEntryInfo(((ShortcutInfo)ei).TargetId, ei.Session);
					shortcutAce = GetAceByTrusteeSID(shortcutInfo.GetAccessControl(), sid, scope, inheritedFrom == repo.DisplayName ? "\\" : inheritedFrom);
				}

				var cats = new List<AccessRightsHelpers.AccessRightCategory>();
				for (int i = 0; i < enRights.Length; i++)
				{
					EntryRights enRight = enRights[i];
					string displayName = AccessRightsHelpers.GetEntryAccessRightDisplayName(enRight);
					bool allow = false;
					bool deny = false;

					// For a new ACE every right starts as allowed and none as denied.
					if (isNew)
					{
						allow = true;
					}
					else
					{
						allow = ace != null ? ace.get_Allow(enRight) : false;
						deny = ace != null ? ace.get_Deny(enRight) : false;
					}
					bool isValidForType = AccessRightsHelpers.ValidRightForEntryType(enRight, ei.EntryType);
					bool validForParent = false;
					// Example: for a shortcut, a right invalid for shortcuts is cleared, then
					// filled from the target's ACE only when the right is valid for the target's
					// type; otherwise both allow and deny stay false.
					if (ei.EntryType == EntryType.Shortcut && !isValidForType)
					{
						validForParent = AccessRightsHelpers.ValidRightForEntryType(enRight, shortcutInfo.EntryType);
						allow = false;
						deny = false;
						if (validForParent)
						{
							allow = shortcutAce != null ? shortcutAce.get_Allow(enRight) : false;
							deny = shortcutAce != null ? shortcutAce.get_Deny(enRight) : false;
						}
					}


					AccessRightsHelpers.AccessRightCategory cat = AccessRightsHelpers.GetEntryAccessRightCategory(enRight);
					// cats records which categories appear; the category list returned below is
					// ordered by the enum, not by first appearance.
					if (!cats.Contains(cat))
					{
						cats.Add(cat);
					}
					aceItems.Add(new Contracts.WebAccess.AccessControlEntryStringItem(
						displayName // AccessRight
						, (int)enRights[i] // value
						, allow // Allow
						, deny // Deny
						, (int)cat // Category
						, cat.ToString() // CategoryName
						, isValidForType // IsValidForEntryType
						, validForParent // ValidForParent
					));
				}

				ISocialBPMID sbid = SocialBPMAPIHelper.GetSocialBpmId(repo.Name);
				result.skipDiscussions = skipDiscussions;
				if (!skipDiscussions && sbid != null)
				{
					cats.Add(AccessRightsHelpers.AccessRightCategory.Discussions);
					// A new ACE gets the three discussions rows with neither allow nor deny set.
					if (isNew)
					{
						aceItems.Add(new Contracts.WebAccess.AccessControlEntryStringItem(StringTable.GetString("DISCUSSIONS_RIGHT_READ_DESC"),
																	(int)DiscussionsRights.DiscussionRead,
																	false, false,
																	(int)AccessRightsHelpers.AccessRightCategory.Discussions,
																	AccessRightsHelpers.AccessRightCategory.Discussions.ToString(), true, false));

						aceItems.Add(new Contracts.WebAccess.AccessControlEntryStringItem(StringTable.GetString("DISCUSSIONS_RIGHT_CREATE_DESC"),
																(int)DiscussionsRights.DiscussionCreate,
																false, false,
																(int)AccessRightsHelpers.AccessRightCategory.Discussions,
																AccessRightsHelpers.AccessRightCategory.Discussions.ToString(), true, false));

						aceItems.Add(new Contracts.WebAccess.AccessControlEntryStringItem(StringTable.GetString("DISCUSSIONS_RIGHT_EDIT_DESC"),
													(int)DiscussionsRights.DiscussionEdit, false,
													false,
													(int)AccessRightsHelpers.AccessRightCategory.Discussions,
													AccessRightsHelpers.AccessRightCategory.Discussions.ToString(), true, false));
					}
					else
					{

						// Discussions security is read for the shortcut's target, or for the entry
						// itself; for an inherited ACE it is read from the entry the ACE comes
						// from, keeping the target id if that lookup fails.
						int discussionsEntryId = shortcutInfo.Id;
						if (ace != null && ace.IsInherited)
						{
							try
							{
								discussionsEntryId = Entry.GetEntryInfo(ace.InheritedFrom, ei.Session).Id;
							}
							catch (Exception e)
							{
								Logger.LogInformationalException(e);
							}
						}
						var mySocialHelper = new SocialBPMAPIHelper(sbid);
						try
						{
							// Picks the discussions security whose scope matches the ACE's scope;
							// with none found, the single-user default is used instead.
							var rightsIntegrationSecurity =
								mySocialHelper.GetDiscussionsSecurity(discussionsEntryId, sid).SecurityValues
									.FirstOrDefault(sec => sec.Scope == SocialBPMAPIHelper.ScopeFromEntryAccessScope(ace.EntryAccessScope));
							// if there are no rights set, don't give this form a null object
							if (rightsIntegrationSecurity == null)
								rightsIntegrationSecurity = SocialBPMAPIHelper.GetDefaultWAIntegrationSecuritySingleUser();
							// A stored value of 1 checks Allow and 0 checks Deny; any other value
							// leaves both unchecked.
							aceItems.Add(new Contracts.WebAccess.AccessControlEntryStringItem(StringTable.GetString("DISCUSSIONS_RIGHT_READ_DESC"),
													(int)DiscussionsRights.DiscussionRead,
													(rightsIntegrationSecurity.Read == 1), (rightsIntegrationSecurity.Read == 0),
													(int)AccessRightsHelpers.AccessRightCategory.Discussions,
													AccessRightsHelpers.AccessRightCategory.Discussions.ToString(), true, false));

							aceItems.Add(new Contracts.WebAccess.AccessControlEntryStringItem(StringTable.GetString("DISCUSSIONS_RIGHT_CREATE_DESC"),
													(int)DiscussionsRights.DiscussionCreate,
													(rightsIntegrationSecurity.Create == 1), (rightsIntegrationSecurity.Create == 0),
													(int)AccessRightsHelpers.AccessRightCategory.Discussions,
													AccessRightsHelpers.AccessRightCategory.Discussions.ToString(), true, false));

							aceItems.Add(new Contracts.WebAccess.AccessControlEntryStringItem(StringTable.GetString("DISCUSSIONS_RIGHT_EDIT_DESC"),
													(int)DiscussionsRights.DiscussionEdit,
													(rightsIntegrationSecurity.Edit == 1), (rightsIntegrationSecurity.Edit == 0),
													(int)AccessRightsHelpers.AccessRightCategory.Discussions,
													AccessRightsHelpers.AccessRightCategory.Discussions.ToString(), true, false));

						}
						catch (Exception ex)
						{
							// disable Discussions
							Logger.LogImportantException(ex);
							// On failure the grid for entry rights is still returned, but success
							// is false, the message is set and discussions are switched off for
							// the client.
							result.success = false;
							result.errorMessage = StringTable.GetString("DISCUSSIONS_SECURITY_RETRIEVE_ERROR") + ". " + ex.Message;
							result.skipDiscussions = true;
						}
					}
				}

				result.aceList = aceItems.ToArray();
				// Editing is allowed for a new ACE, or for an existing ACE that is not inherited;
				// the && is evaluated before the ||.
				result.allowEdit = ace != null && !ace.IsInherited || isNew;

				var aceCategories = new List<Contracts.WebAccess.AccessControlCategoryInfo>();
				foreach (AccessRightsHelpers.AccessRightCategory arc in Enum.GetValues(typeof(AccessRightsHelpers.AccessRightCategory)))
				{
					if (cats.Contains(arc))
					{
						aceCategories.Add(new Contracts.WebAccess.AccessControlCategoryInfo
						{
							CategoryNum = (int)arc,
							CategoryName = arc.ToString(),
							CategoryDisplayName = StringTable.GetString(arc.ToString())
						});
					}
				}
				result.aceCategories = aceCategories.ToArray();

				// Echoes the trustee name passed in; it is not looked up again.
				result.trusteeName = trustee;
				return result;
			}
			catch (Exception e)
			{
				throw Util.ErrorHandler.Standardize(e);
			}
		}

		/// <summary>
		/// Returns the first assigned ACE, inherited ones included, whose SID string matches
		/// exactly, whose scope is equal and whose InheritedFrom matches ignoring case.
		/// string.Compare treats two nulls as equal, so passing null matches only ACEs set on the
		/// entry itself.
		/// </summary>
		private static AccessControlEntry GetAceByTrusteeSID(EntrySecurity en, string sid
			, EntryAccessScope scope, string inheritedFrom)
		{
			foreach (AccessControlEntry ace in AccessControlEntry.GetAssignedAceList(en, true))
			{
				if (ace.Trustee.ToSecurityIdentifier().ToString().Equals(sid)
					&& ace.EntryAccessScope == scope
						&& string.Compare(ace.InheritedFrom, inheritedFrom, StringComparison.InvariantCultureIgnoreCase) == 0)
				{
					return ace;
				}
			}
			return null;
		}

		[WAWebMethod]
		public object ACEChanges(string repoName, Contracts.WebAccess.AccessControlEntryChange[] changes, int entryId, bool inheritParents, bool skipDiscussions)
		{
			// Stores the entry id on repo.AccessRightsChanges before applying, because
			// ApplyAceChanges throws when that id is 0 or less. WarnEmptyACEs is passed as false,
			// so the check for empty ACEs is skipped.
			CallTracer.GetCallTracer().TraceMethod(null, System.Reflection.MethodBase.GetCurrentMethod().Name, "AccessRightsService.cs", 670);
			try
			{
				WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
				repo.AccessRightsChanges.EntryID = entryId;
				return ApplyAceChanges(repo, changes, inheritParents, false, skipDiscussions);
			}
			catch (Exception e)
			{
				throw Util.ErrorHandler.Standardize(e);
			}
		}

		/// <summary>
		/// Executes a new search for the Trustee Name (specified by searchString) and
		/// returns the matching trustees
		/// </summary>
		[WAWebMethod]
		public TrusteeListResult ExecuteNewSearch(string repoName, string searchString, string domain, int count, Contracts.WebAccess.TrusteeSearchParam param)
		{
			CallTracer.GetCallTracer().TraceMethod(null, System.Reflection.MethodBase.GetCurrentMethod().Name, "AccessRightsService.cs", 691);
			try
			{
				// Results from the repository, LFDSAccountCache and directory sources are merged
				// into one list, exact display-name matches are moved first, and the list is cut
				// to count.
				WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
				repo.CheckConnected();
				var watch = new System.Diagnostics.Stopwatch();
				var list = new List<TrusteeListItem>();
				// Repository and LFDSAccountCache searches run only when a repository name is
				// given.
				if ((param.LfUsers || param.LfGroups) && !string.IsNullOrEmpty(repoName))
				{
					watch.Start();
					foreach (LFAccountInfo obnevioAccount in ObnevioAccountCache.Search(repo, param.LfUsers, param.LfGroups, searchString, false, 0, 10000))
					{
						// Each source stops adding once the shared list holds more than 10000
						// items, so the list can reach 10001 before the break.
						if (list.Count > 10000) { break; }
						list.Add(new TrusteeListItem(obnevioAccount));
					}
					Logger.LogMessage(Logger.LogLevel.ImportantVerbose, "ObnevioAccountCache.Search took {0}ms", watch.ElapsedMilliseconds);
				}
				if ((param.LfdsUsers || param.LfdsGroups) && !string.IsNullOrEmpty(repoName))
				{
					watch.Restart();
					foreach (TrusteeListItem obnevioDirectoryServiceAccount in LFDSAccountCache.SearchLFDSTrusteeByString(param.LfdsUsers, param.LfdsGroups, searchString, false))
					{
						if (list.Count > 10000) { break; }
						list.Add(obnevioDirectoryServiceAccount);
					}
					Logger.LogMessage(Logger.LogLevel.ImportantVerbose, "SearchLFDSTrusteeByString took {0}ms", watch.ElapsedMilliseconds);
				}

				try
				{
					if ((param.DomainUsers || param.DomainGroups) && !string.IsNullOrEmpty(domain))
					{
						string preLdapStr = "LDAP:";
						// A domain that starts with "LDAP:" is searched as an LDAP profile; the
						// rest of the string is the profile name, also used as the suffix in
						// name@domain when resolving each entry's SID.
						if (domain.StartsWith(preLdapStr))
						{
							domain = domain.Substring(preLdapStr.Length);
							watch.Restart();
							foreach (LFLDAPListEntry ldapEntry in new LFLDAPQuery().SearchByString(repo, domain, param.DomainUsers, param.DomainGroups, searchString))
							{
								if (list.Count > 10000) { break; }
								string name = "";
								// An entry whose SID cannot be resolved is logged and left out;
								// the other entries are still added.
								try
								{
									name = ldapEntry.Name;
									AccountReference accountRef = new AccountReference(string.Format("{0}@{1}", name, domain), repo.Session);
									string sid = accountRef.ToSecurityIdentifier().ToString();
									ldapEntry.SID = sid;
									list.Add(new TrusteeListItem(ldapEntry));
								}
								catch (Exception exc)
								{
									Logger.LogMessage(Logger.LogLevel.ImportantVerbose, string.Format("Exception getting account reference or SID for LDAP trustee '{0}' from profile '{1}'", name, domain));
									Logger.LogDebugException(exc);
								}
							}
							Logger.LogMessage(Logger.LogLevel.ImportantVerbose, "ldapq.SearchByString took {0}ms", watch.ElapsedMilliseconds);
						}
						else
						{
							// The exact-match search is run only for its effect on the SID cache;
							// its results are discarded and the regular cache search below
							// provides the list.
							if (param.TryExactMatch && !string.IsNullOrEmpty(searchString))
							{
								try
								{
									//perform this search but dont add it, just warm the SID cache
									watch.Restart();
									ActiveDirectoryAccountCache.DirectADSearchByString(domain, param.DomainUsers, param.DomainGroups, searchString, false, true);
									Logger.LogMessage(Logger.LogLevel.ImportantVerbose, "ActiveDirectoryAccountCache.DirectADSearchByString took {0}ms", watch.ElapsedMilliseconds);
								}
								catch (Exception err)
								{
									Logger.LogInformationalException(err);
								}
							}
							watch.Restart();
							foreach (ActiveDirectoryListEntry adEntry in ActiveDirectoryAccountCache.Search(domain, param.DomainUsers, param.DomainGroups, searchString, false))
							{
								if (list.Count > 10000) { break; }
								list.Add(new TrusteeListItem(adEntry));
							}
							Logger.LogMessage(Logger.LogLevel.ImportantVerbose, "ActiveDirectoryAccountCache.Search took {0}ms", watch.ElapsedMilliseconds);
						}
					}
				}
				catch (Exception er)
				{
					// Any failure in the directory searches is logged, and the results already
					// gathered from the repository sources are still returned.
					Logger.LogInformationalException(er);
				}

				// Everyone is added with an empty search only when repository groups are
				// requested; with a search string, it is added when its localized name contains
				// the search, ignoring case.
				if (!param.SkipEveryoneGroup)
				{
					if (param.DomainGroups || param.LfGroups)
					{
						string everyoneName = StringTable.GetString("EVERYONE");
						string everyoneDomainName = "\\EVERYONE";
						string everyoneSid = "S-1-1-0";
						var everyoneItem = new TrusteeListItem(everyoneName, everyoneDomainName, everyoneSid, TrusteeType.Group, false);
						if (param.LfGroups && string.IsNullOrEmpty(searchString))
						{
							list.Add(everyoneItem);
						}
						if ((param.LfGroups || param.DomainGroups) && !string.IsNullOrEmpty(searchString))
						{
							if (everyoneName.ToUpper().Contains(searchString.ToUpper()))
							{
								list.Add(everyoneItem);
							}
						}
					}
				}


				var favoritesList = new List<TrusteeListItem>();
				// Items whose display name equals the search, ignoring case, are moved to
				// favoritesList; i-- keeps the index in step after RemoveAt.
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i].DisplayName.Equals(searchString, StringComparison.InvariantCultureIgnoreCase))
					{
						favoritesList.Add(list[i]);
						list.RemoveAt(i);
						i--;
					}
				}
				// Sorting uses TrusteeListItem's own comparison, and the exact matches are then
				// put back at the front.
				list.Sort();
				list.InsertRange(0, favoritesList);
				// Example: 25 matches with count 20 keep the first 20, set truncated to true and
				// report total as 20, since total is taken after cutting.
				bool truncated = list.Count > count;
				if (truncated)
					list.RemoveRange(count, list.Count - count);
				return new TrusteeListResult
				{
					count = count,
					total = list.Count,
					start = 0,
					trusteeListItems = list.ToArray(),
					searchId = param.SearchId,
					truncated = truncated
				};
			}
			catch (Exception e)
			{
				throw Util.ErrorHandler.Standardize(e);
			}
		}

		[WAWebMethod]
		public void UpdateLFDSAccountCache()
		{
			// Asks LFDSAccountCache to check its expiration for the current session id.
			CallTracer.GetCallTracer().TraceMethod(null, System.Reflection.MethodBase.GetCurrentMethod().Name, "AccessRightsService.cs", 881);
			try
			{
				LFDSAccountCache.CheckCacheExpiration(HttpContext.Current.Session.SessionID);
			}
			catch (Exception e)
			{
				throw Util.ErrorHandler.Standardize(e);
			}
		}

		/// <summary>
		/// Looks up the account name through AccountNameCache and compares it with each filtered
		/// name, ignoring case.
		/// </summary>
		private bool IsFilteredUser(AccountReference accountRef, WARepository repo)
		{
			string accountName = AccountNameCache.Lookup(accountRef, repo);
			foreach (string user in filteredUsers)
			{
				if (user.Equals(accountName, StringComparison.InvariantCultureIgnoreCase))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Resolves the ACE trustee's SID to a name through AccountNameCache.
		/// </summary>
		private static string GetTrusteeDisplayName(AccessControlEntry ace, WARepository repo)
		{
			return AccountNameCache.Lookup(ace.Trustee.ToSecurityIdentifier(), repo);
		}

		[WAWebMethod()]
		public bool DeleteScope(string repoName, int id, object[] trustees, bool skipDiscussions)
		{
			// Removes the explicit rules of each trustee at the given scope and, when discussions
			// are on, that trustee's discussions security. Each item is a dictionary whose Scope
			// is an int and whose SID is a string.
			CallTracer.GetCallTracer().TraceMethod(null, System.Reflection.MethodBase.GetCurrentMethod().Name, "AccessRightsService.cs", 917);
			try
			{
				WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
				EntryInfo entry = repo.OpenEntries.GetEntry(id, OpenOption.ReadWrite, ShortcutOption.OpenShortcut);
				EntrySecurity es = entry.GetAccessControl();

				List<EntryAccessRule> rightsToDelete = new List<EntryAccessRule>();
				SocialBPMAPIHelper discussionsHelper = null;
				ISocialBPMID sbid = SocialBPMAPIHelper.GetSocialBpmId(repo.Name);
				if (!skipDiscussions && sbid != null)
				{
					discussionsHelper = new SocialBPMAPIHelper(sbid);
				}
				foreach (Dictionary<string, object> aTrustee in trustees)
				{
					EntryAccessScope scope = (EntryAccessScope)((int)aTrustee["Scope"]);
					string trusteeId = (string)aTrustee["TrusteeID"];
					string sid = (string)aTrustee["SID"];
					AccountReference acct = new AccountReference(new SecurityIdentifier(sid), repo.Session);
					// The deletion is recorded in AccessRightsChanges for every trustee passed,
					// even when no rule matches it.
					repo.AccessRightsChanges.DeleteACE(new SecurityIdentifier(sid), scope);
					// Only rules set on this entry are collected; inherited rules with the same
					// SID and scope stay in place.
					foreach (EntryAccessRule r in es.GetAccessRules(true, true))
					{
						if (r.EntryAccessScope == scope && new AccountReference(r.IdentityReference, repo.Session).
							ToSecurityIdentifier().ToString() == sid && r.IsInherited == false)
						{
							rightsToDelete.Add(r);
						}
					}

					if (discussionsHelper != null)
					{
						try
						{
							// Failures removing discussions security are ignored, so the entry's
							// own rules are still removed and saved.
							discussionsHelper.DeleteDiscussionsSecurity(id, sid, scope);
						}
						catch (Exception)
						{
						}
					}

				}
				// Removal runs after every trustee has been matched, and the entry is then saved
				// once.
				foreach (EntryAccessRule r in rightsToDelete)
				{
					es.RemoveAccessRule(r);
					repo.AccessRightsChanges.DeleteACE(r.IdentityReference, r.EntryAccessScope);
				}
				entry.SetAccessControl(es);
				entry.Save();
				return true;
			}
			catch (Exception e)
			{
				throw Util.ErrorHandler.Standardize(e);
			}
		}

		[WAWebMethod()]
		public bool AddScope(string repoName, int id, object[] trustees)
		{
			// Adds a new ACE for each trustee that allows every access right. Here Scope arrives
			// as a string parsed with Enum.Parse, which accepts an enum name or a numeric string,
			// while DeleteScope expects an int.
			CallTracer.GetCallTracer().TraceMethod(null, System.Reflection.MethodBase.GetCurrentMethod().Name, "AccessRightsService.cs", 979);
			try
			{
				WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
				EntryInfo entry = repo.OpenEntries.GetEntry(id, OpenOption.ReadWrite, ShortcutOption.OpenShortcut);
				EntrySecurity es = entry.GetAccessControl();
				foreach (Dictionary<string, object> aTrustee in trustees)
				{
					string sScope = (string)aTrustee["Scope"];
					EntryAccessScope scope = (EntryAccessScope)Enum.Parse(typeof(EntryAccessScope), sScope);
					string trusteeId = (string)aTrustee["TrusteeID"];
					string sid = (string)aTrustee["SID"];
					AccountReference acct = new AccountReference(new SecurityIdentifier(sid), repo.Session);
					new AccessControlEntry(es, acct, scope)
									   .SetAllowedRights(EntryRights.AllAccessRights);
				}
				entry.SetAccessControl(es);
				entry.Save();
				return true;
			}
			catch (Exception e)
			{
				throw Util.ErrorHandler.Standardize(e);
			}
		}

		[WAWebMethod()]
		public object AddDiscussionsScope(string repoName, int id, object[] trustees)
		{
			// Queues the discussions security of each trustee on one helper and sends the batch
			// with a single SetDiscussionsSecurity call. Without a discussions id nothing is sent,
			// and true is returned in every case where no exception is thrown.
			CallTracer.GetCallTracer().TraceMethod(null, System.Reflection.MethodBase.GetCurrentMethod().Name, "AccessRightsService.cs", 1016);
			try
			{
				WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
				SocialBPMAPIHelper discussionsHelper = null;
				ISocialBPMID sbid = SocialBPMAPIHelper.GetSocialBpmId(repo.Name);
				if (sbid != null)
				{
					discussionsHelper = new SocialBPMAPIHelper(sbid);
				}
				foreach (Dictionary<string, object> aTrustee in trustees)
				{
					string sScope = (string)aTrustee["Scope"];
					EntryAccessScope scope = (EntryAccessScope)Enum.Parse(typeof(EntryAccessScope), sScope);
					string trusteeId = (string)aTrustee["TrusteeID"];
					string sid = (string)aTrustee["SID"];
					if (discussionsHelper != null)
					{
						// The entry, scope and SID must be set before
						// PushCurrentIntegrationSecurity, which queues the current security on the
						// helper.
						discussionsHelper.SetCurrentEntryId(id);
						discussionsHelper.SetCurrentSecurityScope(scope);
						discussionsHelper.SetCurrentLfAccountSid(sid);
						discussionsHelper.PushCurrentIntegrationSecurity();
					}
				}
				if (discussionsHelper != null && discussionsHelper.Securities.Count > 0)
				{
					try
					{
						discussionsHelper.SetDiscussionsSecurity();
					}
					catch (Exception)
					{
					}
				}
				return true;
			}
			catch (Exception e)
			{
				throw Util.ErrorHandler.Standardize(e);
			}
		}

		/// <summary>
		/// Runs in two passes over the same changes: first it removes old rules, then it adds or
		/// updates rules, and afterwards it saves the entry, clears cached pages and sends any
		/// queued discussions security.
		/// </summary>
		private static void ProcessRightsChanges(WARepository repo, EntryInfo en, EntrySecurity accessRights ,
			SocialBPMAPIHelper discussionsHelper, Contracts.WebAccess.AccessControlEntryChange[] changes)
		{
			// Remove aces
			foreach (var c in changes.Where(c => c.OldScope != c.Scope || c.Remove == true))
			{
				string sid = c.Sid;
				// A change that moves scope or removes a trustee deletes that SID's explicit rules
				// at the old scope; rules inherited from parents stay.
				var oldEas = (EntryAccessScope)c.OldScope;
				var acct = new AccountReference(new SecurityIdentifier(sid), en.Session);
				var rightsToDelete = new List<EntryAccessRule>();
				foreach (EntryAccessRule r in accessRights.GetAccessRules(true, true))
				{
					if (new AccountReference(r.IdentityReference, en.Session)
							.ToSecurityIdentifier().ToString() == acct.ToSecurityIdentifier().ToString() && r.EntryAccessScope == oldEas && r.IsInherited == false)
					{
						rightsToDelete.Add(r);
					}
				}

				//Remove aces
				foreach (EntryAccessRule r in rightsToDelete)
				{
					repo.AccessRightsChanges.DeleteACE(r.IdentityReference, r.EntryAccessScope);
					accessRights.RemoveAccessRule(r);
				}

				if (discussionsHelper != null)
				{
					try
					{
						discussionsHelper.DeleteDiscussionsSecurity(en.Id, sid, oldEas);
						// The deleted scope is also dropped from the helper's queued securities,
						// so the later SetDiscussionsSecurity call does not send it again.
						discussionsHelper.Securities.RemoveAll(sec =>
							sec.EntryId == en.Id && sec.LFAccountSID.Equals(sid) && sec.ScopeFlag == SocialBPMAPIHelper.ScopeFromEntryAccessScope(oldEas));
					}
					catch (Exception)
					{
					}
				}
			}

			//Add ACEs
			foreach (var c in changes.Where(c => c.Remove == false))
			{
				string sid = c.Sid;
				var eas = (EntryAccessScope)c.Scope;
				var acct = new AccountReference(new SecurityIdentifier(sid), en.Session);

				var existingRightsGranted = new List<EntryAccessRule>();
				var existingRights = AccessControlEntry.GetAssignedAceList(accessRights, true).Count();
				// Passing null for the source matches only an ACE set on this entry, so an
				// inherited ACE is never edited; when none exists, a new one is created at the new
				// scope.
				AccessControlEntry ace = GetAceByTrusteeSID(accessRights, sid, eas, null);

				if (ace == null)
				{
					ace = new AccessControlEntry(accessRights, acct, eas);
				}
				Array rightsList = null;
				if (c.AccessRights is ArrayList)
				{
					// AccessRights may arrive as an ArrayList or as an array; both are read as an
					// array of items.
					rightsList = ((ArrayList)c.AccessRights).ToArray();
				}
				else
				{
					rightsList = c.AccessRights as Array;
				}
				EntryRights totalAllowedRights = 0;
				EntryRights totalDeniedRights = 0;

				// Setting the current entry, scope and SID here makes the EditCurrentSecurity
				// calls below apply to this trustee and scope.
				if (discussionsHelper != null)
				{
					// clear out current security scope
					discussionsHelper.SetCurrentEntryId(en.Id);
					discussionsHelper.SetCurrentSecurityScope(eas);
					discussionsHelper.SetCurrentLfAccountSid(sid);
				}
				foreach (object right in rightsList)
				{
					// Each item holds a right value followed by two flags. Example: [v, true,
					// false] adds v to the allowed rights, and [v, false, true] to the denied
					// rights.
					Array aceInside = right is ArrayList ? ((ArrayList)right).ToArray() : (Array)right;
					int arWebAccessValue = (int)aceInside.GetValue(0);
					EntryRights ar;
					// is this a discussions right?
					if (discussionsHelper != null
						&& Enum.IsDefined(typeof(DiscussionsRights), arWebAccessValue))
					{
						bool canRead = (bool)aceInside.GetValue(1);
						bool canWrite = (bool)aceInside.GetValue(2);
						if (canRead)
							discussionsHelper.EditCurrentSecurity((DiscussionsRights)arWebAccessValue, true);
						else if (canWrite)
							discussionsHelper.EditCurrentSecurity((DiscussionsRights)arWebAccessValue, false);
					}
					else if (Enum.TryParse<EntryRights>(arWebAccessValue.ToString(), out ar))
					{
						bool canAllow = (bool)aceInside.GetValue(1);
						bool canDeny = (bool)aceInside.GetValue(2);
						if (canAllow)
							totalAllowedRights |= ar;
						if (canDeny)
							totalDeniedRights |= ar;

					}
				}



				// RemoveRuleIfUnset is true unless the helper reports discussions security set for
				// the current trustee and scope.
				ace.RemoveRuleIfUnset = discussionsHelper == null || !discussionsHelper.HasDiscussionsSecuritySet();
				ace.SetAllowedRights(totalAllowedRights);
				ace.SetDeniedRights(totalDeniedRights);
				if (discussionsHelper != null)
				{
					// Discussions security is queued when the trustee keeps any entry right or
					// discussions setting; otherwise its discussions security at this scope is
					// deleted.
					if (discussionsHelper.HasDiscussionsSecuritySet() || totalAllowedRights != 0 || totalDeniedRights != 0)
					{
						try
						{
							discussionsHelper.PushCurrentIntegrationSecurity();
						}
						catch (Exception)
						{
						}
					}
					else
					{
						// set all rights to Base
						try
						{
							discussionsHelper.DeleteDiscussionsSecurity(en.Id, sid, eas);
						}
						catch (Exception)
						{
						}
					}
				}
			}
			// The rule changes are saved here, before ApplyAceChanges changes inheritance and
			// saves again.
			en.SetAccessControl(accessRights);
			en.Save();
			repo.PageCache.ClearPagesUnderEntry(en, repo);
			// Queued discussions security is sent after the entry is saved, and a failure is only
			// logged.
			if (discussionsHelper != null && discussionsHelper.Securities.Count > 0)
			{
				try
				{
					discussionsHelper.SetDiscussionsSecurity();
				}
				catch (Exception e)
				{
					Logger.LogInformationalException(e);
				}
			}

		}

		private static void ChangeDocRightsInherit(EntrySecurity accessRights, SocialBPMAPIHelper discussionsHelper, bool inheritRights)
		{
			// Turning inheritance off turns rule protection on, and the reverse.
			accessRights.SetAccessRuleProtection(!inheritRights, false);
			if (discussionsHelper != null)
			{
				// The same inheritance setting is sent to the discussions service; a failure there
				// is logged and does not stop the entry being saved.
				discussionsHelper.EnableInheritance = inheritRights;
				try
				{
					discussionsHelper.SetDiscussionsEntryInherit();
				}
				catch (Exception e)
				{
					Logger.LogImportantException(e);
				}
			}
		}

		/// <summary>
		/// Returns the SIDs of assigned ACEs, inherited ones included, that neither allow nor deny
		/// any EntryRights value; the scan of each ACE stops at the first value found.
		/// </summary>
		private static List<IdentityReference> CheckForEmptyACEs(EntrySecurity accessRights)
		{
			var badTrustees = new List<IdentityReference>();
			foreach (AccessControlEntry ace in AccessControlEntry.GetAssignedAceList(accessRights, true))
			{
				bool rightGranted = false;
				foreach (EntryRights er in Enum.GetValues(typeof(EntryRights)))
				{
					rightGranted = ace.get_Allow(er) || ace.get_Deny(er);
					if (rightGranted == true)
						break;
				}
				if (rightGranted == false)
				{
					badTrustees.Add(ace.Trustee.ToSecurityIdentifier());
				}
			}
			return badTrustees;
		}

		private Contracts.WebAccess.AccessRightsPageDialogResult ApplyAceChanges(WARepository repo, Contracts.WebAccess.AccessControlEntryChange[] changes, bool InheritRights, bool WarnEmptyACEs, bool SkipDiscussions)
		{
			CallTracer.GetCallTracer().TraceMethod(null, System.Reflection.MethodBase.GetCurrentMethod().Name, "AccessRightsService.cs", 1269);
			try
			{
				AccessRightsChanges arc = repo.AccessRightsChanges;
				// A repository with no entry id stored on AccessRightsChanges, as when ACEChanges
				// has not run in this session, is rejected with a localized message.
				if (arc.EntryID <= 0)
				{
					throw new Exception(StringTable.GetString("ACCESS_RIGHTS_NO_CHANGES_FOUND_SESSION_DISCONNECT"));
				}

				EntryInfo enInfo = repo.OpenEntries.GetEntry(arc.EntryID, OpenOption.ReadWrite, ShortcutOption.OpenShortcut);
				EntrySecurity accessRights = enInfo.GetAccessControl();

				SocialBPMAPIHelper discussionsHelper = null;
				// check for discussions helper
				ISocialBPMID sbid = SocialBPMAPIHelper.GetSocialBpmId(repo.Name);
				if (!SkipDiscussions && sbid != null)
				{
					// The discussions helper works on the entry opened with DoNotOpenShortcut,
					// while rules are edited on the entry opened with OpenShortcut.
					EntryInfo discussionsEntry = repo.OpenEntries.GetEntry(arc.EntryID, OpenOption.ReadWrite, ShortcutOption.DoNotOpenShortcut);
					discussionsHelper = new SocialBPMAPIHelper(sbid);
					discussionsHelper.SetCurrentEntryId(discussionsEntry.Id);
					discussionsHelper.EnableInheritance = InheritRights;
				}

				// process changes
				ProcessRightsChanges(repo, enInfo, accessRights, discussionsHelper, changes);

				ChangeDocRightsInherit(accessRights, discussionsHelper, InheritRights);

				bool success = true;
				List<IdentityReference> identities = new List<IdentityReference>();
				// Empty ACEs are checked only when asked; ACEChanges passes false, so success
				// stays true on that path.
				if (WarnEmptyACEs)
				{
					identities = CheckForEmptyACEs(accessRights);
					success = identities.Count == 0;
				}

				var result = new Contracts.WebAccess.AccessRightsPageDialogResult();
				result.Success = success;

				// On failure the second save is skipped, but ProcessRightsChanges has already
				// saved the rule changes. The message lists a header, a blank line and one SID per
				// line.
				if (success)
				{
					enInfo.SetAccessControl(accessRights);
					enInfo.Save();
				}
				else
				{
					StringBuilder message = new StringBuilder();
					message.AppendLine(StringTable.GetString("EMPTY_ACE_HEADER"));
					message.AppendLine();
					foreach (IdentityReference ir in identities)
					{
						message.AppendLine(string.Format("{0}", ir));
					}
					result.EmptyACEs = identities.ToArray();
					result.Message = message.ToString();
				}
				return result;
			}
			catch (Exception e)
			{
				throw Util.ErrorHandler.Standardize(e);
			}
		}
	}
}
