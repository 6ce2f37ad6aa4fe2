/*
 * Keeps two child elements of a config node: a maximum page count and a comma-separated list of
 * excluded types. Each is found or created once in the constructor and then read and written
 * through a kept navigator, with values parsed on every read.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml.XPath;

namespace Obnevio.WebAccess.Common
{
    public class MetisSettings : ConfigNode, IMetisSettings
	{
        private XPathNavigator LDPSMaxPage;
        private XPathNavigator LDPSExclusionTypeList;

        public MetisSettings(XPathNavigator node) : base(node) 
        {
            LDPSMaxPage = ChildNode("LDPSMaxPage");
            LDPSExclusionTypeList = ChildNode("LDPSExclusionTypeList");
        }

        private XPathNavigator ChildNode(string name)
        {
            XPathNavigator child = m_node.Clone();
            if (child.MoveToChild(name, ""))
            {
                return child;
            }
            else
            {
                // Unlike the ExternalLinks version, a created child is empty and has no Enabled
                // attribute.
                child.AppendChild(string.Format("<{0}></{0}>", name));
                if (child.MoveToChild(name, ""))
                    return child;
                else
                    return null;
            }
        }

		public int ldpsMaxPage
        {
            get 
            {
                int numberOfPages;
                if (int.TryParse(LDPSMaxPage.Value, out numberOfPages))
                {
                    // Zero, negative or non-numeric text all yield 100; "250" yields 250.
                    if (numberOfPages < 1)
                    {
                        numberOfPages = 100;
                    }
                }
                else
                {
                    numberOfPages = 100;
                }
                return numberOfPages;
            }
            set { LDPSMaxPage.SetTypedValue(value); }
        }

        public List<string> ldpsExclusionTypeList
        {
            get
            {
                string exclusionsList = LDPSExclusionTypeList.Value;
                List<string> ldpsExclusionTypeList = new List<string>();
                if (!string.IsNullOrEmpty(exclusionsList))
                {
                    // Empty pieces are dropped before whitespace is stripped, so a piece of only
                    // spaces is kept as an empty string: " pdf, tif ,, ,doc x" gives "pdf", "tif",
                    // "", "docx".
                    string[] exclusions = exclusionsList.Split(new char[] { ',' });
                    foreach (string exclusion in exclusions)
                    {
                        if (!string.IsNullOrEmpty(exclusion))
                        {
                            ldpsExclusionTypeList.Add(Regex.Replace(exclusion, @"\t|\n|\r|\s+", ""));
                        }
                    }
                }

                // A new list is built on each read, so changing the returned list stores nothing
                // until it is assigned back.
                return ldpsExclusionTypeList;
            }
            // Items are joined with commas as given, without trimming.
            set { LDPSExclusionTypeList.SetTypedValue(string.Join(",", value)); }
        }
	}
}
