/*
 * Defines the objects that the Office integration web service exchanges with its clients, and the
 * code that fills them from repository entries. OPEntrySecurity.Create reads one entry's info and
 * two single-entry listings. From them it builds flags for versioning, checkout, persistent lock,
 * temporary lock and creator state, each judged against the session user. It also packs the
 * entry's rights and its volume's rights into small integers. OPEntry flattens a document, folder
 * or record series into plain fields, following shortcuts to their targets. It also creates
 * documents and folders under a parent path after token substitution, can create missing
 * ancestors, and moves or copies entries. Creating an entry ends with a folder listing
 * notification that swallows its own errors.
 */
using Brettle.Web.NeatUpload;
using Obnevio.DistributedProcessing.Common;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using LfPortable.Security.Principal;
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Security;
using System.ServiceModel.Description;
using System.Web.Configuration;
using System.Web.Services;
using System.Web.Services.Protocols;
using Web.Util;

namespace Obnevio.WebAccess.App_Services
{
    /// <summary>
    /// Summary description for OfficeIntegrationService
    /// </summary>
    public partial class OfficeIntegrationService : System.Web.Services.WebService
    {
        #region OPEntry

        public partial class OPEntrySecurity
        {
            /// <summary>
            /// Creates the security flags for the entry. Does not check permission.
            /// </summary>
            /// <param name="docId">.</param>
            /// <returns></returns>
            public static OPEntrySecurity Create(OfficeIntegrationDocumentManager documentManager, WARepository repo,
                int docId)
            {
                // The session user's identity string is the value that the checkout user, lock
                // owner and creator columns are compared against. The comparisons below use exact,
                // case-sensitive string equality, so an owner spelled differently never counts as
                // "me".
                string user = repo.SessionAdapter.UserIdentity.ToString();

                // read information
                EntryInfo info = Entry.GetEntryInfo(docId, repo.Session);
                // The rights are read here, but they are only packed into the bit layout of
                // GetEffectiveRights when the result object is built at the end.
                EntryRights rights = info.GetEffectiveRights();
                // The listing covers a single entry, so every GetDatum call below reads row 1.
                // Each column read from that row must be requested here, or the listing has no
                // datum for it.
                EntryListingSettings settings = new EntryListingSettings();
                settings.AddColumn(RepositoryAccess.SystemColumn.IsElectronic);
                settings.AddColumn(RepositoryAccess.SystemColumn.EntryFlags);
                settings.AddColumn(RepositoryAccess.SystemColumn.IsVersioned);
                settings.AddColumn(RepositoryAccess.SystemColumn.LockOwner);
                settings.AddColumn(RepositoryAccess.SystemColumn.CreatedByUserName);
                settings.AddColumn(RepositoryAccess.SystemColumn.CheckoutUser);
                settings.AddColumn(RepositoryAccess.SystemColumn.EntryLockStatus);
                SingleEntryListing listing = new SingleEntryListing(docId, settings, repo.Session);

                // construct flags
                OPEntrySecurityFlags flags = OPEntrySecurityFlags.None;


                // The datum is unboxed straight to Entry_Flag, so this column must always return a
                // value for the entry. Only the electronic-document bit is tested.
                if (((Entry_Flag) listing.GetDatum(1, RepositoryAccess.SystemColumn.EntryFlags)).HasFlag(Entry_Flag.ENTRY_FLAG_EDOC))
                {
                    flags |= OPEntrySecurityFlags.IsElectDocument;
                }
                // A null IsVersioned datum is treated the same as false and leaves the flag clear.
                object isVersioned = listing.GetDatum(1, RepositoryAccess.SystemColumn.IsVersioned);
                if (isVersioned != null && (bool) isVersioned)
                {
                    flags |= OPEntrySecurityFlags.IsVersioned;
                }
                // A null or empty checkout user means the entry is not checked out.
                // IsCheckedOutByMe is only ever set together with IsCheckedOut, so a client can
                // test either flag on its own.
                string checkout = listing.GetDatumAsString(1, RepositoryAccess.SystemColumn.CheckoutUser);
                if (!string.IsNullOrEmpty(checkout))
                {
                    flags |= OPEntrySecurityFlags.IsCheckedOut;
                    if (checkout == user)
                    {
                        flags |= OPEntrySecurityFlags.IsCheckedOutByMe;
                    }
                }
                // The persistent lock owner follows the same pattern: any owner sets IsPlocked,
                // and a match with the session user also sets IsPlockedByMe.
                string plockuser = listing.GetDatumAsString(1, RepositoryAccess.SystemColumn.LockOwner);
                if (!string.IsNullOrEmpty(plockuser))
                {
                    flags |= OPEntrySecurityFlags.IsPlocked;
                    if (plockuser == user)
                    {
                        flags |= OPEntrySecurityFlags.IsPlockedByMe;
                    }
                }
                // The creator column only adds IsCreator. When someone else created the entry, no
                // flag records that.
                string creator = listing.GetDatumAsString(1, RepositoryAccess.SystemColumn.CreatedByUserName);
                if (!string.IsNullOrEmpty(creator))
                {
                    if (creator == user)
                    {
                        flags |= OPEntrySecurityFlags.IsCreator;
                    }
                }
                object lockStatus = listing.GetDatum(1, RepositoryAccess.SystemColumn.EntryLockStatus);
                // Only a boxed int equal to 1 marks a temporary lock. A value of another type,
                // such as a boxed long 1, or any other number leaves IsTempLocked clear, and then
                // the temp-lock block below is skipped.
                if (lockStatus != null && lockStatus is int && (int) lockStatus == 1)
                {
                    flags |= OPEntrySecurityFlags.IsTempLocked;
                }

                // Filled from the second listing. It stays null when GenericColumn1 has no value,
                // and then the identity shortcut below cannot match.
                LFSecurityIdentifier tempLockUser = null;
                string volumeName;

                // A second listing supplies the temporary lock holder and the volume name. The
                // volume name is needed later to look up volume rights, so it must be assigned
                // inside the using block.
                EntryListingSettings baseSettings = new EntryListingSettings();
                baseSettings.AddColumn(RepositoryAccess.SystemColumn.GenericColumn1);
                baseSettings.AddColumn(RepositoryAccess.SystemColumn.IsVersioned);
                baseSettings.AddColumn(RepositoryAccess.SystemColumn.VolumeName);
                using (SingleEntryListing baseListing = new SingleEntryListing(docId, baseSettings, repo.Session))
                {
                    // GenericColumn1 is cast straight to a security identifier. A null datum stays
                    // null.
                    tempLockUser =
                        (LFSecurityIdentifier)
                            baseListing.GetDatum(1, RepositoryAccess.SystemColumn.GenericColumn1);
                    volumeName = (string) baseListing.GetDatum(1, RepositoryAccess.SystemColumn.VolumeName);
                    // Only a DocumentInfo can belong to a version group, so folders and other
                    // entry types never get IsInLinkGroup.
                    DocumentInfo doc = info as DocumentInfo;
                    VersionGroup group = null;
                    if (doc != null)
                    {
                        group = doc.TryGetVersionGroup();
                    }
                    if (group != null)
                    {
                        flags |= OPEntrySecurityFlags.IsInLinkGroup;
                    }
                }

                // temp lock
                if ((flags & OPEntrySecurityFlags.IsTempLocked) == OPEntrySecurityFlags.IsTempLocked)
                {
                    // If the temporary lock holder is the session user, the flag is set at once.
                    // Otherwise the code tests the lock by trying to take an exclusive lock
                    // through the document manager. Success is also reported as IsTempLockedByMe.
                    // Any exception is swallowed, so only IsTempLocked stays set.
                    if (tempLockUser != null && repo.SessionAdapter.UserIdentity.ToString() == tempLockUser.ToString())
                    {
                        flags |= OPEntrySecurityFlags.IsTempLockedByMe;
                    }
                    else
                    {
                        // test whether the lock can be taken
                        DocumentInfo temp = documentManager.GetDocument(repo, docId, false);
                        try
                        {
                            temp.LockWithCheck(LockType.Exclusive, null, null,
                                LockExtent.Exclusive);
                            flags |= OPEntrySecurityFlags.IsTempLockedByMe;
                        }
                        catch
                        {
                        }
                    }
                }

                // EffectiveRight uses the 16-bit entry layout and VolumeRights uses the 4-bit
                // volume layout. The volume is looked up by the name read from the second listing.
                return new OPEntrySecurity()
                {
                    EffectiveRight = GetEffectiveRights(rights),
                    VolumeRights = GetEffectiveRights(Volume.GetInfo(volumeName, repo.Session).GetEffectiveRights()),
                    Flags = flags
                };
            }

