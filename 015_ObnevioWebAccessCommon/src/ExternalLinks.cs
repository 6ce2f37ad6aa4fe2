/*
 * Wraps four child elements of a config node, one per external server, each holding the server
 * address as element text and an Enabled attribute. The constructor finds or creates each child
 * once and keeps a navigator on it, and the properties read and write through those navigators.
 * When no Enabled attribute exists, the Enabled getters derive the flag from server text instead,
 * so older files keep working.
 */
using System.Xml.XPath;

namespace Obnevio.WebAccess.Common
{
    public class ExternalLinks : ConfigNode, IExternalLinks
    {
        private XPathNavigator mobileServer;
        private XPathNavigator auditServer;
        private XPathNavigator analyticsServer;
        private XPathNavigator acsServer;

        public ExternalLinks(XPathNavigator node) : base(node)
        {
            mobileServer = ChildNode("MobileServer");
            auditServer = ChildNode("AuditTrailServer");
            analyticsServer = ChildNode("AnalyticsServer"); 
            acsServer = ChildNode("ACSServer");
        }

        private XPathNavigator ChildNode(string name)
        {
            // Cloning leaves m_node where it is; the returned navigator is a separate cursor
            // positioned on the child.
            XPathNavigator child = m_node.Clone();
            if (child.MoveToChild(name, ""))
            {
                return child;
            }
            else
            {
                // A missing child is added to the XML with Enabled="false", so a newly created
                // element does not go through the empty-attribute fallback in the getters.
                child.AppendChild(string.Format("<{0} Enabled=\"false\"></{0}>", name));
                if (child.MoveToChild(name, "")) {
                    return child;
                }
                else {
                    return null;
                }
            }
        }

        private static void SetAttributeValue(XPathNavigator node, string attributeName, string value)
        {
            if (node.MoveToAttribute(attributeName, ""))
            {
                node.SetValue(value);
                // The navigator is a long-lived field, so it must move from the attribute back to
                // the element before the next read or write.
                node.MoveToParent();
            }
            else
                node.CreateAttribute("", attributeName, "", value);
        }


        public bool MobileEnabled
        {
            get 
            {
                string enabled = mobileServer.GetAttribute("Enabled", "");
                if (string.IsNullOrEmpty(enabled)) // For backcompat
                {
                    // With no Enabled attribute, a non-empty server address alone turns the
                    // feature on.
                    return !string.IsNullOrEmpty(MobileServer);
                }

                // Otherwise both are required: Enabled="true" with an empty address still yields
                // false.
                return StringUtil.GetBooleanValue(enabled, false) && !string.IsNullOrEmpty(MobileServer);
            }
            set { SetAttributeValue(mobileServer, "Enabled", value ? "true" : "false"); }
        }

        public string MobileServer
        {
            get { return mobileServer.Value; }
            set { mobileServer.SetTypedValue(value); }
        }

        public bool AuditEnabled
        {
            get
            {
                string enabled = auditServer.GetAttribute("Enabled", "");
                // Unlike MobileEnabled, an explicit true is enough here even with no address; the
                // fallback for a missing attribute looks at MobileServer, not AuditTrailServer.
                return StringUtil.GetBooleanValue(enabled, false) ||
                    (string.IsNullOrEmpty(enabled) && !string.IsNullOrEmpty(MobileServer)); // For backcompat
            }
            set { SetAttributeValue(auditServer, "Enabled", value ? "true" : "false"); }
        }

        public string AuditTrailServer
        {
            get { return auditServer.Value; }
            set { auditServer.SetTypedValue(value); }
        }

        public bool AnalyticsReportingEnabled
        {
            get
            {
                string enabled = analyticsServer.GetAttribute("Enabled", "");
                return StringUtil.GetBooleanValue(enabled, false) ||
                    (string.IsNullOrEmpty(enabled) && !string.IsNullOrEmpty(AnalyticsServer)); // For backcompat
            }
            set { SetAttributeValue(analyticsServer, "Enabled", value ? "true" : "false"); }
        }

        public string AnalyticsServer
        {
            get { return analyticsServer.Value; }
            set { analyticsServer.SetTypedValue(value); }
        }

        public string ACSServer
        {
            get { return acsServer.Value; }
            set { acsServer.SetTypedValue(value); }
        }
    }
}
