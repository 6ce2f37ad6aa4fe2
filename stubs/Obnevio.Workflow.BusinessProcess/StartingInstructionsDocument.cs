// Stand-in for the workflow client SDK: a business process's starting instructions (icon, text, starting rules) read from its XML; starting needs the workflow server, which is not here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Obnevio.Workflow.BusinessProcess.Filters;

namespace Obnevio.Workflow.BusinessProcess
{
    /// <summary>
    /// The XML is
    /// <code>
    /// &lt;StartingInstructions IconIndex="2" StartingParameterFormURL="..."&gt;
    ///   &lt;Instructions&gt;text&lt;/Instructions&gt;
    ///   &lt;EntryFilter EntryTypes="Document,Folder" Extensions="pdf,tif" Template="Invoice" Path="\Inbox" /&gt;
    ///   &lt;MetadataFilters FailReason="..."&gt;&lt;Field Name="Status" Value="Open" /&gt;&lt;Tag Name="Urgent" /&gt;&lt;/MetadataFilters&gt;
    /// &lt;/StartingInstructions&gt;
    /// </code>
    /// Every part is optional; an empty rule accepts every entry.
    /// </summary>
    public class StartingInstructionsDocument
    {
        private EntryTypeChoices m_types = EntryTypeChoices.Document | EntryTypeChoices.Folder | EntryTypeChoices.DocumentShortcut | EntryTypeChoices.FolderShortcut;
        private string[] m_extensions = new string[0];
        private string m_template = "";
        private string m_path = "";

        public StartingInstructionsDocument()
        {
            IconIndex = -1;
            Instructions = "";
            MetadataFilters = new MetadataFilterSet();
        }

        public int IconIndex { get; private set; }
        public string Instructions { get; private set; }
        public string StartingParameterFormURL { get; private set; }
        public MetadataFilterSet MetadataFilters { get; private set; }

        public void LoadXml(string xml)
        {
            XElement root = XElement.Parse(xml);
            IconIndex = (int?)root.Attribute("IconIndex") ?? -1;
            StartingParameterFormURL = (string)root.Attribute("StartingParameterFormURL");
            Instructions = (string)root.Element("Instructions") ?? "";

            XElement filter = root.Element("EntryFilter");
            if (filter != null)
            {
                string types = (string)filter.Attribute("EntryTypes");
                if (!string.IsNullOrEmpty(types))
                    m_types = (EntryTypeChoices)Enum.Parse(typeof(EntryTypeChoices), types, true);
                m_extensions = ((string)filter.Attribute("Extensions") ?? "").Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(e => e.Trim().TrimStart('.').ToLowerInvariant()).ToArray();
                m_template = (string)filter.Attribute("Template") ?? "";
                m_path = (string)filter.Attribute("Path") ?? "";
            }

            MetadataFilters = new MetadataFilterSet();
            XElement metadata = root.Element("MetadataFilters");
            if (metadata != null)
            {
                MetadataFilters.FailReason = (string)metadata.Attribute("FailReason");
                foreach (XElement field in metadata.Elements("Field"))
                    MetadataFilters.Fields.Add(new KeyValuePair<string, string>((string)field.Attribute("Name"), (string)field.Attribute("Value") ?? ""));
                foreach (XElement tag in metadata.Elements("Tag"))
                    MetadataFilters.Tags.Add((string)tag.Attribute("Name"));
            }
        }

        /// <summary>Whether the entry's kind, extension, template and folder meet the entry filter.</summary>
        public bool MatchesEntryFilterEx(EntryFilterData entry)
        {
            if ((m_types & entry.EntryType) == 0)
                return false;
            if (m_extensions.Length > 0 && !m_extensions.Contains((entry.Extension ?? "").TrimStart('.').ToLowerInvariant()))
                return false;
            if (m_template.Length > 0 && !string.Equals(m_template, entry.EntryTemplateName, StringComparison.OrdinalIgnoreCase))
                return false;
            if (m_path.Length > 0 && (entry.EntryFullPath == null || !entry.EntryFullPath.StartsWith(m_path, StringComparison.OrdinalIgnoreCase)))
                return false;
            return true;
        }

        /// <summary>Whether every field condition holds (values compared as text, case ignored) and every tag is assigned.</summary>
        public bool MatchesMetadataFilter(EntryFilterData entry, Func<string, object> getFieldValue, Func<string, bool> entryHasTag)
        {
            foreach (var field in MetadataFilters.Fields)
            {
                object value = getFieldValue(field.Key);
                if (!string.Equals(Convert.ToString(value), field.Value, StringComparison.OrdinalIgnoreCase))
                    return false;
            }
            return MetadataFilters.Tags.All(entryHasTag);
        }

        /// <summary>
        /// The entry filter as a JavaScript function of an object with EntryFilterData's members
        /// (EntryType as its number, Extension, EntryTemplateName, EntryFullPath).
        /// </summary>
        public string CompileFiltersToJavaScript()
        {
            var js = new StringBuilder("function(entry) { ");
            js.AppendFormat("if ((entry.EntryType & {0}) == 0) return false; ", (int)m_types);
            if (m_extensions.Length > 0)
                js.AppendFormat("if ([{0}].indexOf(String(entry.Extension || '').replace(/^\\./, '').toLowerCase()) < 0) return false; ",
                    string.Join(",", m_extensions.Select(Quote)));
            if (m_template.Length > 0)
                js.AppendFormat("if (String(entry.EntryTemplateName || '').toLowerCase() != {0}) return false; ", Quote(m_template.ToLowerInvariant()));
            if (m_path.Length > 0)
                js.AppendFormat("if (String(entry.EntryFullPath || '').toLowerCase().indexOf({0}) != 0) return false; ", Quote(m_path.ToLowerInvariant()));
            return js.Append("return true; }").ToString();
        }

        private static string Quote(string text)
        {
            return "'" + text.Replace("\\", "\\\\").Replace("'", "\\'") + "'";
        }

        /// <summary>
        /// Starting a workflow is the workflow server's work; no workflow server is here, so the
        /// answer is always that it is unavailable.
        /// </summary>
        public StartWorkflowResponse StartWorkflow(StartingWorkflowInformation information, string[] parameterNames, object[] parameterValues)
        {
            return new StartWorkflowResponse
            {
                ResponseErrorCode = ResponseErrorCode.ServerUnavailable,
                DetailedErrorCode = (int)ResponseErrorCode.ServerUnavailable,
                DetailedErrorMessage = "No workflow server is available to start business process " + information.BusinessProcessId + ".",
                WorkflowInstanceId = ""
            };
        }
    }
}