            /// <summary>
            /// Gets the effective rights by index.
            /// </summary>
            /// <param name="rights">The rights.</param>
            /// <returns></returns>
            public static int GetEffectiveRights(EntryRights rights)
            {
                // The position of each right in this array sets its output bit. Index i maps to 1
                // << i, so AddDocument is 1, Copy is 4, Open is 1024 and Audit is 32768. Clients
                // decode these bits, so reordering, inserting or removing an entry changes what
                // every packed value means.
                EntryRights[] powertwos = new EntryRights[]
                {
                    EntryRights.AddDocument,
                    EntryRights.AssignTemplate,
                    EntryRights.Copy,
                    EntryRights.Create,
                    EntryRights.Delete,
                    EntryRights.Extract,
                    EntryRights.ExtractWithLinks,
                    EntryRights.ModifyMetadata,
                    EntryRights.ModifyPages,
                    EntryRights.Move,
                    EntryRights.Open,
                    EntryRights.PerformChecks,
                    EntryRights.Publish,
                    EntryRights.Rename,
                    EntryRights.Search,
                    EntryRights.Audit
                };

                int eRights = 0;
                int counter = 1;
                foreach (EntryRights test in powertwos)
                {
                    // A right counts only when all of its bits are present in the input. For
                    // example, input holding Copy and Open packs to 4 | 1024 = 1028.
                    if ((rights & test) == test)
                    {
                        eRights = eRights | counter;
                    }
                    // The counter doubles once per array element, whether or not the right
                    // matched, so each bit stays tied to its array position.
                    counter = counter << 1; // shift the different bit
                }

                return eRights;
            }

