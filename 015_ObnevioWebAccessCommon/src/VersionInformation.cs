/*
 * Collects the display data for one document version from an LFSO91Lib version object and flattens
 * it into an ordered list of strings for the client. The main constructor copies the version
 * number, creator, date and deletion state, the page counts, the electronic file details, a change
 * summary from VersioningManager.GetVersionChangesString and the joined labels.
 * GetChangeFlagsString turns a flag set into localized names, and ToStringList emits every field
 * at a fixed position. Signatures and SignatureCount start empty here;
 * VersioningManager.GetVersionHistories fills them in afterwards.
 */
using System;
using System.Collections.Generic;
using System.Web.SessionState;
using System.Web;
using Obnevio.WebAccess.Common.Util;
using System.Linq;
using LFSO91Lib;

namespace Obnevio.WebAccess.Common
{
    public partial class VersionInformation
    {
        public int VersionNumber;
        public string CreatorName;
        public DateTime CreateDate;
        public String Labels;
        public String Comment;
        public string Signatures;
        public String VersioningChangesString;
        public bool IsDeleted;
        public int SignatureCount;
        public int ImagePages;
        public int TextPages;
        public long HasEDocFile;
        public string EdocExt;

        /// <summary>
        /// Leaves the numeric fields at zero and the other strings null; only the signature fields
        /// get explicit empty values.
        /// </summary>
        public VersionInformation()
        {
            this.SignatureCount = 0;
            this.Signatures = "";
        }

        public VersionInformation(LFSO91Lib.ILFDocumentVersion version, VersionDiffStats diffStats, bool loadPages)
        {
            // A failure at any step stops the remaining assignments. For example, if ElectFile
            // throws, EdocExt and Comment stay null and HasEDocFile stays 0.
            try
            {
                this.VersionNumber = version.VersionNumber;
                this.CreatorName = version.CreatorName;
                this.CreateDate = version.CreateDate;
                this.IsDeleted = version.IsDeleted;
                if (loadPages)
                {
                    LFSO91Lib.ILFDocumentPageStats doc_pageStats = version.PageStats;
                    this.ImagePages = doc_pageStats.ImageCount;
                    this.TextPages = doc_pageStats.TextCount;
                }
                else
                {
                    // With loadPages false, PageStats is not read and both counts are reported as
                    // 1. GetVersionHistories passes false when a history has more than 50
                    // versions.
                    this.ImagePages = 1;
                    this.TextPages = 1;
                }

                LFSO91Lib.ILFElectFile edoc = version.ElectFile;
                bool isEmpty = edoc.IsEmpty;
                this.EdocExt = isEmpty ? string.Empty : edoc.Extension ;
                // Stored as 0 or 1 in a long, so ToStringList emits "0" or "1".
                this.HasEDocFile = isEmpty ? 0 : 1;

                this.VersioningChangesString = Common.VersioningManager.GetVersionChangesString(version);

                this.SignatureCount = 0;
                this.Signatures = "";

                this.Comment = version.Comment;
                // Label errors are caught separately so they do not undo the fields already set. A
                // throw before the next line leaves Labels null instead of empty.
                try
                {
                    LFSO91Lib.ILFCollection labels = version.Labels;
                    this.Labels = String.Empty;
                    if (labels.Count > 0)
                    {
                        // Each label is cast to a string and joined with ", ", giving for example
                        // "Draft, Final".
                        this.Labels = String.Join(", ", labels.Cast<String>().ToArray());
                    }
                    labels.Dispose();
                }
                catch (Exception) { }
            }
            catch (Exception) { }
        }

        public VersionInformation(LFSO91Lib.ILFDocumentVersion version, bool loadPages) : this(version, null, loadPages) { }

        /// <summary>
        /// Names are appended in a fixed order (pages, electronic file, text, annotations,
        /// metadata) whatever the bit order. For example, TEXT|PAGES gives the localized "Pages,
        /// Text". NONE returns "" early.
        /// </summary>
        public static string GetChangeFlagsString(VersioningChangeFlags flags)
        {
            List<string> flagList = new List<string>();

            if (flags == VersioningChangeFlags.NONE)
                return "";

            if ((flags & VersioningChangeFlags.PAGES) != 0)
                flagList.Add(Obnevio.WebAccess.Resources.StringTable.GetString("PAGES"));
            if ((flags & VersioningChangeFlags.EDOC) != 0)
                flagList.Add(Obnevio.WebAccess.Resources.StringTable.GetString("ELECTRONIC_FILE"));
            if ((flags & VersioningChangeFlags.TEXT) != 0)
                flagList.Add(Obnevio.WebAccess.Resources.StringTable.GetString("TEXT"));
            if ((flags & VersioningChangeFlags.ANNOTATIONS) != 0)
                flagList.Add(Obnevio.WebAccess.Resources.StringTable.GetString("ANNOTATIONS"));
            if ((flags & VersioningChangeFlags.METADATA) != 0)
                flagList.Add(Obnevio.WebAccess.Resources.StringTable.GetString("METADATA"));

            return String.Join(", ", flagList.ToArray());
        }

        /// <summary>
        /// Passes a null server, so labels and comment go out without HTML encoding.
        /// </summary>
        public List<string> ToStringList(HttpSessionState session)
        {
            return ToStringList(null, session);
        }

        /// <summary>
        /// Returns 14 entries by position: number, creator, date, labels, comment, signatures,
        /// changes, a constant "0", lowercase deleted flag, signature count, image pages, text
        /// pages, e-doc flag and extension. Inserting an entry shifts every later index. Only
        /// labels and comment are HTML-encoded, and only when a server is given.
        /// </summary>
        public List<string> ToStringList(HttpServerUtility server, HttpSessionState session)
        {
            List<string> stringList = new List<string>();

            stringList.Add(VersionNumber.ToString());
            stringList.Add(CreatorName);
            stringList.Add(DateTimeUtil.GetShortDateLongTimeString(CreateDate, session));
            if (server == null)
            {
                stringList.Add(Labels);
                stringList.Add(Comment);
            }
            else
            {
                stringList.Add(server.HtmlEncode(Labels));
                stringList.Add(server.HtmlEncode(Comment));
            }
            stringList.Add(Signatures);
            stringList.Add(VersioningChangesString);
            stringList.Add("0");
            stringList.Add(IsDeleted.ToString().ToLower());
            stringList.Add(SignatureCount.ToString());
            stringList.Add(ImagePages.ToString());
            stringList.Add(TextPages.ToString());
            stringList.Add(HasEDocFile.ToString());
            stringList.Add(EdocExt);

            return stringList;
        }
    }
}
