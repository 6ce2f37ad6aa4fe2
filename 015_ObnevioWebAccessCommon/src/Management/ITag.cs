/*
 * Declares tag upkeep and XML transfer. Tags are read by integer id and deleted by string id.
 */
using System;
using System.Collections.Generic;

using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Resources;

using System.Xml;

namespace Obnevio.WebAccess.Common.Management
{
    public interface ITag
    {
        TagDefinition[] GetAllTagDefinitions();

        void EditTag(WebTag tag);

        String CreateTag(WebTag tag);

        void DuplicateTags(Int32[] ids);

        /// <summary>
        /// Import also takes a dictionary named inputedTags and a justCompareName flag, besides the
        /// conflict rule.
        /// </summary>
        String AddXMLItems(XmlNodeList nodeList, ConflictResolution conflict, Dictionary<string, object> inputedTags, Boolean justCompareName);

        String BuildTagXMLString(String[] ids);

        WebTag GetTagById(Int32 id);

        AccessControlTrusee[] GetAssignedTrustees(String tagId);

        void DeleteTags(String[] ids);
    }
}
