// Stand-in for the repository client SDK: the document members the file import uses.
using System.Collections.Generic;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class DocumentInfo
    {
        /// <summary>The language the document's text is recognized in (kept with this object).</summary>
        public string Language { get; set; }

        /// <summary>Releases the session's lock; the store keeps no session locks besides check-outs.</summary>
        public void Unlock()
        {
        }

        /// <summary>Indexes the pages' text; the store's search reads the text as it is, so there is nothing to build.</summary>
        public void Index()
        {
        }

        /// <summary>The links of which the document is the source or the target.</summary>
        public IEnumerable<IEntryLinkInfo> GetEntryLinks(bool includeHidden)
        {
            return EntryLink.GetEntryLinks(Id, Session);
        }

        /// <summary>Sets the template and its field values (written by Save).</summary>
        public void SetTemplate(string templateName, FieldValueCollection values)
        {
            SetTemplate(templateName);
            SetFieldValues(values);
        }

        /// <summary>Keeps the document's place at once.</summary>
        public void SetGeographyData(EntryGeography geography)
        {
            int id = Id;
            Session.Store.Write(data =>
            {
                Entries.Demand(data, Session, Entries.Get(data, id), EntryRights.WMe);
                data.Geography[id] = geography;
            });
        }
    }
}