            /// <summary>
            /// Gets the effective volume rights.
            /// </summary>
            /// <param name="rights">The rights.</param>
            /// <returns></returns>
            public static int GetEffectiveRights(VolumeRights rights)
            {
                // Four volume rights map to fixed bits: view folder 1, edit 2, listing 4, volume
                // 8. Any other volume right is dropped. For example, view folder plus listing
                // packs to 5, and the result always lies between 0 and 15.
                int eRights = 0;

                if ((rights & RepositoryAccess.VolumeRights.PermViewFolder) == RepositoryAccess.VolumeRights.PermViewFolder)
                {
                    eRights |= 1;
                }
                if ((rights & RepositoryAccess.VolumeRights.PermEdit) == RepositoryAccess.VolumeRights.PermEdit)
                {
                    eRights |= 2;
                }

                if ((rights & RepositoryAccess.VolumeRights.PermListing) == RepositoryAccess.VolumeRights.PermListing)
                {
                    eRights |= 4;
                }
                if ((rights & RepositoryAccess.VolumeRights.PermVolume) == RepositoryAccess.VolumeRights.PermVolume)
                {
                    eRights |= 8;
                }

                return eRights;
            }

            /// <summary>
            /// Gets or sets the flags.
            /// </summary>
            /// <value>The flags.</value>
            public OPEntrySecurityFlags Flags
            {
                get { return flags; }
                set { flags = value; }
            }
            /// <summary>
            /// Starts at None, so a default-constructed instance reports no state at all.
            /// </summary>
            private OPEntrySecurityFlags flags = OPEntrySecurityFlags.None;

            /// <summary>
            /// The effective rights of the user on a volume 
            /// </summary>
            public int VolumeRights
            {
                // Holds the packed volume bits produced by GetEffectiveRights(VolumeRights).
                // Create sets it from the volume that the entry lives in.
                get { return volRight; }
                set { volRight = value; }
            }

            /// <summary>
            /// The effective rights of the user on an entry
            /// </summary>
            public int EffectiveRight
            {
                // Holds the packed entry bits produced by GetEffectiveRights(EntryRights), using
                // the array order above.
                get { return effectiveRight; }
                set { effectiveRight = value; }
            }
        }

