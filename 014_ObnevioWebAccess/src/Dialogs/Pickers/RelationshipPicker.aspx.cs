/*
 * Lists the relationship types of the logged-in repository for a picker dialog. Each entry link
 * type yields one choice for its source label and, when the labels differ, a second for its target
 * label. The array of choices is stored under relationshipInfo in the dialog data before the base
 * load runs.
 */
using Obnevio.DocumentServices;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.WebAccess.Dialogs.Pickers
{
    /// <summary>
    ///  SELECT_RELATIONSHIP
    /// </summary>
    public partial class RelationshipPicker : AngularDialog
    {
        /// <summary>
        /// One picker choice; id is a direction letter followed by the link type id.
        /// </summary>
        public struct RelationshipStruct
        {
            public string id;
            public string name;
        }

        public AngularMasterDialog Master
        {
            get
            {
                return (AngularMasterDialog)base.Master;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                IDictionary<string, object> serializedDialogData = new Dictionary<string, object>();

                var linkTypes = EntryLinkType.EnumAll(WebAccessSession.GetSessionObject(Page.Session).ConnectionManager.GetLoggedInRepository().Session);
                // ToArray runs the lazy SelectMany at once, so every link type is read before
                // linkTypes is closed below.
                serializedDialogData["relationshipInfo"] = linkTypes.SelectMany(eli =>
                    {
                        var relationships = new List<RelationshipStruct>
                        {
                            new RelationshipStruct
                            {
                                // A char plus a string concatenates, so a link type with Id 7
                                // gives S7 here and D7 for its target label.
                                id = 'S' + eli.Id.ToString(),
                                name = eli.SourceLabel
                            }
                        };
                        if (eli.SourceLabel != eli.TargetLabel)
                        {
                            relationships.Add(new RelationshipStruct
                            {
                                id = 'D' + eli.Id.ToString(),
                                name = eli.TargetLabel
                            });
                        }
                        return relationships;
                    }).ToArray();
                linkTypes.Close();

                Master.TitleKey = StringTable.GetString("RELATIONSHIPS");

                Master.DialogData = serializedDialogData;

                base.OnLoad(e);
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }
    }
}
