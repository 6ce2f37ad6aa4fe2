/*
 * Declares location upkeep by integer id, where edit and create both return an Int32. XML import
 * takes a conflict rule and a dictionary named inputedLocations.
 */
using System;
using System.Collections.Generic;

using Obnevio.WebAccess.Resources;

using System.Xml;

namespace Obnevio.WebAccess.Common.Management
{
    public interface ILocation
    {
        WebLocation[] GetLocations();

        void DeleteLocations(Int32[] ids);

        WebLocation GetLocationById(Int32 id);

        Int32 EditLocationById(Int32 id, WebLocation webLocation);

        Int32 CreateLocation(WebLocation webLocation);

        String BuildLocationXMLString(String[] ids);

        String AddXMLItems(XmlNodeList nodeList, ConflictResolution conflict, Dictionary<string, object> inputedLocations);
    }
}