        /// <summary>
        /// Flat description of an entry, used both as the input to Create and as the result of the
        /// other factory and move/copy methods. The defaults mark fields as unset: Id -1,
        /// LinkGroupId -1, an empty Path, and the Folder type.
        /// </summary>
        public class OPEntry
        {
            public string Name
            {
                get { return name; }
                set { name = value; }
            }
            private string name = String.Empty;
            public int Id
            {
                get { return id; }
                set { id = value; }
            }
            private int id = -1;

            public string Path
            {
                get { return path; }
                set { path = value; }
            }
            private string path = String.Empty;

            public OPEntryType EntryType
            {
                get { return type; }
                set { type = value; }
            }
            /// <summary>
            /// Because Folder is the default, an input entry whose type was never set is created as
            /// a folder by Create.
            /// </summary>
            private OPEntryType type = OPEntryType.Folder;

            public int ClassificationLevel
            {
                get { return classificationLevel; }
                set { classificationLevel = value; }
            }
            /// <summary>
            /// Defaults to 0. Create applies it to a new document when it is 0 or more and differs
            /// from the document's level. It applies it to a new folder only when it is non-zero.
            /// </summary>
            private int classificationLevel;

            public string Comment
            {
                get { return comment; }
                set { comment = value; }
            }
            private string comment = String.Empty;

            public string Extension
            {
                get { return extension; }
                set { extension = value; }
            }
            private string extension = String.Empty;

            public bool IsVersioned
            {
                get { return isVersioned; }
                set { isVersioned = value; }
            }
            private bool isVersioned;

            public int LinkGroupId
            {
                get { return linkGroupId; }
                set { linkGroupId = value; }
            }
            /// <summary>
            /// -1 means no link group. Create only adds a new document to a version group when this
            /// is greater than 0.
            /// </summary>
            private int linkGroupId = -1;

            public string LinkComment
            {
                get { return linkComment; }
                set { linkComment = value; }
            }
            private string linkComment = string.Empty;

            public string MimeType
            {
                get { return mimeType; }
                set { mimeType = value; }
            }
            private string mimeType = string.Empty;

            public OPVolume Volume
            {
                get { return volume; }
                set { volume = value; }
            }
            /// <summary>
            /// Stays null unless it is set. Create reads Volume.Name when it makes a document, so
            /// document inputs must carry a volume.
            /// </summary>
            private OPVolume volume = null;

            public OPEntry Parent
            {
                get { return parent; }
                set { parent = value; }
            }
            /// <summary>
            /// Create reads Parent.Path from the input, so Parent must be set before a create call.
            /// The factory methods fill it only for documents, and only with Id and Name.
            /// </summary>
            private OPEntry parent = null;

            public string Owner
            {
                get { return owner; }
                set { owner = value; }
            }
            private string owner = string.Empty;

            /// <summary>
            /// The effective rights of the user on this entry
            /// </summary>
            public int EffectiveRight
            {
                get { return effectiveRight; }
                set { effectiveRight = value; }
            }
            private int effectiveRight;

