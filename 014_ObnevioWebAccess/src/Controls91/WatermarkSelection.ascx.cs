/*
 * Builds the data for a watermark selection dialog and writes it, as escaped JSON, into the
 * container element's dialog-data attribute during OnLoad. GetData resolves the repository,
 * falling back to the session's logged-in one. It then takes a watermark list from the session's
 * watermarks or, failing that, from the repository's optional watermarks. Next it adds tag
 * watermark data for either the single EntryId or the EntryIds set, and tag watermarks found on
 * those documents can remove the optional list again. The nested classes define the JSON shape,
 * and their property names become the keys.
 */
using System;
using System.Web.UI;
using System.Collections.Generic;
using System.Web.UI.HtmlControls;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using StringUtil = Obnevio.WebAccess.Common.StringUtil;

namespace Obnevio.WebAccess.Controls91
{
    public class WatermarkSelection : System.Web.UI.UserControl
    {
        /// <summary>
        /// Receives the serialized DialogData in its dialog-data attribute; OnLoad writes to it
        /// unconditionally, so a null container throws there and is logged and rethrown.
        /// </summary>
        protected HtmlGenericControl container;
        public string RepositoryName { get; set; }
        /// <summary>
        /// A non-zero EntryId takes priority: GetData then ignores EntryIds entirely.
        /// </summary>
        public int EntryId { get; set; }
        public int[] EntryIds { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                // JavaScriptSerializer keeps DialogData's lowercase property names as the JSON
                // keys, and the result passes through StringUtil.AngularEscape before it goes into
                // the attribute.
                container.Attributes["dialog-data"] = StringUtil.AngularEscape(new System.Web.Script.Serialization.JavaScriptSerializer().Serialize(GetData()));
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }

