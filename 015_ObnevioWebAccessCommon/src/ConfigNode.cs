/*
 * Wraps one XML configuration element, reached through an XPathNavigator, and gives subclasses
 * text access to its attributes. Names and values are XmlConvert-encoded on write and decoded on
 * read.
 */
using System.Xml;
using System.Xml.XPath;

namespace Obnevio.WebAccess.Common
{
    public abstract class ConfigNode
    {
        protected XPathNavigator m_node;

        public ConfigNode(XPathNavigator node)
        {
            m_node = node;
        }


        protected void SetAttribute(string name, string value)
        {
            name = XmlConvert.EncodeName(name);
            value = XmlConvert.EncodeName(value);

            // MoveToAttribute moves the navigator it is called on. The lookup therefore uses a
            // clone, which keeps m_node on the element for the CreateAttribute call below.
            var nav = this.m_node.Clone();
            if (nav.MoveToAttribute(name, ""))
            {
                nav.SetValue(value);
            }
            else
            {
                m_node.CreateAttribute("", name, "", value);
            }

        }

        protected string GetAttribute(string propName)
        {
            return XmlConvert.DecodeName(GetAttribute(propName, ""));
        }

        protected string GetAttribute(string propName, string def)
        {
            string strValue = m_node.GetAttribute(propName, "");
            if (string.IsNullOrEmpty(strValue))
            {
                strValue = def;
            }

            return XmlConvert.DecodeName(strValue);
        }
    }
}