            /// <summary>
            /// Create a folder by path if it does not exist, and recursively create missing ancestors along the path. 
            /// </summary>
            private static FolderInfo RecursiveCreateFolder(string path, WARepository repo)
            {
                // Trailing backslashes are trimmed, so "\A\B\" resolves as "\A\B", and both "\"
                // and "" resolve to the root folder. This empty-path case is where the recursion
                // stops.
                string real = path.TrimEnd(new char[] { '\\' });
                if (string.IsNullOrEmpty(real))
                {
                    return Folder.GetRootFolder(repo.Session);
                }
                try
                {
                    // An existing folder or record series is returned as it is. A shortcut to one
                    // of those resolves to its target folder. Any other existing entry falls
                    // through to the error 9002 thrown at the end.
                    EntryInfo entry = Entry.GetEntryInfo(real, repo.Session);
                    if (entry.EntryType == RepositoryAccess.EntryType.Folder || entry.EntryType == RepositoryAccess.EntryType.RecordSeries)
                    {
                        return (FolderInfo)entry;
                    }
                    if (entry.EntryType == RepositoryAccess.EntryType.Shortcut)
                    {
                        ShortcutInfo shortcut = (ShortcutInfo) entry;
                        if (shortcut.TargetType == RepositoryAccess.EntryType.Folder || shortcut.TargetType == RepositoryAccess.EntryType.RecordSeries)
                        {
                            return Folder.GetFolderInfo(shortcut.TargetId, repo.Session);
                        }
                    }
                }
                catch (ObnevioRepositoryException ex)
                {
                    // Only error 9001 is treated as "path does not exist" and leads to creation.
                    // Every other repository error is rethrown unchanged.
                    if (ex.ErrorCode == 9001) // folder does not exist
                    {
                        // The path is split at its last backslash. "\A\B" gives the parent "\A"
                        // and the name "B". "\A" gives an empty parent, which the recursive call
                        // resolves to the root. A path with no backslash uses "\" as its parent,
                        // which trims to the root as well.
                        int idx = real.LastIndexOf('\\');
                        string parent;
                        string folderName;
                        if (idx == -1)
                        {
                            parent = "\\";
                            folderName = real;
                        }
                        else
                        {
                            parent = real.Substring(0, idx);
                            folderName = real.Substring(idx + 1);
                        }

                        // recursive create for missing parents
                        FolderInfo parentFolder = RecursiveCreateFolder(parent, repo);

                        // The folder is created with EntryNameOption.None, so a name clash is not
                        // auto-renamed, and the missing folder keeps exactly the name taken from
                        // the path.
                        FolderInfo folder = new FolderInfo(repo.Session);
                        folder.Create(parentFolder, folderName, EntryNameOption.None);
                        // The created folder object is disposed, and the caller receives a
                        // freshly loaded folder for the same id.
                        int folderId = ((EntryInfo)folder).Id;
                        folder.Dispose();
                        return Folder.GetFolderInfo(folderId, repo.Session);
                    }
                    else
                    {
                        throw;
                    }
                }

                // Reached when the path exists but is neither a folder, a record series nor a
                // shortcut to one of those.
                throw new ObnevioRepositoryException(9002); // invalid entry, but not folder
            }

