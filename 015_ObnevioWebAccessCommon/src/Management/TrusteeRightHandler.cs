using System;
using System.Collections.Generic;
using System.Xml;
using System.Linq;
using System.Security.Principal;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Security;

namespace Obnevio.WebAccess.Common.Management
{
    using Trustee = Obnevio.RepositoryAccess.Trustee;
    using TrusteeType = Obnevio.RepositoryAccess.TrusteeType;
    /// <summary>
    /// The feature rights and privileges handler control.
    /// </summary>
    public class TrusteeRightHandler
    {
        /// <summary>
        /// Maps the attribute names used in exported XML to feature-right bit values; the keys must
        /// stay stable or previously exported files will no longer import.
        /// </summary>
        private static Dictionary<String, Int32> featuresMap = new Dictionary<String, Int32>()
        {
            {"scan",(int)FeatureRights.Scan},
            {"import",(int)FeatureRights.Import},                
            {"search",(int)FeatureRights.Search},
            {"print",(int)FeatureRights.Print},
            {"export",(int)FeatureRights.Export},
            {"edittext",(int)FeatureRights.EditText},
            {"move",(int)FeatureRights.Move},
            {"process",(int)FeatureRights.Process},
            {"extended",(int)FeatureRights.Extended},
            {"delete", (int)FeatureRights.Delete},
            {"migrate",(int)FeatureRights.Migrate},
            {"applywater", 0x20000000 }                
        };
        /// <summary>
        /// Maps the attribute names used in exported XML to privilege bit values; as with features,
        /// renaming a key breaks import of existing files.
        /// </summary>
        private static Dictionary<String, Int32> privilegesMap = new Dictionary<String, Int32>()
        {
            {"trustees",(int)Privileges.Trustees},
            {"volumes",(int)Privileges.Volumes},
            {"entryaccess",(int)Privileges.EntryAccess},
            {"modifyfields",(int)Privileges.ModifyFields},
            {"createfields",(int)Privileges.CreateFields},
            {"stamps",(int)Privileges.Stamps},
            {"tags",(int)Privileges.Tags},
            {"links",(int)Privileges.Links},
            {"privileges",(int)Privileges.Privileges},
            {"connections",(int)Privileges.Connections},
            {"config",(int)Privileges.Configuration},
            {"purge",(int)Privileges.Purge},
            {"index",(int)Privileges.Index},
            {"activitylog",(int)Privileges.ActivityLog},
            {"bypassfilter",(int)Privileges.BypassTrusteeFilter},
            {"bypassbrowse",(int)Privileges.BypassBrowseRestrictions},
            {"managefilter",(int)Privileges.ManageTrusteeFilters},
            {"externaltable",(int)Privileges.ExternalTable},
            {"auditview",(int)Privileges.ViewAuditReason},
            {"auditsettings",(int)Privileges.TamperResistanceSettings},
            {"rm",(int)Privileges.RecordsManagement},
            {"managecert",(int)Privileges.ManageCertificates},
            {"entrycomment",(int)Privileges.EntryComment},
            {"delrevision",(int)Privileges.DeleteRevision},
            {"classification", (int)Privileges.Classification }
        };
        private WARepository m_repo;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="repo">a repository instance</param>
        public TrusteeRightHandler(WARepository repo)
        {
            m_repo = repo;
        }

        /// <summary>
        /// A map between FeatureRights and its string name.
        /// </summary>
        public static Dictionary<string,int> FeaturesMap
        {
            get {
                return featuresMap; 
            }
        }

        /// <summary>
        /// Reverse lookup built on first use; each value in the forward map must be unique or Add
        /// throws when it is built.
        /// </summary>
        static Dictionary<int, string> featuresStrMap;
        /// <summary>
        /// A map between string name and FeatureRights value.
        /// </summary>
        public static Dictionary<int, string> FeaturesStrMap
        {
            get {
                // Lazy build without locking, so two first callers at once may each build a map;
                // both results hold the same content.
                if (featuresStrMap == null)
                {
                    featuresStrMap = new Dictionary<int, string>();
                    foreach (KeyValuePair<string, int> kvp in FeaturesMap)
                        featuresStrMap.Add(kvp.Value, kvp.Key);
                }
                return featuresStrMap; 
            }
        }


        /// <summary>
        /// A map between Privilege name and its string name.
        /// </summary>
        public static Dictionary<string, int> PrivilegesMap 
        { 
            get { 
                return privilegesMap; 
            } 
        }

