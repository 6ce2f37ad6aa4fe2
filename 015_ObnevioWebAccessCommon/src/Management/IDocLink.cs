/*
 * Declares document link upkeep where ids are strings, not integers. It covers list, get, create,
 * edit, delete and duplicate, plus XML export, and XML import with a conflict rule and a
 * dictionary of links.
 */
using System;
using System.Collections.Generic;

using Obnevio.WebAccess.Resources;

using System.Xml;

namespace Obnevio.WebAccess.Common.Management
{
    public interface IDocLink
    {
        WebDocLink[] GetAllDocLinks();

        void DeleteDocLinks(String[] ids);

        void EditDocLink(WebDocLink link);

        String CreateDocLink(WebDocLink link);

        void DuplicateDocLinks(String[] ids);

        WebDocLink GetDocLinkById(String id);

        String AddXMLItems(XmlNodeList nodeList, ConflictResolution conflict, Dictionary<string, object> inputedDocLinks);

        String BuildDocLinkXMLString(String[] ids);
    }

}