            /// <summary>
            /// Creates the specified OPEntry based on the input parameters and
            /// returns a new OPEntry.
            /// </summary>
            /// <param name="repo">The repository.</param>
            /// <param name="entry">The input parameters.</param>
            /// <returns></returns>
            public static OPEntry Create(OfficeIntegrationDocumentManager documentManager, WARepository repo,
                OPEntry entry, OPCreateEntryOptions options)
            {
                // With Recursive set, a missing parent path is created level by level. Without it,
                // the parent must already exist.
                bool recursive = (options & OPCreateEntryOptions.Recursive) == OPCreateEntryOptions.Recursive;
                EntryInfo realParent = null;

                // Tokens in the parent path are replaced first, using a context rooted at the root
                // folder and the session locale. The resolved path is what gets looked up or
                // created.
                TokenSubstituter substituter = new TokenSubstituter(repo.Session);
                substituter.RegisterSystemTokens();
                ITokenSubstitutionContext context =
                    TokenSubstituter.GetDefaultContext(Folder.GetRootFolder(repo.Session));
                string substitutedPath = substituter.SubstituteTokens(entry.Parent.Path, context, repo.SessionAdapter.GetSessionLocale());
                string name = entry.Name;
                if (recursive)
                {
                    realParent = RecursiveCreateFolder(substitutedPath, repo);
                }
                else
                {
                    realParent = EntryHelper.GetRealEntry(
                        Entry.GetEntryInfo(substitutedPath, repo.Session));
                }
                // The parent is cast to FolderInfo, so a resolved parent that is not a folder
                // throws here before anything is created.
                FolderInfo file = (FolderInfo)realParent;

                if (entry.EntryType == OPEntryType.Document)
                {
                    DocumentInfo doc = new DocumentInfo(repo.Session);
                    // AutoRename may change the requested name when it clashes, so the final name
                    // is copied back into the entry further down.
                    doc.Create(file, name, entry.Volume.Name, EntryNameOption.AutoRename);

                    // Create in classification level if needed (Import should always specify what class it would like to classify to)
                    if (entry.ClassificationLevel >= 0 &&
                        entry.ClassificationLevel != ((EntryInfo)doc).ClassificationLevel)
                    {
                        ((EntryInfo)doc).ClassificationLevel = entry.ClassificationLevel;
                    }
                    // The document is saved once with its name and classification, before any file
                    // information is attached.
                    doc.Save();

                    // NoElecFile skips setting the extension and MIME type, so the document is
                    // left without electronic file details.
                    if ((options & OPCreateEntryOptions.NoElecFile) != OPCreateEntryOptions.NoElecFile)
                    {
                        // Ok to attach the file.
                        doc.Extension = entry.Extension;
                        doc.MimeType = entry.MimeType;
                        doc.Save();
                    }

                    // The new document joins the given link group as the next version. For
                    // example, a MaxVersion of 3 makes it version 4, tagged with LinkComment.
                    if (entry.LinkGroupId > 0)
                    {
                        // Has extra Link Group info.
                        VersionGroup group = new VersionGroup(entry.LinkGroupId, repo.Session);
                        int max = group.MaxVersion;
                        group.SetDocumentVersion(((EntryInfo)doc).Id, max + 1, entry.LinkComment);
                        group.Save();
                    }

                    // The new document is registered with the document manager that the temp-lock
                    // check in OPEntrySecurity.Create also uses.
                    documentManager.AddDocument(repo, doc);

                    // Update with the right values.
                    entry.Path = ((EntryInfo)doc).Path;
                    // The input object itself is updated and returned. Parent.Id becomes the id of
                    // the resolved folder, which may be a folder just created from the path.
                    entry.Id = ((EntryInfo)doc).Id;
                    entry.Name = ((EntryInfo)doc).Name;
                    entry.Parent.Id = ((EntryInfo)file).Id;
                    entry.IsVersioned = doc.IsUnderVersionControl;
                    entry.EffectiveRight = OPEntrySecurity.GetEffectiveRights(((EntryInfo)doc).GetEffectiveRights());
                }

                // This is a separate test rather than an else. A Document entry never matches it,
                // because EntryType is not changed above.
                if (entry.EntryType == OPEntryType.Folder)
                {
                    // LF Create will throw errors if the folder already exists.
                    try
                    {
                        // An existing folder with the same name is reused and its classification
                        // is left as it is. Any exception from the lookup, not only "not found",
                        // leads to creating a new folder.
                        FolderInfo folderInfo = Folder.GetFolderInfo(file, name, repo.Session);
                        entry.Path = ((EntryInfo)folderInfo).Path;
                        entry.Id = ((EntryInfo)folderInfo).Id;
                        entry.Name = ((EntryInfo)folderInfo).Name;
                        entry.EffectiveRight = OPEntrySecurity.GetEffectiveRights(((EntryInfo)folderInfo).GetEffectiveRights());
                    }
                    catch
                    {
                        using (FolderInfo createdFolder = new FolderInfo(repo.Session))
                        {
                            // The folder is created with an empty volume argument and AutoRename,
                            // so its name may differ from the request. The final name is copied
                            // back below.
                            createdFolder.Create(file, name, "", EntryNameOption.AutoRename);
                            // Create in classification level if needed (Import should always specify what class it would like to classify to)
                            if (entry.ClassificationLevel != 0)
                            {
                                ((EntryInfo)createdFolder).ClassificationLevel = entry.ClassificationLevel;
                                createdFolder.Save();
                            }
                            entry.Path = ((EntryInfo)createdFolder).Path;
                            entry.Id = ((EntryInfo)createdFolder).Id;
                            entry.Name = ((EntryInfo)createdFolder).Name;
                            entry.EffectiveRight =
                                OPEntrySecurity.GetEffectiveRights(((EntryInfo)createdFolder).GetEffectiveRights());
                        }
                    }
                }

                // notify listing change
                NotifyListingChange(repo, ((EntryInfo)file).Id);

                return entry;
            }

            /// <summary>
            /// Broadcasts folder listing change message.
            /// </summary>
            /// <param name="repo">The repo.</param>
            /// <param name="folderId">The folder id.</param>
            private static void NotifyListingChange(WARepository repo, int folderId)
            {
                // Every failure is swallowed, so a notification problem never fails the create
                // call that triggered it.
                try
                {
                    // add to external message queue.
                    LongPollMessage message = new LongPollMessage()
                    {
                        Key = "FolderNotification",
                        Message = new Common.FolderNotification() { FolderId = folderId }
                    };
                    // The message always goes to the repository's long-poll queue. Local listeners
                    // for the web storage session also receive it, but only in WebAccess mode.
                    repo.GetLongPollMessageQueue().SendMessage(message);

                    // deliver to local long poll listeners (WA on .NET only)
                    if (OperationMode.Mode == Obnevio.WebAccess.Common.Util.Mode.WebAccess)
                    {
                        RwsLongPoll.SendMessage(repo.WebStorageSessionId, message);
                    }
                }
                catch (Exception)
                {
                    // unrelated function, do not break
                }
            }