        static Dictionary<int, string> privilegesStrMap;
        /// <summary>
        /// A map between Privilege value and its string
        /// </summary>
        public static Dictionary<int, string> PrivilegesStrMap
        {
            get {
                // Same lazy, unlocked build as the feature map; a duplicate privilege value would
                // make Add throw.
                if (privilegesStrMap == null)
                {
                    privilegesStrMap = new Dictionary<int, string>();
                    foreach (KeyValuePair<string, int> kvp in PrivilegesMap)
                        privilegesStrMap.Add(kvp.Value, kvp.Key);
                }
                return privilegesStrMap;  
            }
        }

        /// <summary>
        /// Get trustee effective rights according to the trustee id.
        /// </summary>
        /// <param name="id"> the sid of the trustee </param>
        /// <returns>
        /// return an instance of WebEffectiveRightsList
        /// </returns>
        public WebEffectiveRightsList GetEffectiveRights(string id)
        {
            WebEffectiveRightsList retVal;

            LfPortable.Security.Principal.LFSecurityIdentifier _UserSid = new LfPortable.Security.Principal.LFSecurityIdentifier(id);

            Mode adminMode = OperationMode.Mode;
            // S-1-1-0 is the well-known Everyone SID, so rights granted to all users are always
            // counted.
            LfPortable.Security.Principal.LFSecurityIdentifier _EveryOneSid = new LfPortable.Security.Principal.LFSecurityIdentifier("S-1-1-0");

            WebEffectiveRights[] features = HiddenRights.GetVisibleFeatureRights().Select(
                                            f => new WebEffectiveRights() { RightsName = ((int)f).ToString() }
                                            ).ToArray();
            WebEffectiveRights[] privileges = HiddenRights.GetVisiblePrivilegesFiltered(m_repo).Select(
                                            p => new WebEffectiveRights() { RightsName = ((int)p).ToString() }
                                            ).ToArray();

            TravelHelper travelHelper = new TravelHelper(m_repo);
            // Group membership must be enumerated before the traversals below, which use it to
            // collect rights inherited through groups.
            travelHelper.EnumTrusteeGroups(_UserSid);

            travelHelper.TravelEffectiveRights(_EveryOneSid, features, privileges, null);

            //if other than everyone            
            if (!_UserSid.IsWellKnown(System.Security.Principal.WellKnownSidType.WorldSid))
                travelHelper.TravelEffectiveRights(_UserSid, features, privileges, null);

            //indicate the inherited groups and the corresponding feature rights.
            foreach (WebEffectiveRights ft in features)
            {
                string[] trustees = ft.Trustees.Select(t => t.Sid).ToArray();

                // Inherited is false only when nobody grants the right or the user is the sole
                // grantor; e.g. grantors {user, group} give true.
                ft.Inherited = trustees.Length == 0 || (trustees.Length == 1 && trustees.Contains(_UserSid.ToString())) ? false : true;
                // Selected is true only when the user's own SID is among the grantors, whatever
                // groups also grant it.
                ft.Selected = (trustees.Length == 0 || !trustees.Contains(_UserSid.ToString())) ? false : true;
            }

            //indicate the inherited groups and the corresponding privileges.
            foreach (WebEffectiveRights pv in privileges)
            {
                string[] trustees = pv.Trustees.Select(t => t.Sid).ToArray();
                pv.Inherited = trustees.Length == 0 || (trustees.Length == 1 && trustees.Contains(_UserSid.ToString())) ? false : true;
                pv.Selected = (trustees.Length == 0 || !trustees.Contains(_UserSid.ToString())) ? false : true;
            }

            retVal = new WebEffectiveRightsList();
            retVal.ID = id;
            retVal.Features = features;
            retVal.Privileges = privileges;

            return retVal;
        }

        /// <summary>
        /// Modify the trustee feature rights or privileges.
        /// </summary>
        /// <param name="id">the sid of trustee</param>
        /// <param name="trustee">new trustee info</param>
        public void SetRightsInfo(string id, WebTrustee trustee)
        {
            SecurityIdentifier sid = new SecurityIdentifier(id);
            TrusteeInfo _TrusteeInfo = Trustee.GetInfo(sid, m_repo.Session);
            Mode adminMode = OperationMode.Mode;

            if (m_repo.SessionAdapter.HasAnyPrivileges(RepositoryAccess.Privileges.Trustees))
            {
                _TrusteeInfo.FeatureRights = (FeatureRights)trustee.Features;
                // In cloud mode, asking for either Export or Print grants both.
                if (adminMode == Mode.Cloud && ((trustee.Features & (WebFeatureRights.Export | WebFeatureRights.Print)) != 0))
                {
                    _TrusteeInfo.FeatureRights |= (FeatureRights.Export | FeatureRights.Print);
                }
            }

            if (m_repo.SessionAdapter.HasAnyPrivileges(RepositoryAccess.Privileges.Privileges))
                _TrusteeInfo.Privileges = (RepositoryAccess.Privileges)trustee.Privileges;
            _TrusteeInfo.Save();
        }

