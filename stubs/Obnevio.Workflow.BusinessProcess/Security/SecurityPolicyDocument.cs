// Stand-in for the workflow client SDK: a business process's security policy read from its XML.
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Obnevio.Workflow.BusinessProcess.Security
{
    /// <summary>
    /// The XML is <c>&lt;SecurityPolicy&gt;&lt;Rule Trustee="S-1-1-0" Access="View,Start" EntryRights="ReaBrw" /&gt;&lt;/SecurityPolicy&gt;</c>:
    /// each rule grants its access to an account or group by SID; an empty text grants nothing.
    /// </summary>
    public class SecurityPolicyDocument
    {
        internal class Rule
        {
            internal string Trustee;
            internal SecurityPolicyAccessType Access;
            internal string EntryRights;
        }

        internal readonly List<Rule> Rules = new List<Rule>();

        public void LoadXml(string xml)
        {
            Rules.Clear();
            if (string.IsNullOrWhiteSpace(xml))
                return;
            foreach (XElement rule in XElement.Parse(xml).Elements("Rule"))
                Rules.Add(new Rule
                {
                    Trustee = (string)rule.Attribute("Trustee") ?? "",
                    Access = (SecurityPolicyAccessType)Enum.Parse(typeof(SecurityPolicyAccessType), (string)rule.Attribute("Access") ?? "View", true),
                    EntryRights = (string)rule.Attribute("EntryRights") ?? ""
                });
        }
    }
}