            /// <summary>
            /// Creates an OPEntry for the entry with the given id.
            /// </summary>
            /// <param name="repo">The repository.</param>
            /// <param name="entryId">The entry id.</param>
            /// <returns></returns>
            public static OPEntry Create(WARepository repo, int entryId)
            {
                // Both the id and the path overloads load the entry and hand it to Create(repo,
                // EntryInfo), so they follow shortcuts in the same way.
                return Create(repo, Entry.GetEntryInfo(entryId, repo.Session));
            }

            public static OPEntry Create(WARepository repo, string entryPath)
            {
                return Create(repo, Entry.GetEntryInfo(entryPath, repo.Session));
            }

            /// <summary>
            /// Create an OPEntry from a LF Entry. This function follows Shortcuts
            /// and will create an OPEntry from the result.
            /// </summary>
            /// <param name="lfEntry"></param>
            /// <returns></returns>
            public static OPEntry Create(WARepository repo, EntryInfo lfEntry)
            {
                // Only documents, folders, record series and shortcuts fill the type-specific
                // fields. An entry of any other type comes back with default fields plus its owner
                // and rights.
                OPEntry entry = new OPEntry();
                if (lfEntry.EntryType == RepositoryAccess.EntryType.Document)
                {
                    DocumentInfo lfDoc = (DocumentInfo)lfEntry;
                    entry.EntryType = OPEntryType.Document;
                    entry.ClassificationLevel = lfEntry.ClassificationLevel;
                    entry.Comment = lfEntry.Comment;
                    entry.Extension = lfDoc.Extension;
                    entry.Id = lfEntry.Id;
                    entry.IsVersioned = lfDoc.IsUnderVersionControl;
                    VersionGroup group = lfDoc.TryGetVersionGroup();
                    if (group != null)
                    {
                        entry.LinkGroupId = group.Id;
                    }
                    string mime = lfDoc.MimeType;
                    entry.MimeType = mime;
                    entry.Name = lfEntry.Name;
                    // For documents, Parent carries only the containing folder's Id and Name. Its
                    // Path stays empty.
                    entry.Parent = new OPEntry();
                    try
                    {
                        FolderInfo parentFolder = (FolderInfo)lfDoc.GetParentFolder();
                        entry.Parent.Id = parentFolder.Id;
                        entry.Parent.Name = parentFolder.Name;
                    }
                    catch (Exception ex)
                    {
                        // If the parent folder cannot be read, the failure is logged at
                        // informational level, and Parent gets id 0 and an empty name instead of
                        // failing the whole call.
                        Logger.LogInformationalException(ex);
                        entry.parent.id = 0;
                        entry.parent.name = "";
                    }
                    entry.Path = lfEntry.Path;
                    entry.Volume = OPVolume.CreateVolume(lfDoc.VolumeName, repo);
                }

                if (lfEntry.EntryType == RepositoryAccess.EntryType.Folder || lfEntry.EntryType == RepositoryAccess.EntryType.RecordSeries)
                {
                    FolderInfo lfFolder = (FolderInfo)lfEntry;
                    entry.EntryType = OPEntryType.Folder;
                    entry.ClassificationLevel = lfEntry.ClassificationLevel;
                    entry.Comment = lfEntry.Comment;
                    entry.Id = lfEntry.Id;
                    entry.Name = lfEntry.Name;
                    // Folders get an empty Parent, so Parent.Id stays -1 for them.
                    entry.Parent = new OPEntry();
                    entry.Path = lfEntry.Path;
                    entry.Volume = OPVolume.CreateVolume(lfFolder.VolumeName, repo);
                }

                if (lfEntry.EntryType == RepositoryAccess.EntryType.Shortcut)
                {
                    // update info based on lfEntry instead
                    ShortcutInfo lfEntryShortcut = (ShortcutInfo)lfEntry;
                    // The result describes the target rather than the shortcut. A shortcut whose
                    // target is another shortcut is followed again by the same recursion.
                    return Create(repo, Entry.GetEntryInfo(lfEntryShortcut.TargetId, repo.Session));
                }

                // The owner's display name is looked up through the account name cache, using the
                // entry's owner SID.
                entry.Owner = AccountNameCache.Lookup(lfEntry.OwnerSid, repo);
                entry.EffectiveRight = OPEntrySecurity.GetEffectiveRights(lfEntry.GetEffectiveRights());

                return entry;
            }

