using System.Xml.XPath;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// An element of a tabs file, read and written through its attributes as they stand (the
    /// files are searched by attribute value).
    /// </summary>
    public abstract class TabNodeBase
    {
        protected XPathNavigator m_node;

        protected TabNodeBase(XPathNavigator node)
        {
            m_node = node;
        }

        protected string GetAttribute(string name)
        {
            return m_node.GetAttribute(name, "");
        }

        protected void SetAttribute(string name, string value)
        {
            XPathNavigator attribute = m_node.Clone();
            if (attribute.MoveToAttribute(name, ""))
            {
                attribute.SetValue(value ?? "");
            }
            else
            {
                m_node.CreateAttribute("", name, "", value ?? "");
            }
        }
    }
}
