/*
 * Declares cycle upkeep by integer id, plus XML transfer of cycles. The build call takes ids as
 * strings, and AddXMLItems takes a conflict rule and a dictionary named inputedCycles.
 */
using System;
using System.Collections.Generic;

using Obnevio.WebAccess.Resources;

using System.Xml;

namespace Obnevio.WebAccess.Common.Management
{
    public interface ICycle
    {
        WebCycle[] GetCycles();

        void DeleteCycles(Int32[] ids);

        WebCycle GetCycleById(Int32 id);

        String EditCycleById(Int32 id, WebCycle webCycle);

        Int32 CreateCycle(WebCycle webCycle);

        String BuildCycleXMLString(String[] ids);

        String AddXMLItems(XmlNodeList nodeList, ConflictResolution conflict, Dictionary<string, object> inputedCycles);
    }
}