            /// <summary>
            /// Moves an entry.
            /// </summary>
            /// <param name="repo"></param>
            /// <param name="origPath"></param>
            /// <param name="destPath"></param>
            /// <param name="newName"></param>
            /// <param name="options"></param>
            /// <returns></returns>
            public static OPEntry MoveEntryTo(WARepository repo, string origPath, string destPath, string newName,
                EntryNameOption options)
            {
                // The destination must be a folder path. After the move, the same EntryInfo object
                // is used to build the result, so it reflects the new location and name.
                EntryInfo entry = Entry.GetEntryInfo(origPath, repo.Session);
                FolderInfo dest = Folder.GetFolderInfo(destPath, repo.Session);
                entry.MoveTo(dest, newName, options);
                return OPEntry.Create(repo, entry);
            }

            /// <summary>
            /// Copies an entry.
            /// </summary>
            /// <param name="repo"></param>
            /// <param name="origPath"></param>
            /// <param name="destPath"></param>
            /// <param name="newName"></param>
            /// <param name="options"></param>
            /// <returns></returns>
            public static OPEntry CopyEntry(WARepository repo, string origPath, string destPath, string newName,
                EntryNameOption options)
            {
                // Record series are rejected before any copy happens. Documents, folders and other
                // types are passed on to CopyTo.
                EntryInfo info = Entry.GetEntryInfo(origPath, repo.Session);

                // Do not support copying record folders
                if (info.EntryType == RepositoryAccess.EntryType.RecordSeries)
                {
                    throw new Exception("Could not copy or move a record series.");
                }

                // The target path is built from destPath and newName. The value that CopyTo
                // returns is loaded as a fresh EntryInfo before it is converted.
                EntryInfo copied = Entry.GetEntryInfo(info.CopyTo(EntryPath.Make(destPath, newName), options),
                    repo.Session);

                return OPEntry.Create(repo, copied);
            }

        }

        #endregion

        #region OPColumnValue

        public class OPColumnValue
        {

            /// <summary>
            /// Default is one static instance shared by every caller, so changing its properties
            /// changes it for all users.
            /// </summary>
            public static OPColumnValue Default = new OPColumnValue() { Code = "", StringValue = "", rawValue = null };

            public object RawValue
            {
                get { return rawValue; }
                set
                {
                    // Only these simple types are kept. Any other value, such as a float, an enum,
                    // a Guid or an unsigned int, is stored as null, and so is null itself.
                    if (value is int || value is long || value is bool || value is string || value is DateTime ||
                        value is Int16 || value is byte || value is double || value is decimal)
                    {
                        rawValue = value;
                    }
                    else
                    {
                        rawValue = null;
                    }
                }
            }
            private object rawValue;

            public string StringValue
            {
                get { return strValue; }
                set { strValue = value; }
            }
            private string strValue;

            public string Code
            {
                get { return code; }
                set { code = value; }
            }
            private string code;
        }

        #endregion

        #region Version Control

        #region OPNewVersionOptions

        public class OPNewVersionOptions
        {
            public string Label
            {
                get { return label; }
                set { label = value; }
            }
            private string label;

            public string Comment
            {
                get { return comment; }
                set { comment = value; }
            }
            private string comment;
        }
        #endregion

        #endregion

        #region OPEntryListing
        public partial class OPEntryListing
        {
            // For WA window mode
            private int templateColor;
            /// <summary>
            /// Kept for window mode together with the template color above. They are set and read
            /// outside the code shown here.
            /// </summary>
            private int classificationLevel;
            private int id;
            // for thick client envelope
            private int templateId;

        }

        #endregion
    }
}
