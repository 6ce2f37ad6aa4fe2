/*
 * Stores the admin group name and on/off security switches as attributes of one configuration
 * element, each switch written as "1" or "0".
 */
using System;
using System.Xml.XPath;

namespace Obnevio.WebAccess.Common
{
    public class SecuritySettings : ConfigNode, ISecuritySettings
    {
        public SecuritySettings(XPathNavigator node)
            : base(node)
        {
        }

        public string AdminGroup
        {
            get
            {
                // Returned as stored; the group is not looked up or checked here.
                return GetAttribute("AdminGroup");
            }
            set
            {
                SetAttribute("AdminGroup", value);
            }
        }

        public Boolean AllowRemoteAccess
        {
            get
            {
                // Only the exact text "1" reads true, so a missing attribute, "true" or "yes" all
                // read false.
                return GetAttribute("AllowRemoteAccess") == "1";
            }
            set
            {
                SetAttribute("AllowRemoteAccess", value ? "1" : "0");
            }
        }

        // The other switches of ISecuritySettings, kept like AllowRemoteAccess as "1" or "0".
        public Boolean ExposeObnevioServer
        {
            get { return GetAttribute("ExposeObnevioServer") == "1"; }
            set { SetAttribute("ExposeObnevioServer", value ? "1" : "0"); }
        }

        public Boolean UseRepositoryIdleDisconnect
        {
            get { return GetAttribute("UseRepositoryIdleDisconnect") == "1"; }
            set { SetAttribute("UseRepositoryIdleDisconnect", value ? "1" : "0"); }
        }

        public Boolean ShowRepositoryPicker
        {
            get { return GetAttribute("ShowRepositoryPicker") == "1"; }
            set { SetAttribute("ShowRepositoryPicker", value ? "1" : "0"); }
        }
    }
}
