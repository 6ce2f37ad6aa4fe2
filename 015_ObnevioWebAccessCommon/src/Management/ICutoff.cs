/*
 * Declares cutoff upkeep by integer id, plus XML transfer. BuildCutoffXMLString writes the chosen
 * cutoffs out, and AddXMLItems reads XML nodes back in under a conflict rule.
 */
using System;

using Obnevio.WebAccess.Resources;

using System.Xml;

namespace Obnevio.WebAccess.Common.Management
{
    public interface ICutoff
    {
        WebCutoff[] GetCutoffs();

        void DeleteCutoffs(Int32[] ids);

        WebCutoff GetCutoffById(Int32 id);

        Int32 EditCutoffById(Int32 id, WebCutoff webCutoff);

        Int32 CreateCutoff(WebCutoff webCutoff);

        WebCutoff GetCutoffInformation();

        String AddXMLItems(XmlNodeList nodeList, ConflictResolution conflict);

        String BuildCutoffXMLString(String[] ids);
    }
}
