/*
 * Holds one child element, UseAlternativeLicenseManagerService, whose Enabled attribute is the
 * flag that LFDSIntegration.IdentityService copies onto the identity service on each access. The
 * constructor finds or creates the child and keeps a navigator on it.
 */
using System.Xml.XPath;

namespace Obnevio.WebAccess.Common
{
    public class LicenseManagerSettings : ConfigNode, ILicenseManagerSettings
    {
        private XPathNavigator useAlternativeLicenseManagerService;

        public LicenseManagerSettings(XPathNavigator node) : base(node)
        {
            useAlternativeLicenseManagerService = ChildNode("UseAlternativeLicenseManagerService");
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
                // A missing child is added with Enabled="false", so the flag reads false until it
                // is set.
                child.AppendChild(string.Format("<{0} Enabled=\"false\"></{0}>", name));
                if (child.MoveToChild(name, ""))
                {
                    return child;
                }
                else
                {
                    return null;
                }
            }
        }

        private static void SetAttributeValue(XPathNavigator node, string attributeName, string value)
        {
            if (node.MoveToAttribute(attributeName, ""))
            {
                node.SetValue(value);
                // The kept navigator must return from the attribute to the element, or the next
                // access would start on the attribute.
                node.MoveToParent();
            }
            else
                node.CreateAttribute("", attributeName, "", value);
        }

        public bool UseAlternativeLicenseManagerService
        {
            get
            {
                // Only the Enabled attribute matters; the element's text is not read.
                return StringUtil.GetBooleanValue(useAlternativeLicenseManagerService.GetAttribute("Enabled", ""), false);
            }
            set
            {
                SetAttributeValue(useAlternativeLicenseManagerService, "Enabled", value ? "true" : "false");
            }
        }

    }
}
