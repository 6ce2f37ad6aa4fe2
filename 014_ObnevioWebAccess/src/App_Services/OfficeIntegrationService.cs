/*
 * Defines the data shapes that an office integration web service exchanges, along with helpers
 * that fill them from repository objects. Static factories read BC.DocumentInfo, version and
 * entry-link data through the document's session and copy it into flat classes with public get/set
 * properties. GetEntryLinks builds link pairs, GetVersionList lists a version group, and
 * CreateVersionHistory walks versions newest first, attaching a change summary from
 * OPDocumentVersionDifferences.Create. The import, extraction and export classes pair token
 * strings with byte arrays, separate length values and HasMore flags, and hold no logic.
 * WordRectangle and WordLocationsReader decode a packed binary list of 16-bit rectangles and split
 * exact duplicate rectangles in half.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.IO;

using BC = Obnevio.RepositoryAccess;
using System.Data;
using Obnevio.WebAccess.Common;

using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using Obnevio.WebAccess;
using System.ComponentModel;

//Implement Web Service

namespace Obnevio.WebAccess.App_Services
{
    public partial class OfficeIntegrationService : System.Web.Services.WebService
    {
        public partial class ConnectionSettingsResult : OPResult
        {
            /// <summary>
            /// Pass-through to exportEmailLinkMode with no check on the string, so any value, null
            /// included, is stored and returned exactly as given.
            /// </summary>
            public string ExportEmailLinkMode
            {
                get { return exportEmailLinkMode; }
                set { exportEmailLinkMode = value; }
            }

            /// <summary>
            /// Pass-through to exportEmailSendCopy; setting it has no side effects.
            /// </summary>
            public bool ExportEmailSendCopy
            {
                get { return exportEmailSendCopy; }
                set { exportEmailSendCopy = value; }
            }
        }

        /// <summary>
        /// Result type that carries one string on top of OPResult. The constructors give an empty
        /// instance, an instance built from an exception, or one that passes true to OPResult and
        /// stores a value.
        /// </summary>
        public class OPStringResult : OPResult
        {
            public OPStringResult()
            {
            }

            /// <summary>
            /// Forwards the exception to the OPResult constructor and leaves Value as the empty
            /// string.
            /// </summary>
            public OPStringResult(Exception e) : base(e)
            {
            }

            /// <summary>
            /// Stores the value as given, so passing null makes Value return null despite the
            /// empty-string default.
            /// </summary>
            public OPStringResult(string value) : base(true)
            {
                this.stringValue = value;
            }

            /// <summary>
            /// Starts as String.Empty, so the parameterless and exception constructors both yield a
            /// non-null Value.
            /// </summary>
            private string stringValue = String.Empty;

            public string Value
            {
                get { return stringValue; }
                set { stringValue = value; }
            }
        }

        /// <summary>
        /// OP Link Type for document links
        /// </summary>
        public class OPEntryLinkType
        {
            /// <summary>
            /// Description of the type of link between two entries
            /// </summary>
            public string Description
            {
                get;
                set;
            }

            /// <summary>
            /// Name for the source entry
            /// </summary>
            public string SourceName
            {
                // GetEntryLinks fills this from the link type's SourceLabel, so it names the role
                // of the source side rather than a particular entry.
                get;
                set;
            }

            /// <summary>
            /// Name for the target
            /// </summary>
            public string TargetName
            {
                // Filled from the link type's TargetLabel, mirroring SourceName for the target
                // side.
                get;
                set;
            }
        }

        /// <summary>
        /// Class used to represent entry links when returning to OfficeIntegration
        /// </summary>
        public class OPEntryLink
        {
            /// <summary>
            /// A public parameterless constructor lets XmlSerializer create instances, and the
            /// object initializers in GetEntryLinks rely on it as well.
            /// </summary>
            public OPEntryLink()
            {
            }

            /// <summary>
            /// OPEntryLinkType that describes this link
            /// </summary>
            public OPEntryLinkType OPEntryLinkType
            {
                // GetEntryLinks builds a new OPEntryLinkType for each link, so two links of the
                // same type get separate but equal objects.
                get;
                set;
            }

            /// <summary>
            /// Source entry for the entry link
            /// </summary>
            public OPEntry Source
            {
                // Built by OPEntry.Create from the link's SourcePath, so the entry is resolved by
                // path at the moment the list is built.
                get;
                set;
            }

            /// <summary>
            /// Target entry for the entry link
            /// </summary>
            public OPEntry Target
            {
                // Resolved from TargetPath in the same way that Source is resolved from
                // SourcePath.
                get;
                set;
            }

            /// <summary>
            /// Description for the link instance
            /// </summary>
            public string Description
            {
                // Copied from the link instance and distinct from the type-level text in
                // OPEntryLinkType.Description.
                get;
                set;
            }

            /// <summary>
            /// Returning a list of OP entry links for this document
            /// </summary>
            public static List<OPEntryLink> GetEntryLinks(WARepository repo, BC.DocumentInfo doc)
            {
                // Stays empty when the document has no links; the order of the result follows
                // doc.GetEntryLinks().
                List<OPEntryLink> retVal = new List<OPEntryLink>();

                // Each iteration costs one link-type lookup and two OPEntry.Create calls, and
                // nothing is cached between links that share a type id.
                foreach (var currEntryLinkBase in doc.GetEntryLinks())
                {
                    // The direct cast throws InvalidCastException if an element is not an
                    // EntryLinkInfo, and that aborts the whole list rather than skipping the
                    // element.
                    var currEntryLink = (BC.EntryLinkInfo)currEntryLinkBase;
                    //Set up the OP Link Type
                    var linkType = BC.EntryLinkType.GetInfo(currEntryLink.EntryLinkTypeId, doc.Session);

                    // Only the two labels and the description of the type are carried over; the
                    // type id itself is not passed back to the caller.
                    OPEntryLinkType outLinkType = new OPEntryLinkType()
                    {
                        SourceName = linkType.SourceLabel,
                        TargetName = linkType.TargetLabel,
                        Description = linkType.Description
                    };


                    //Set up the actual OP Link Object
                    OPEntryLink outLink = new OPEntryLink()
                    {
                        OPEntryLinkType = outLinkType,
                        Source = OPEntry.Create(repo, currEntryLink.SourcePath),
                        // Document this link relates to from the originating document
                        Target = OPEntry.Create(repo, currEntryLink.TargetPath),
                        // The description defined on the entry link
                        Description = currEntryLink.Description
                    };

                    retVal.Add(outLink);
                }

                return retVal;
            }
        }

        /// <summary>
        /// Options holder for creating a version group; its one value is a free-text comment.
        /// </summary>
        public class OPNewVersionGroupOptions
        {
            public OPNewVersionGroupOptions()
            {

            }

            /// <summary>
            /// Stores the comment unchanged, null included.
            /// </summary>
            public OPNewVersionGroupOptions(string comment)
            {
                Comment = comment;
            }

            /// <summary>
            /// Unlike most string fields in this file, this one has no initializer, so an instance
            /// made by the parameterless constructor returns null from Comment.
            /// </summary>
            private string comment;

            public string Comment
            {
                get
                {
                    return comment;
                }
                set
                {
                    comment = value;
                }
            }
        }

        /// <summary>
        /// Flat row describing one member of a version group; GetVersionList produces one row per
        /// member.
        /// </summary>
        public class OPVersionGroup
        {
            public OPVersionGroup()
            {

            }

            public string Name
            {
                get; set;
            }

            public int Version
            {
                get; set;
            }

            public string Creator
            {
                get; set;
            }

            public DateTime CreationDate
            {
                get; set;
            }

            public string Path
            {
                get; set;
            }

            public int EntryId
            {
                get; set;
            }

            public string Notes
            {
                get; set;
            }

            public static IList<OPVersionGroup> GetVersionList(WARepository repo, int entryId)
            {
                // Returned as is, empty, when the document is not part of a version group or the
                // group has no Versions collection.
                List<OPVersionGroup> retVal = new List<OPVersionGroup>();
                // Looks up the document by id on the repository session; any exception from that
                // lookup is not caught here and reaches the caller.
                var info = BC.Document.GetDocumentInfo(entryId, repo.Session);

                var versionGroup = info.TryGetVersionGroup();

                // We only have results if the document is a part of a version group
                if(versionGroup != null && versionGroup.Versions != null)
                {
                   
                    // Each member is loaded again as a full document, so the method makes one
                    // GetDocumentInfo call per version plus the initial one. A three-version group
                    // costs four calls.
                    foreach (var versionEntry in versionGroup.Versions)
                    {
                        var currDoc = BC.Document.GetDocumentInfo(versionEntry.EntryId, repo.Session);

                        // Version and Notes come from the group entry, while name, id, creator,
                        // date and path come from the member document itself.
                        var opVG = new OPVersionGroup()
                        {
                            Name = currDoc.Name,
                            EntryId = currDoc.Id,
                            Version = versionEntry.Version,
                            Creator = currDoc.Creator,
                            CreationDate = currDoc.CreationTime,
                            Path = currDoc.Path,
                            Notes = versionEntry.Note
                        };

                        retVal.Add(opVG);

                    }
                }

                return retVal;
            }
        }

        /// <summary>
        /// Summary of what changed between two versions, expressed as OR-combined OPVersionChanges
        /// values.
        /// </summary>
        public class OPDocumentVersionDifferences
        {
            public OPDocumentVersionDifferences()
            {
            }

            /// <summary>
            /// Both numbers default to -1 and Create never assigns them, so instances built by
            /// Create report -1 here unless a caller sets them.
            /// </summary>
            int prevVersion = -1;
            int curVersion = -1;

            public int PrevVersionNumber
            {
                get { return prevVersion; }
                set { prevVersion = value; }
            }

            public int CurVersionNumber
            {
                get { return curVersion; }
                set { curVersion = value; }
            }
            /// <summary>
            /// Holds the enum's zero value until Create or a caller assigns it.
            /// </summary>
            OPVersionChanges changes;

            public OPVersionChanges Changes
            {
                get { return changes; }
                set { changes = value; }
            }

            /// <summary>
            /// Turns a repository difference report into flags: a category is set when any of its
            /// counters is positive or its boolean is true. A report with FieldChangedCount 2,
            /// PagesAdded 1 and EdocChanged true yields ElectFile, Fields and Page together. A null
            /// report returns an instance whose Changes is the zero value.
            /// </summary>
            public static OPDocumentVersionDifferences Create(BC.DocumentDifferenceReport stats)
            {
                if (stats == null)
                {
                    return new OPDocumentVersionDifferences();
                }

                // Starting from the zero value means a report with all counts at zero and both
                // booleans false gives the same Changes as a null report.
                OPVersionChanges changes = default(OPVersionChanges);
                // Added, changed and deleted annotations all collapse into a single Annotation
                // flag, and the counts themselves are not kept.
                if (stats.AnnotationAddedCount > 0 || stats.AnnotationChangedCount > 0 || stats.AnnotationDeletedCount > 0)
                {
                    changes |= OPVersionChanges.Annotation;
                }
                if (stats.EdocChanged)
                {
                    changes |= OPVersionChanges.ElectFile;
                }
                if (stats.FieldAddedCount > 0 || stats.FieldChangedCount > 0 || stats.FieldDeletedCount > 0)
                {
                    changes |= OPVersionChanges.Fields;
                }
                // Only added or deleted pages set Page; pages whose image or text changed are
                // reported by the separate Image and Text checks below.
                if (stats.PagesAdded > 0 || stats.PagesDeleted > 0)
                {
                    changes |= OPVersionChanges.Page;
                }
                if (stats.ImagePageChangedCount > 0)
                {
                    changes |= OPVersionChanges.Image;
                }
                if (stats.TextPageChangedCount > 0)
                {
                    changes |= OPVersionChanges.Text;
                }
                if (stats.TemplateChanged)
                {
                    changes |= OPVersionChanges.Templates;
                }

                // Only Changes is filled; the version numbers keep their -1 defaults.
                return new OPDocumentVersionDifferences
                {
                    Changes = changes
                };
            }
        }

        /// <summary>
        /// Flat description of one document version. Create builds it from a repository version,
        /// and CreateVersionHistory collects these objects into an OPVersionHistory.
        /// </summary>
        public class OPDocumentVersion
        {
            public OPDocumentVersion()
            {
            }

            /// <summary>
            /// With these defaults, an instance that was never filled reports version -1, empty
            /// strings and arrays, and DateTime.MinValue.
            /// </summary>
            int versionNumber = -1;
            string creator = String.Empty;
            string comment = String.Empty;
            string[] labels = new string[0];
            string[] signatures = new string[0];
            string extension = String.Empty;
            string creatorSid = String.Empty;
            DateTime creationDate = DateTime.MinValue;

            /// <summary>
            /// Statistic object for this version
            /// </summary>
            OPDocumentVersionDifferences diff;

            /// <summary>
            /// Create sets this from the version's own change report, and CreateVersionHistory may
            /// replace it when the nearest surviving predecessor is not the adjacent version.
            /// </summary>
            public OPDocumentVersionDifferences ChangeStat
            {
                get { return diff; }
                set { diff = value; }
            }

            /// <summary>
            /// The version number of this version.
            /// </summary>
            public int VersionNumber
            {
                get { return versionNumber; }
                set { versionNumber = value; }
            }

            /// <summary>
            /// The user that has crated this version of the document.
            /// </summary>
            public string Creator
            {
                get { return creator; }
                set { creator = value; }
            }

            /// <summary>
            /// The date and time that this version was created.
            /// </summary>
            public DateTime CreationDateTime
            {
                get { return creationDate; }
                set { creationDate = value; }
            }

            /// <summary>
            /// The comment that was provided by the user when creating this version of the document. If no comment is
            /// set, an empty string will be returned.
            /// </summary>
            public string Comment
            {
                get { return comment; }
                set { comment = value; }
            }

            /// <summary>
            /// The full labels of this version.
            /// </summary>
            public string[] Label
            {
                // Create fills this with each label of the repository version, in the order the
                // version lists them.
                get { return labels; }
                set { labels = value; }
            }

            /// <summary>
            /// The signatures of this version.
            /// </summary>
            public string[] Signatures
            {
                // Create stores each signature's Comments text here, one string per signature.
                get { return signatures; }
                set { signatures = value; }
            }

            /// <summary>
            /// The electronic document extension
            /// </summary>
            public string Extension
            {
                get { return extension; }
                set { extension = value; }
            }

            /// <summary>
            /// The SID of creator user
            /// </summary>
            public string CreatorSID
            {
                // Create stores CreatorSid.ToString(), so the text format is whatever that type's
                // ToString produces.
                get { return creatorSid; }
                set { creatorSid = value; }
            }


            /// <summary>
            /// Comparison for List.Sort that gives ascending version order: comparing 3 with 5
            /// yields -2, so 3 sorts first.
            /// </summary>
            private static int CompareVersion(BC.DocumentVersion v1, BC.DocumentVersion v2)
            {
                return v1.Version - v2.Version;
            }

            /// <summary>
            /// Builds the history newest first and skips expunged versions. For each remaining
            /// version it finds the nearest older non-expunged version. If that is the immediate
            /// predecessor, the version's own change report is kept; otherwise the document
            /// computes differences against that older version. With versions 1 to 4 and 3
            /// expunged, the result is 4, 2, 1, where 4 is compared with 2 through
            /// GetVersionDifferences.
            /// </summary>
            public static OPVersionHistory CreateVersionHistory(BC.DocumentInfo doc)
            {
                var versionHistory = doc.GetVersionHistory();

                //Parsing
                List<OPDocumentVersion> versionList = new List<OPDocumentVersion>(versionHistory.Count);

                // Each history item is cast to DocumentVersion, so an item of another type throws
                // InvalidCastException. Sorting this new list leaves versionHistory in its
                // original order.
                List<BC.DocumentVersion> docVersions = new List<BC.DocumentVersion>(versionHistory.Select(v => (BC.DocumentVersion)v));
                // Sorting ascending lets the loop below start at the highest index for the newest
                // version and scan lower indexes for predecessors.
                docVersions.Sort(CompareVersion);

                // Walking downward is what puts versionList in newest-first order.
                for (int i = docVersions.Count - 1; i >= 0; --i)
                {
                    BC.DocumentVersion v = docVersions[i];

                    // Expunged versions are left out of the result but are still stepped over
                    // while looking for a predecessor.
                    if (v.IsExpunged)
                    {
                        continue;
                    }

                    // prevVersion stays 0 when no older non-expunged version exists.
                    int j = i - 1;
                    int prevVersion = 0;
                    for (; j >= 0; --j)
                    {
                        BC.DocumentVersion prev = docVersions[j];
                        if (!prev.IsExpunged)
                        {
                            prevVersion = prev.Version;
                            break;
                        }
                    }

                    // Version 1 with nothing below it gives 0 == 0 and takes the sequential
                    // branch; version 5 whose nearest remaining predecessor is 3 takes this
                    // branch.
                    if ((v.Version - 1) != prevVersion)
                    {
                        // This version is not a sequential version of the previous version.
                        OPDocumentVersion operaVersion = OPDocumentVersion.Create(v);

                        BC.DocumentDifferenceReport stats = null;
                        // With prevVersion 0 there is nothing to compare against, so stats stays
                        // null. ChangeStat then becomes a difference with no flags, replacing the
                        // one Create derived from the version's own report.
                        if (prevVersion > 0)
                        {
                            stats = doc.GetVersionDifferences(v.Version, prevVersion);
                        }
                        operaVersion.ChangeStat = OPDocumentVersionDifferences.Create(stats);
                        versionList.Add(operaVersion);
                    }
                    else
                    {
                        // Adjacent predecessor: this keeps the ChangeStat that Create built from
                        // the version's ChangeReport.
                        versionList.Add(OPDocumentVersion.Create(v));
                    }
                }            

                // LatestVersionNumber comes from doc.CurrentVersion and is set independently of
                // the Versions array.
                return new OPVersionHistory { Versions = versionList.ToArray(), LatestVersionNumber = doc.CurrentVersion };
            }

            /// <summary>
            /// Copies a repository version into the flat type. Labels and signature comments become
            /// arrays, ChangeStat comes from the version's ChangeReport (a null report yields no
            /// flags), and CreatorSid is stored as text.
            /// </summary>
            public static OPDocumentVersion Create(BC.DocumentVersion lfVersion)
            {
                //Parsing Labels
                List<String> versionLabels = new List<string>();

                // Copies the labels into a new list, so the returned array is separate from the
                // repository's label collection.
                foreach (String docLabel in lfVersion.Labels)
                {
                    versionLabels.Add(docLabel);
                }

                //Parsing Signatures
                List<String> versionSignatures = new List<string>();

                foreach (BC.DocumentSignatureInfo sig in lfVersion.GetSignatures())
                {
                    versionSignatures.Add(sig.Comments);
                }

                return new OPDocumentVersion {Comment = lfVersion.Comment, Label = versionLabels.ToArray(), CreationDateTime = lfVersion.CreateDate, Creator = lfVersion.Creator, 
                    ChangeStat = OPDocumentVersionDifferences.Create(lfVersion.ChangeReport), Signatures = versionSignatures.ToArray(), VersionNumber = lfVersion.Version,
                    Extension = lfVersion.Extension, CreatorSID = lfVersion.CreatorSid.ToString()};
            }
        }

        /// <summary>
        /// Plain holder for version edits: a comment, labels to add, labels to remove and a
        /// SaveComment flag. Nothing in this class applies them.
        /// </summary>
        public class OPVersionDetails
        {
           /// <summary>
           /// Defaults to an empty string and empty arrays, so unset members read as empty rather
           /// than null.
           /// </summary>
           string comment = String.Empty;
           string[] addedLabels = new string[0];
           string[] deletedLabels = new string[0];
           bool saveComment;

           /// <summary>
           /// The comment of a version
           /// </summary>
            public String Comment
            {
                get { return comment; }
                set { comment = value; }
            }

            /// <summary>
            /// Entirely new labels
            /// </summary>
            public String[] AddedLabels
            {
                get { return addedLabels; }
                set { addedLabels = value; }
            }

            /// <summary>
            /// Labels that were removed from the previous version
            /// </summary>
            public String[] DeletedLabels
            {
                get { return deletedLabels; }
                set { deletedLabels = value; }
            }

            /// <summary>
            /// A flag for the Editor to save the comment on RevertVersion
            /// </summary>
            public bool SaveComment
            {
                get { return saveComment; }
                set { saveComment = value; }
            }
        }

        /// <summary>
        /// Sealed container that CreateVersionHistory returns: an array of versions plus the
        /// document's current version number.
        /// </summary>
        public sealed class OPVersionHistory
        {
            public OPVersionHistory()
            {
            }

            /// <summary>
            /// versions has no initializer, so an instance made by the parameterless constructor
            /// has a null Versions until it is assigned.
            /// </summary>
            OPDocumentVersion[] versions;
            int latestVersion;

            public OPDocumentVersion[] Versions
            {
                get { return versions; }
                set { versions = value; }
            }

            public int LatestVersionNumber
            {
                get
                {
                    return latestVersion;
                }
                set
                {
                    latestVersion = value;
                }
            }
        }

        //----- Word 8/9 Locations Helpers

        #region OPWordLocations

        struct WordRectangle
        {
            /// <summary>
            /// Stored as int. LoadFromStream fills them from unsigned 16-bit values, so read values
            /// range from 0 to 65535 and sums such as Right stay well inside int range.
            /// </summary>
            private int x;
            private int y;
            private int width;
            private int height;

            public int X
            {
                get { return x; }
                set { x = value; }
            }

            public int Y
            {
                get { return y; }
                set { y = value; }
            }

            public int Width
            {
                get { return width; }
                set { width = value; }
            }

            public int Height
            {
                get { return height; }
                set { height = value; }
            }


            /// <summary>
            /// Same as X; paired with Right, it gives a span that includes its start and excludes
            /// its end.
            /// </summary>
            public int Left
            {
                get { return x; }
            }

            // NOTE that this value is almost guaranteed to be one more than the apparent physical right of the line as
            // reported by Word. This is because Word reports the right edge as x+width-1 (x+width =
            // physical character location caused by mysterious offset that Word uses) and behaves incorrectly
            // in certain cases (such as causing characters to be rendered on the next line when clicking on them in Word).
            public int Right
            {
                // Example: X 10 and Width 5 give 15.
                get { return x + width; }
            }

            public int Top
            {
                get { return y; }
            }

            public int Bottom
            {
                // Excludes the end like Right does: Y 20 and Height 8 give 28.
                get { return y + height; }
            }

            public WordRectangle(int x, int y, int width, int height)
            {
                this.x = x;
                this.y = y;
                this.width = width;
                this.height = height;
            }

            /// <summary>
            /// Field-by-field equality; LoadFromStream uses it to find exact duplicate rectangles.
            /// </summary>
            public static bool operator ==(WordRectangle a, WordRectangle b)
            {
                return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height;
            }

            public static bool operator !=(WordRectangle a, WordRectangle b)
            {
                // Written as the exact negation of ==, so the two operators always agree.
                return a.x != b.x || a.y != b.y || a.width != b.width || a.height != b.height;
            }

            public override bool Equals(object obj)
            {
                // A null argument or a boxed value of another type returns false before the cast,
                // so the unboxing here cannot throw.
                if (!(obj is WordRectangle)) return false;
                return this == (WordRectangle)obj;
            }

            public override int GetHashCode()
            {
                // Equal rectangles always hash alike because every field enters the XOR; for (1,
                // 1, 1, 1) the value is 1 ^ 16 ^ 256 ^ 4096 = 4369.
                return this.x ^ (this.y << 4) ^ (this.width << 8) ^ (this.height << 12);
            }

            // Results look like '(left, top, right, bottom)'
            public override string ToString()
            {
                // Invariant culture keeps digits and separators fixed regardless of the server
                // locale. X 10, Y 20, Width 5 and Height 8 give the text (10, 20, 15, 28).
                return String.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2}, {3})",
                    this.Left, this.Top, this.Right, this.Bottom);
            }
        }

        /// <summary>
        /// Reads the whole location stream in the constructor, then hands out rectangles one at a
        /// time through Read until EndOfStream is true.
        /// </summary>
        private class WordLocationsReader
        {
            /// <summary>
            /// Index of the next rectangle Read returns; it only moves forward.
            /// </summary>
            private int pos = 0;
            private WordRectangle[] locations;

            public bool EndOfStream
            {
                // Checking equality is enough because Read tests this before incrementing, so pos
                // never passes Length.
                get { return pos == locations.Length; }
            }

            public WordLocationsReader(System.IO.Stream dataStream)
            {
                // The stream is fully consumed before the constructor returns, and disposing the
                // BinaryReader closes it as well.
                LoadFromStream(dataStream);
            }

            private void LoadFromStream(System.IO.Stream input)
            {
                // Each record is 8 bytes, and integer division drops any leftover bytes: a 20-byte
                // stream yields 2 rectangles. Reading Length requires a stream that supports
                // seeking.
                locations = new WordRectangle[input.Length / 8];

                // Disposing the BinaryReader also closes the input stream that the caller passed
                // in.
                using (BinaryReader br = new BinaryReader(input))
                {
                    for (int i = 0; i < locations.Length; i++)
                    {
                        // BinaryReader reads little-endian unsigned 16-bit values, in the order X,
                        // Y, Width, Height.
                        locations[i].X = br.ReadUInt16();
                        locations[i].Y = br.ReadUInt16();
                        locations[i].Width = br.ReadUInt16();
                        locations[i].Height = br.ReadUInt16();
                    }
                }

                // Fix for bug in Word 2003 -- any time a rectangle occurs twice, it is because
                // it overlaps another rectangle with the width greater than the other rectangle's width.

                for (int i = 0; i < locations.Length; i++)
                {
                    // Every pair is compared once, so the duplicate scan is quadratic in the
                    // number of rectangles.
                    for (int j = i + 1; j < locations.Length; j++)
                    {
                        // Only exact matches via the == operator count; rectangles that merely
                        // overlap are left unchanged.
                        if (locations[i] == locations[j])
                        {
                            // Take care of overlapping cells by subtracting half the overlap from each and failing back to something that at least isn't crashing.
                            int width_i = locations[i].Width;
                            int width_j = locations[j].Width;
                            // For exact duplicates, Right of one minus Left of the other equals
                            // the width, so each copy keeps half. Two copies at X 100 with Width
                            // 40 become X 100 Width 20 and X 120 Width 20. With Width 41 both
                            // halves get 21, so they share one column.
                            int consumedWidth = (locations[i].Right - locations[j].Left)/2;
                            if (width_i - consumedWidth >= 0)
                                width_i -= consumedWidth;
                            if (width_j - consumedWidth >= 0)
                                width_j -= consumedWidth;

                            // The first copy keeps its X and shrinks; the second moves right by
                            // the same amount, so the two halves sit side by side.
                            locations[i].Width = width_i;
                            locations[j].X += consumedWidth;
                            locations[j].Width = width_j;
                        }
                    }
                }
            }

            public WordRectangle Read()
            {
                // Reading past the last rectangle throws EndOfStreamException instead of returning
                // a default rectangle.
                if (EndOfStream)
                    throw new EndOfStreamException();

                // Returns a copy of the struct, so changes the caller makes do not alter the
                // stored array.
                return locations[pos++];
            }
        }
        #endregion

        #region Document Import Types

        /// <summary>
        /// Carrier for one piece of a document import: a token, bytes, a length value, a
        /// HasMoreData flag and an int file type. DataLength is stored separately from Data.Length,
        /// and nothing here keeps the two in step.
        /// </summary>
        public class OPDocImportData
        {
            bool hasMoreData;
            int dataLength;
            /// <summary>
            /// The token and data default to empty values rather than null, so an unset instance
            /// reads as an empty payload.
            /// </summary>
            string docToken = string.Empty;
            byte[] data = new byte[0];
            int fileType;

            public String DocToken
            {
                get
                {
                    return docToken;
                }
                set
                {
                    docToken = value;
                }
            }

            public int DataLength
            {
                get
                {
                    return dataLength;
                }
                set
                {
                    dataLength = value;
                }
            }

            public byte[] Data
            {
                get
                {
                    return data;
                }
                set
                {
                    data = value;
                }
            }

            public bool HasMoreData
            {
                get { return hasMoreData; }
                set { hasMoreData = value; }
            }

            public int FileType
            {
                get
                {
                    return fileType;
                }
                set
                {
                    fileType = value;
                }
            }
        }

        /// <summary>
        /// Import result that adds a token and an IsImage flag to OPResult; IsImage is false unless
        /// set.
        /// </summary>
        public class OPDocImportResult : OPResult
        {
            public OPDocImportResult()
            {
            }

            /// <summary>
            /// Forwards the exception to OPResult and leaves DocToken empty and IsImage false.
            /// </summary>
            public OPDocImportResult(Exception ex)
                : base(ex)
            {
            }

            string docToken = String.Empty;

            public string DocToken
            {
                get { return docToken; }
                set { docToken = value; }
            }

            bool isImage;

            public bool IsImage
            {
                get
                {
                    return isImage;
                }
                set
                {
                    isImage = value;
                }
            }
        }

        /// <summary>
        /// Carries two independent payloads side by side, text and locations, each with its own
        /// token, bytes, length and more-data flag. Either flag can be false while the other is
        /// still true.
        /// </summary>
        public class OPOCRedDocImportData
        {
            bool hasMoreTxt;
            bool hasMoreLoc;
            int txtLength;
            int locLength;
            string txtToken = string.Empty;
            string locToken = string.Empty;
            byte[] txtData = new byte[0];
            byte[] locData = new byte[0];

            public string TextToken
            {
                get
                {
                    return txtToken;
                }
                set
                {
                    txtToken = value;
                }
            }

            public string LocationToken
            {
                get
                {
                    return locToken;
                }
                set
                {
                    locToken = value;
                }
            }

            public bool HasMoreText
            {
                get
                {
                    return hasMoreTxt;
                }
                set
                {
                    hasMoreTxt = value;
                }
            }

            public bool HasMoreLocation
            {
                get
                {
                    return hasMoreLoc;
                }
                set
                {
                    hasMoreLoc = value;
                }
            }

            public byte[] TextData
            {
                get
                {
                    return txtData;
                }
                set
                {
                    txtData = value;
                }
            }

            public byte[] LocationData
            {
                get
                {
                    return locData;
                }
                set
                {
                    locData = value;
                }
            }

            public int TextLength
            {
                get
                {
                    return txtLength;
                }
                set
                {
                    txtLength = value;
                }
            }

            public int LocationLength
            {
                get
                {
                    return locLength;
                }
                set
                {
                    locLength = value;
                }
            }
        }

        /// <summary>
        /// Result pairing the text token and the location token; both start as empty strings.
        /// </summary>
        public class OPOCRedDocImportResult : OPResult
        {
            string txtToken = string.Empty;
            string locToken = string.Empty;

            public string TextToken
            {
                get { return txtToken; }
                set { txtToken = value; }
            }

            public string LocationToken
            {
                get { return locToken; }
                set { locToken = value; }
            }

            public OPOCRedDocImportResult()
            {
            }

            public OPOCRedDocImportResult(Exception ex)
                : base(ex)
            {
            }
        }

        /// <summary>
        /// Options and payload for a PDF import: bytes with their token and length, a password,
        /// flags choosing what to import, and rendering settings.
        /// </summary>
        public class OPPDFImportData
        {
            public OPPDFImportData()
            {
            }

            bool hasMorePdf;
            int pdfLength;
            string pdfToken = String.Empty;
            byte[] pdfData = new byte[0];
            /// <summary>
            /// The password starts empty and every option flag starts false.
            /// </summary>
            string password = string.Empty;
            bool importPDFPages;
            bool importPDFEdoc;
            bool importText;
            bool convertPDFAnnots;
            bool includePDFAnnots;
            bool monochrome;
            /// <summary>
            /// Resolution is the only option with a non-zero default, 300.
            /// </summary>
            int resolution = 300;

            public string PDFToken
            {
                get { return pdfToken; }
                set { pdfToken = value; }
            }

            public bool HasMorePDF
            {
                get
                {
                    return hasMorePdf;
                }
                set
                {
                    hasMorePdf = value;
                }
            }

            public byte[] PDFData
            {
                get
                {
                    return pdfData;
                }
                set
                {
                    pdfData = value;
                }
            }

            public int PDFLength
            {
                get
                {
                    return pdfLength;
                }
                set
                {
                    pdfLength = value;
                }
            }

            public string Password
            {
                get
                {
                    return password;
                }
                set
                {
                    password = value;
                }
            }

            public bool ImportPDFPages
            {
                get
                {
                    return importPDFPages;
                }
                set
                {
                    importPDFPages = value;
                }
            }

            public bool ImportPDFEdoc
            {
                get
                {
                    return importPDFEdoc;
                }
                set
                {
                    importPDFEdoc = value;
                }
            }

            public bool ImportText
            {
                get
                {
                    return importText;
                }
                set
                {
                    importText = value;
                }
            }

            public bool ConvertPDFAnnots
            {
                get
                {
                    return convertPDFAnnots;
                }
                set
                {
                    convertPDFAnnots = value;
                }
            }

            public bool IncludePDFAnnots
            {
                get
                {
                    return includePDFAnnots;
                }
                set
                {
                    includePDFAnnots = value;
                }
            }

            public bool Monochrome
            {
                get
                {
                    return monochrome;
                }
                set
                {
                    monochrome = value;
                }
            }

            public int Resolution
            {
                get
                {
                    return resolution;
                }
                set
                {
                    resolution = value;
                }
            }
        }

        /// <summary>
        /// Adds a PDF token to OPResult; the token is empty by default.
        /// </summary>
        public class OPPDFImportResult : OPResult
        {
            public OPPDFImportResult()
            {
            }

            public OPPDFImportResult(Exception ex)
                : base(ex)
            {
            }

            string pdfToken = String.Empty;

            public string PDFToken
            {
                get { return pdfToken; }
                set { pdfToken = value; }
            }
        }

        /// <summary>
        /// Carries an electronic file and its text as two separate payloads, each with its own
        /// token, bytes, length and more-data flag, plus an extension and the HasText and
        /// AutoGenerateText flags.
        /// </summary>
        public class OPElectDocImportData
        {
            public OPElectDocImportData()
            {
            }

            bool hasMoreTextData;
            bool hasMoreElecData;
            bool hasText;
            int textLength;
            int electLength;
            bool autoGenerateText;
            string electToken = string.Empty;
            string textToken = string.Empty;
            byte[] data = new byte[0];
            byte[] textData = new byte[0];
            string extension = string.Empty;

            public string Extension
            {
                get
                {
                    return extension;
                }
                set
                {
                   extension = value;
                }
            }

            public bool AutoGenerateText
            {
                get
                {
                    return autoGenerateText;
                }
                set
                {
                    autoGenerateText = value;
                }
            }

            public string ElectFileToken
            {
                get { return electToken; }
                set { electToken = value; }
            }

            public String TextToken
            {
                get { return textToken; }
                set { textToken = value; }
            }

            public byte[] TextData
            {
                get
                {
                    return textData;
                }
                set
                {
                    textData = value;
                }
            }

            public int TextLength
            {
                get
                {
                    return textLength;
                }
                set
                {
                    textLength = value;
                }
            }

            /// <summary>
            /// Backed by electLength; it pairs with Data the way TextLength pairs with TextData.
            /// </summary>
            public int ElectDadaLength
            {
                get
                {
                    return electLength;
                }
                set
                {
                    electLength = value;
                }
            }

            public byte[] Data
            {
                get
                {
                    return data;
                }
                set
                {
                    data = value;
                }
            }

            public bool HasText
            {
                get { return hasText; }
                set { hasText = value; }
            }

            public bool HasMoreText
            {
                get { return hasMoreTextData; }
                set { hasMoreTextData = value; }
            }

            public bool HasMoreElect
            {
                get { return hasMoreElecData; }
                set { hasMoreElecData = value; }
            }
        }

        /// <summary>
        /// Text for one page number, sent with its own token, bytes, length and more-text flag,
        /// plus a LastPage flag.
        /// </summary>
        public class OPTextPageImportData
        {
            public OPTextPageImportData()
            {
            }

            bool hasMoreTextData;
            int textLength;
            string textToken = string.Empty;
            byte[] textData = new byte[0];
            /// <summary>
            /// PageNumber defaults to 0 and LastPage to false until they are set.
            /// </summary>
            int pageNumber;
            bool lastPage;

            public int PageNumber
            {
                get
                {
                    return pageNumber;
                }
                set
                {
                    pageNumber = value;
                }
            }

            public bool LastPage
            {
                get
                {
                    return lastPage;
                }
                set
                {
                    lastPage = value;
                }
            }

            public string TextToken
            {
                get { return textToken; }
                set { textToken = value; }
            }

            public byte[] TextData
            {
                get
                {
                    return textData;
                }
                set
                {
                    textData = value;
                }
            }

            public int TextLength
            {
                get
                {
                    return textLength;
                }
                set
                {
                    textLength = value;
                }
            }

            public bool HasMoreText
            {
                get { return hasMoreTextData; }
                set { hasMoreTextData = value; }
            }
        }

        /// <summary>
        /// Result holding both tokens of an electronic-document import; either one stays empty if
        /// it is not set.
        /// </summary>
        public class OPElectImportResult : OPResult
        {
            public OPElectImportResult()
            {
            }

            public OPElectImportResult(Exception ex)
                : base(ex)
            {
            }

            string electToken = String.Empty;
            string textToken = String.Empty;

            public string ElectFileToken
            {
                get { return electToken; }
                set { electToken = value; }
            }

            public String TextToken
            {
                get { return textToken; }
                set { textToken = value; }
            }
        }

        /// <summary>
        /// Result holding only a text token, empty by default.
        /// </summary>
        public class OPTextPageImportResult : OPResult
        {
            public OPTextPageImportResult()
            {
            }

            public OPTextPageImportResult(Exception ex)
                : base(ex)
            {
            }

            string textToken = string.Empty;

            public String TextToken
            {
                get { return textToken; }
                set { textToken = value; }
            }
        }

        /// <summary>
        /// File import payload with two tokens, ImportToken and FileToken, alongside the file name,
        /// MIME type, a length value and the bytes.
        /// </summary>
        public class OPFileImportData
        {
            public OPFileImportData()
            {
            }

            string importToken = String.Empty;
            bool hasMoreData;
            string fileName = String.Empty;
            string mimeType = String.Empty;
            string fileToken = String.Empty;
            int fileLength;
            byte[] data = new byte[0];

            public string ImportToken
            {
                get { return importToken; }
                set { importToken = value; }
            }

            public string FileToken
            {
                get { return fileToken; }
                set { fileToken = value; }
            }

            public String FileName
            {
                get { return fileName; }
                set { fileName = value; }
            }

            public String MimeType
            {
                get { return mimeType; }
                set { mimeType = value; }
            }

            public int DataLength
            {
                get
                {
                    return fileLength;
                }
                set
                {
                    fileLength = value;
                }
            }

            public byte[] Data
            {
                get
                {
                    return data;
                }
                set
                {
                    data = value;
                }
            }

            public bool HasMoreData
            {
                get { return hasMoreData; }
                set { hasMoreData = value; }
            }
        }

        /// <summary>
        /// Result holding only a file token, empty by default.
        /// </summary>
        public class OPFileImportResult : OPResult
        {
            public OPFileImportResult()
            {
            }

            public OPFileImportResult(Exception ex)
                : base(ex)
            {
            }

            string fileToken = String.Empty;

            public string FileToken
            {
                get { return fileToken; }
                set { fileToken = value; }
            }
        }

        /// <summary>
        /// The [Serializable] attribute lets runtime serializers handle this status object; for
        /// those serializers, the OPResult base must be serializable too.
        /// </summary>
        [Serializable]
        public class OPFileImportStatus : OPResult
        {
            public OPFileImportStatus()
            {
            }

            public OPFileImportStatus(Exception ex)
                : base(ex)
            {
            }

            string fileToken = String.Empty;
            /// <summary>
            /// Percentage starts at -1, so an unset value can be told apart from 0; IsComplete
            /// starts false and ErrorMessage empty.
            /// </summary>
            int percentage = -1;
            bool isComplete;
            string errorMessage = String.Empty;

            public string FileToken
            {
                get { return fileToken; }
                set { fileToken = value; }
            }

            public int Percentage
            {
                get
                {
                    return percentage;
                }
                set
                {
                    percentage = value;
                }
            }

            public bool IsComplete
            {
                get
                {
                    return isComplete;
                }
                set
                {
                    isComplete = value;
                }
            }

            public string ErrorMessage
            {
                get
                {
                    return errorMessage;
                }
                set
                {
                    errorMessage = value;
                }
            }
        }

        #endregion

        #region Text & Location reading helpers

        /// <summary>
        /// Text payload for extraction, with the same token, bytes, length and flag layout as the
        /// text half of OPElectDocImportData.
        /// </summary>
        public class OPTextExtractionData
        {
            bool hasMoreTextData;
            bool hasText;
            string textToken = string.Empty;
            byte[] textData = new byte[0];
            int textLength;

            public string TextToken
            {
                get
                {
                    return textToken;
                }
                set
                {
                    textToken = value;
                }
            }
            public byte[] TextData
            {
                get
                {
                    return textData;
                }
                set
                {
                    textData = value;
                }
            }
            public int TextLength
            {
                get
                {
                    return textLength;
                }
                set
                {
                    textLength = value;
                }
            }
            public bool HasText
            {
                get { return hasText; }
                set { hasText = value; }
            }

            public bool HasMoreText
            {
                get { return hasMoreTextData; }
                set { hasMoreTextData = value; }
            }
        }
        /// <summary>
        /// Result holding the text token of an extraction.
        /// </summary>
        public class OPTextExtractionResult : OPResult
        {
            public OPTextExtractionResult()
            {
            }

            public OPTextExtractionResult(Exception ex)
                : base(ex)
            {
            }

            string textToken = String.Empty;

            public string TextToken
            {
                get { return textToken; }
                set { textToken = value; }
            }

        }

        #endregion

        #region Electronic Document/Document Image Export Classes
        /// <summary>
        /// Range request for exporting an electronic document. Start and End are long values, so
        /// offsets above int.MaxValue fit, and a token string travels with them.
        /// </summary>
        public class OPElectDocExportRange
        {
            long start;
            long end;
            string token = string.Empty;

            public string Token
            {
                get
                {
                    return token;
                }
                set
                {
                    token = value;
                }
            }
            public long Start
            {
                get
                {
                    return start;
                }
                set
                {
                    start = value;
                }
            }
            public long End
            {
                get
                {
                    return end;
                }
                set
                {
                    end = value;
                }
            }
        }

        /// <summary>
        /// Range request for document images: a page cursor that starts at CurrentPageId 1,
        /// NextPageId 2 and PageLeft 1, plus long byte offsets and a token.
        /// </summary>
        public class OPDocImagesExportRange
        {
            long start;
            long end;
            int curPageId = 1;
            int nextPageId = 2;
            int pageLeft = 1;
            string token = string.Empty;

            public int CurrentPageId
            {
                get
                {
                    return curPageId;
                }
                set
                {
                    curPageId = value;
                }
            }
            public int NextPageId
            {
                get
                {
                    return nextPageId;
                }
                set
                {
                    nextPageId = value;
                }
            }
            public int PageLeft
            {
                get
                {
                    return pageLeft;
                }
                set
                {
                    pageLeft = value;
                }
            }
            public string Token
            {
                get
                {
                    return token;
                }
                set
                {
                    token = value;
                }
            }
            public long Start
            {
                get
                {
                    return start;
                }
                set
                {
                    start = value;
                }
            }
            public long End
            {
                get
                {
                    return end;
                }
                set
                {
                    end = value;
                }
            }
        }

        /// <summary>
        /// Export result carrying the bytes of a range, a token, a long Size and an extension, all
        /// empty or zero by default.
        /// </summary>
        public class OPExportResult : OPResult
        {
            byte[] rangeData = new byte[0];
            string token = string.Empty;
            long size;
            string extension = string.Empty;

            public OPExportResult()
            {
            }

            /// <summary>
            /// Forwards the exception to OPResult and keeps the empty defaults for the range data,
            /// token and extension.
            /// </summary>
            public OPExportResult(Exception ex)
                : base(ex)
            {
            }

            public byte[] RangeData
            {
                get
                {
                    return rangeData;
                }
                set
                {
                    rangeData = value;
                }
            }
            public string Token
            {
                get
                {
                    return token;
                }
                set
                {
                    token = value;
                }
            }

            public long Size
            {
                get
                {
                    return size;
                }
                set
                {
                    size = value;
                }
            }

            public string Extension
            {
                get
                {
                    return extension;
                }
                set
                {
                    extension = value;
                }
            }
        }

        public partial class OPDocImagesExportResult : OPResult
        {
            /// <summary>
            /// Defaults differ from OPDocImagesExportRange: NextPageId starts at 1 here but at 2
            /// there, while PageLeft starts at 1 in both.
            /// </summary>
            byte[] rangeData = new byte[0];
            long size;
            int nextPageId = 1;
            int pageLeft = 1;
            string token = string.Empty;

            public OPDocImagesExportResult()
            {
            }


            public OPDocImagesExportResult(Exception ex)
                : base(ex)
            {
            }

            public int NextPageId
            {
                get
                {
                    return nextPageId;
                }
                set
                {
                    nextPageId = value;
                }
            }

            public int PageLeft
            {
                get
                {
                    return pageLeft;
                }
                set
                {
                    pageLeft = value;
                }
            }

            public byte[] RangeData
            {
                get
                {
                    return rangeData;
                }
                set
                {
                    rangeData = value;
                }
            }
        }
        #endregion
    }
}