        private DialogData GetData()
        {
            DialogData data = new DialogData();
            try
            {
                // An empty RepositoryName is filled from the session's logged-in repository, and
                // the property keeps that value afterwards.
                if (string.IsNullOrEmpty(RepositoryName))
                {
                    var session = WebAccessSession.GetSessionObject(Page.Session);
                    RepositoryName = session.ConnectionManager.GetLoggedInRepositoryName();
                }

                WARepository repo = ConnectionManager.GetRepositoryHelper(Page.Session, RepositoryName);
                WatermarkCollection sessionWatermarks = repo.SessionAdapter.GetWatermarks();
                // Only the optional-watermark branch below sets this to true.
                data.optionalWatermarks = false;
                // Session watermarks win whenever there are any and the repository has watermarks;
                // each one becomes an entry with index -1, so none of them carries a definition
                // index.
                if (sessionWatermarks.Count > 0 && repo.HasWatermarks)
                {
                    List<WatermarkSelectionInfo> watermarks = new List<WatermarkSelectionInfo>();
                    foreach (string watermark in sessionWatermarks)
                    {
                        watermarks.Add(new WatermarkSelectionInfo(watermark, -1));
                    }
                    data.watermarks = watermarks.ToArray();
                }
                else if (repo.SessionAdapter.HasAllFeatureRights(FeatureRights.CanApplyWatermarks) && WatermarkDefinition.UseOptionalWatermark(repo))
                {
                    // Reached only when the user has the CanApplyWatermarks right and the
                    // repository uses optional watermarks.
                    var wmDef = WatermarkDefinition.GetOptionalWatermarks(repo);
                    if (wmDef.Count > 0)
                    {
                        List<WatermarkSelectionInfo> watermarks = new List<WatermarkSelectionInfo>();
                        // An empty-text entry at index -1 heads the list, so two definitions give
                        // the client three entries.
                        watermarks.Add(new WatermarkSelectionInfo("", -1));
                        foreach(var def in wmDef)
                            watermarks.Add(new WatermarkSelectionInfo(def.WatermarkText, def.WatermarkIndex));
                        data.watermarks = watermarks.ToArray();
                        data.optionalWatermarks = true;
                        // Unless this branch runs, optWmIndex stays at its default of 0.
                        data.optWmIndex = WatermarkDefinition.GetExportWatermark(repo, true);
                    }
                }

                // A single entry yields a Doc only if it is a document; any other entry type
                // leaves docData and tagData as empty arrays.
                if (EntryId != 0)
                {
                    EntryInfo entry = repo.OpenEntries.OpenEntry(EntryId, OpenOption.Normal);
                    List<int> tagIds = new List<int>();
                    List<Doc> ents = new List<Doc>();
                    List<Tag> tags = new List<Tag>();
                    if (entry.EntryType == EntryType.Document)
                    {
                        DocumentInfo doc = (DocumentInfo)entry;
                        TagWatermarkCollection tagWms = doc.GetTagWatermarks();
                        if (tagWms.Count > 0)
                        {
                            // Tag watermarks on the document remove the optional list, while
                            // session watermarks chosen above are kept.
                            if (data.optionalWatermarks)
                            {
                                data.watermarks = null;
                                data.optionalWatermarks = false;
                            }
                            
                            List<int> currTagIds = new List<int>(tagWms.Count);
                            List<int> currSelTagWmTagIds = new List<int>();
                            // isMandatory is fixed at true, so every tag id goes into both lists.
                            // For example, tags 5 and 9 give tagIds [5,9], selectedTagWatermark
                            // [5,9] and two Tag entries with required set to true.
                            foreach (TagWatermark tagWm in tagWms)
                            {
                                //only mandatory tag watermarks should be preselected.
                                bool isMandatory = true;
                                string tagComment = tagWm.Comment;
                                int tagId = tagWm.TagId;
                                tagIds.Add(tagId);
                                currTagIds.Add(tagId);
                                if (isMandatory)
                                {
                                    currSelTagWmTagIds.Add(tagId);
                                }

                                tags.Add(new Tag { text=tagComment, required = isMandatory, id=tagId});
                            }
                            ents.Add(new Doc { tagIds = currTagIds.ToArray(), name = doc.Name, selectedTagWatermark = currSelTagWmTagIds.ToArray(), id = doc.Id });
                        }
                        else
                        {
                            // A document without tag watermarks still appears, but its tagIds and
                            // selectedTagWatermark stay null.
                            ents.Add(new Doc { name = doc.Name, id = doc.Id });
                        }
                    }

                    data.docData = ents.ToArray();
                    data.tagData = tags.ToArray();
                }
                else if (EntryIds != null && EntryIds.Length > 0)
                {
                    // Holds one slot per entry, in EntryIds order. Slots for non-documents and for
                    // documents without tag watermarks stay null.
                    List<int>[] selTagIdsArr = new List<int>[EntryIds.Length];
                    bool isTagWmPresent = false;
                    // Set when any document in the set has no tag watermarks.
                    bool addedWatermarksNull = false;

                    for (int entryInd = 0; entryInd < EntryIds.Length; entryInd++)
                    {
                        int entryId = EntryIds[entryInd];
                        EntryInfo entry = repo.OpenEntries.OpenEntry(entryId, OpenOption.Normal);
                        if (entry.EntryType == EntryType.Document)
                        {
                            DocumentInfo doc = (DocumentInfo)repo.OpenEntries.OpenEntry(entryId, OpenOption.Normal);
                            TagWatermarkCollection tagWms = doc.GetTagWatermarks();
                            List<int> tagIds = new List<int>();
                            if (tagWms.Count > 0)
                            {
                                isTagWmPresent = true;

                                List<int> currTagIds = new List<int>(tagWms.Count);
                                List<int> currSelTagWmTagIds = new List<int>();
                                foreach (TagWatermark tagWm in tagWms)
                                {
                                    //only mandatory tag watermarks should be preselected.
                                    bool isMandatory = true;
                                    string tagComment = tagWm.Comment;
                                    int tagId = tagWm.TagId;
                                    tagIds.Add(tagId);
                                    currTagIds.Add(tagId);
                                    if (isMandatory)
                                    {
                                        currSelTagWmTagIds.Add(tagId);
                                    }
                                }
                                selTagIdsArr[entryInd] = currSelTagWmTagIds;
                            }
                            else
                            {
                                addedWatermarksNull = true;
                            }
                        }
                        //ignore if selected documents without watermark restriction are included.

                    }

                    // The optional list is dropped only when no document lacked tag watermarks,
                    // which includes the case where none of the entries is a document.
                    if (data.optionalWatermarks && !addedWatermarksNull)
                    {
                        data.watermarks = null;
                        data.optionalWatermarks = false;
                    }
                    // Stays null unless at least one document had tag watermarks. For example, ids
                    // [10, 11] where only 11 has tags 3 and 4 give [null, [3,4]].
                    if (isTagWmPresent)
                    {
                        data.multiSelectTagWatermarks = selTagIdsArr;
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions go to ErrorHandler.Standardize; if it returns, data is returned as
                // far as it had been filled.
                ErrorHandler.Standardize(e);
            }
            return data;
        }

        [Serializable]
        public class Doc
        {
            public int id { get; set; }
            public string name { get; set; }
            public int[] tagIds { get; set; }
            public int[] selectedTagWatermark { get; set; }
        }

        [Serializable]
        public class Tag
        {
            public string text { get; set; }
            public bool required { get; set; }
            public int id { get; set; }
        }
        /// <summary>
        /// Each property name here is a JSON key the client reads, so renaming one changes what the
        /// dialog receives.
        /// </summary>
        [Serializable]
        public class DialogData
        {
            public WatermarkSelectionInfo[] watermarks { get; set; }
            public bool optionalWatermarks { get; set; }
            public int optWmIndex { get; set; }
            public Doc[] docData { get; set; }
            public Tag[] tagData { get; set; }
            public List<int>[] multiSelectTagWatermarks { get; set; }
        }
    /// <summary>
    /// index is -1 for session watermarks and for the leading empty entry; otherwise it holds the
    /// optional definition's WatermarkIndex.
    /// </summary>
    [Serializable]
        public class WatermarkSelectionInfo
        {
            public WatermarkSelectionInfo(string text, int index)
            {
                this.text = text;
                this.index = index;
            }
            public string text { get; set; }
            public int index { get; set; }
        }
    }
}