        /// <summary>
        /// Helper function for inserting trustee privileges xml.
        /// </summary>
        /// <param name="xmldoc"> the xml document instance </param>
        /// <param name="ele"> the parent node to insert the privileges xml node </param>
        /// <param name="trusteeinfo"> the trusteeinfo instance </param>

        public static void InsertPrivilegesXml(System.Xml.XmlDocument xmldoc, ref System.Xml.XmlElement ele, TrusteeInfo trusteeinfo)
        {
            System.Xml.XmlElement privileges = xmldoc.CreateElement("privileges");                                    
            RepositoryAccess.Privileges privilege;
            string value = "";            
            foreach (RepositoryAccess.Privileges p in HiddenRights.GetAllPrivileges())
            {
                privilege = p;
                value = (trusteeinfo.Privileges & privilege) == privilege ? "1" : "0";
                privileges.SetAttribute(PrivilegesStrMap[(int)p], value);
            }
            ele.AppendChild(privileges);
        }

        /// <summary>
        /// Helper function for parsing trustee privileges xml.
        /// </summary>
        /// <param name="node"> the parent node to parse the privileges xml</param>
        /// <param name="nsMgr"> the xml name space </param>
        /// <param name="trusteeinfo"> the trusteeinfo instance</param>
        public static void ParsePrivilegesXml(XmlElement node, XmlNamespaceManager nsMgr, TrusteeInfo trusteeinfo)
        {            
            XmlElement privileges = (XmlElement)node.SelectSingleNode("child::ns:privileges", nsMgr);
            if (privileges != null)
            {
                trusteeinfo.Privileges = 0;
                foreach (KeyValuePair<String, Int32> kvp in PrivilegesMap)
                {
                    if (privileges.GetAttribute(kvp.Key) == "1")
                    {
                        trusteeinfo.Privileges |= (RepositoryAccess.Privileges)(kvp.Value);
                    }
                }
                trusteeinfo.Save();
            }
        }

        /// <summary>
        /// Helper function for inserting trustee feature rights xml.
        /// </summary>
        /// <param name="xmldoc">the xml document instance</param>
        /// <param name="ele">the parent node to insert the feature rights</param>
        /// <param name="trusteeinfo">the trusteeinfo instance</param>

        public static void InsertFeaturerightsXml(XmlDocument xmldoc, ref XmlElement ele, TrusteeInfo trusteeinfo)
        {
            string value = "";
            System.Xml.XmlElement featurerights = xmldoc.CreateElement("featurerights");
            foreach (FeatureRights f in HiddenRights.GetAllFeatureRights())
            {
                FeatureRights feature = f;
                value = (trusteeinfo.FeatureRights & feature) == feature ? "1" : "0";
                featurerights.SetAttribute(FeaturesStrMap[(int)f], value);
            }
            ele.AppendChild(featurerights);
        }

        /// <summary>
        /// Helper function for parsing feature rights xml.
        /// </summary>
        /// <param name="node">the parent node to parse the xml</param>
        /// <param name="nsMgr">the xml name space</param>
        /// <param name="trusteeinfo">the trusteeinfo instance</param>
        public static void ParseFeaturerightsXml(XmlElement node, XmlNamespaceManager nsMgr, TrusteeInfo trusteeinfo)
        {
            XmlElement featurerights = (XmlElement)node.SelectSingleNode("child::ns:featurerights", nsMgr);
            if (featurerights != null)
            {
                trusteeinfo.FeatureRights = 0;
                foreach (KeyValuePair<String, Int32> kvp in FeaturesMap)
                {
                    if (featurerights.GetAttribute(kvp.Key) == "1")
                    {
                        trusteeinfo.FeatureRights |= (FeatureRights)(kvp.Value);
                    }
                }
                trusteeinfo.Save();
            } //end if (featurerights != null)
        }
    }
}
