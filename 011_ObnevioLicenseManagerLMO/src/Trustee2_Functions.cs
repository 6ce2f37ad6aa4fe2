/*
 * Serializable trustee models for users and groups, built from service objects through explicit
 * casts. The abstract Trustee2 holds the fields both share. Each cast stamps ObjType with the
 * matching ListablePrincipalObjType value, so IsUser and IsGroup can tell the kinds apart after
 * the object has been serialized and read back. Trustee2UpdateHelper carries changes in the other
 * direction, with nullable members and a HelperType field playing the same role as ObjType.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Obnevio.LicenseManager.LMO
{
    #region Group2
    /// <summary>
    /// Group model with no fields of its own beyond those in Trustee2.
    /// </summary>
    [DataContract]
    public class Group2 : Trustee2
    {
        /// <summary>
        /// Copies the service group field by field into a new Group2. Namespace comes from the
        /// group's EffectiveNamespace, unlike the user cast, which uses the user's Namespace.
        /// ObjType is set to the group value, so IsGroup returns true on the result. A null group
        /// throws NullReferenceException on the first member read.
        /// </summary>
        public static explicit operator Group2(LicenseManagerService.Group group)
        {
            return new Group2
            {
                Comments = group.Comments,
                ContainerID = group.ContainerID,
                Namespace = group.EffectiveNamespace,
                Flags = group.Flags,
                ID = group.ID,
                Name = group.Name,
                SIDString = group.SIDString,
                ObjType = (int)ListablePrincipalObjType.Group
            };
        }
    }
    #endregion

    #region Trustee2
    /// <summary>
    /// Shared base for Group2 and User2. Only members marked DataMember take part in data-contract
    /// serialization, so IsUser and IsGroup are recomputed from ObjType rather than stored.
    /// </summary>
    [DataContract]
    public abstract class Trustee2
    {
        private int m_ID;
        [DataMember]
        public int ID
        {
            get => m_ID;
            set { m_ID = value; }
        }

        private string m_Name;
        [DataMember]
        public string Name
        {
            get => m_Name;
            set { m_Name = value; }
        }

        private string m_SIDString;
        [DataMember]
        public string SIDString
        {
            get => m_SIDString;
            set { m_SIDString = value; }
        }

        private int m_ContainerID;
        [DataMember]
        public int ContainerID
        {
            get => m_ContainerID;
            set { m_ContainerID = value; }
        }

        private string m_Namespace;
        [DataMember]
        public string Namespace
        {
            get => m_Namespace;
            set { m_Namespace = value; }
        }

        private string m_Comments;
        [DataMember]
        public string Comments
        {
            get => m_Comments;
            set { m_Comments = value; }
        }

        private int m_Flags;
        [DataMember]
        public int Flags
        {
            get => m_Flags;
            set { m_Flags = value; }
        }

        /// <summary>
        /// Kind marker stored as an int holding a ListablePrincipalObjType value. The casts in this
        /// file set it; an object built any other way keeps 0 until assigned.
        /// </summary>
        private int m_ObjType;
        [DataMember]
        public int ObjType
        {
            get => m_ObjType;
            set { m_ObjType = value; }
        }

        /// <summary>
        /// True only when ObjType equals the user value; a value matching neither kind makes both
        /// IsUser and IsGroup false.
        /// </summary>
        public bool IsUser
        {
            get => m_ObjType == (int)ListablePrincipalObjType.User;
        }

        public bool IsGroup
        {
            get => m_ObjType == (int)ListablePrincipalObjType.Group;
        }
    }
    #endregion

    #region User2
    [DataContract]
    public class User2 : Trustee2
    {
        /// <summary>
        /// Set of license GUIDs; as a HashSet it holds each license once, however many times the
        /// source listed it.
        /// </summary>
        private HashSet<System.Guid> m_Licenses;
        [DataMember]
        public HashSet<System.Guid> Licenses
        {
            get => m_Licenses;
            set { m_Licenses = value; }
        }

        private string m_ContainerName;
        [DataMember]
        public string ContainerName
        {
            get => m_ContainerName;
            set { m_ContainerName = value; }
        }

        private int m_ProviderID;
        [DataMember]
        public int ProviderID
        {
            get => m_ProviderID;
            set { m_ProviderID = value; }
        }

        private int m_PasswordUsesLeft;
        [DataMember]
        public int PasswordUsesLeft
        {
            get => m_PasswordUsesLeft;
            set { m_PasswordUsesLeft = value; }
        }

        /// <summary>
        /// Not filled by the cast from a service user, so it stays null on converted objects until
        /// set.
        /// </summary>
        private string m_Password;
        [DataMember]
        public string Password
        {
            get => m_Password;
            set { m_Password = value; }
        }

        private string m_DisplayName;
        [DataMember]
        public string DisplayName
        {
            get => m_DisplayName;
            set { m_DisplayName = value; }
        }

        private string m_UPN;
        [DataMember]
        public string UPN
        {
            get => m_UPN;
            set { m_UPN = value; }
        }

        private bool m_Locked;
        [DataMember]
        public bool Locked
        {
            get => m_Locked;
            set { m_Locked = value; }
        }

        private System.Nullable<System.DateTime> m_UnlockTime;
        [DataMember]
        public System.Nullable<System.DateTime> UnlockTime
        {
            get => m_UnlockTime;
            set { m_UnlockTime = value; }
        }

        private string m_SamlNameID;
        [DataMember]
        public string SamlNameID
        {
            get => m_SamlNameID;
            set { m_SamlNameID = value; }
        }

        private bool m_HasMfaSecret;
        [DataMember]
        public bool HasMfaSecret
        {
            get => m_HasMfaSecret;
            set { m_HasMfaSecret = value; }
        }


        /// <summary>
        /// Copies the service user into a new User2 and marks it as a user through ObjType.
        /// Licenses is always a fresh set: a null source gives an empty set. A source of three
        /// GUIDs of which two match yields two members. Later edits to the set never touch the
        /// service object's collection.
        /// </summary>
        public static explicit operator User2(LicenseManagerService.User user)
        {
            return new User2
            {
                SIDString = user.SIDString,
                Comments = user.Comments,
                ContainerID = user.ContainerID,
                Flags = user.Flags,
                ID = user.ID,
                Name = user.Name,
                Namespace = user.Namespace,
                Licenses = user.Licenses == null ? new HashSet<System.Guid>() : new HashSet<System.Guid>(user.Licenses),
                Locked = user.Locked,
                UnlockTime = user.UnlockTime,
                DisplayName = user.DisplayName,
                UPN = user.UPN,
                ProviderID = user.ProviderID,
                SamlNameID = user.SamlNameID,
                ContainerName = user.ContainerName,
                PasswordUsesLeft = user.PasswordUsesLeft,
                HasMfaSecret = user.HasMfaSecret,
                ObjType = (int)ListablePrincipalObjType.User
            };
        }
    }
    #endregion

    #region Trustee2UpdateHelper
    /// <summary>
    /// Carries changes to a user or group. Value-type members are nullable, so an unset field can
    /// be told apart from an explicit zero or false.
    /// </summary>
    [DataContract]
    public class Trustee2UpdateHelper
    {
        private int m_ID;
        [DataMember]
        public int ID
        {
            get => m_ID;
            set { m_ID = value; }
        }

        private string m_Name;
        [DataMember]
        public string Name
        {
            get => m_Name;
            set { m_Name = value; }
        }

        private System.Nullable<int> m_Flags;
        [DataMember]
        public System.Nullable<int> Flags
        {
            get => m_Flags;
            set { m_Flags = value; }
        }

        private string m_Comments;
        [DataMember]
        public string Comments
        {
            get => m_Comments;
            set { m_Comments = value; }
        }

        private System.Nullable<int> m_ContainerID;
        [DataMember]
        public System.Nullable<int> ContainerID
        {
            get => m_ContainerID;
            set { m_ContainerID = value; }
        }

        /// <summary>
        /// Unlike the cast to the user model, nothing here applies an empty-set default; Licenses
        /// stays null unless assigned.
        /// </summary>
        private System.Collections.Generic.HashSet<System.Guid> m_Licenses;
        [DataMember]
        public System.Collections.Generic.HashSet<System.Guid> Licenses
        {
            get => m_Licenses;
            set { m_Licenses = value; }
        }

        private System.Nullable<int> m_ProviderID;
        [DataMember]
        public System.Nullable<int> ProviderID
        {
            get => m_ProviderID;
            set { m_ProviderID = value; }
        }

        private string m_SamlNameID;
        [DataMember]
        public string SamlNameID
        {
            get => m_SamlNameID;
            set { m_SamlNameID = value; }
        }

        /// <summary>
        /// Nullable flag paired with SamlNameID; left null, it carries no choice either way.
        /// </summary>
        private System.Nullable<bool> m_OverwriteSamlMapping;
        [DataMember]
        public System.Nullable<bool> OverwriteSamlMapping
        {
            get => m_OverwriteSamlMapping;
            set { m_OverwriteSamlMapping = value; }
        }

        private string m_OldPassword;
        [DataMember]
        public string OldPassword
        {
            get => m_OldPassword;
            set { m_OldPassword = value; }
        }

        private string m_Password;
        [DataMember]
       public string Password
        {
            get => m_Password;
            set { m_Password = value; }
        }

        private System.Nullable<int> m_PasswordUsesLeft;
        [DataMember]
        public System.Nullable<int> PasswordUsesLeft
        {
            get => m_PasswordUsesLeft;
            set { m_PasswordUsesLeft = value; }
        }

        /// <summary>
        /// Plays the role of ObjType for the update. It holds a ListablePrincipalObjType value read
        /// by IsUserHelper and IsGroupHelper.
        /// </summary>
        private int m_HelperType;
        [DataMember]
        public int HelperType
        {
            get => m_HelperType;
            set { m_HelperType = value; }
        }

        public bool IsUserHelper
        {
            get => m_HelperType == (int)ListablePrincipalObjType.User;
        }

        public bool IsGroupHelper
        {
            get => m_HelperType == (int)ListablePrincipalObjType.Group;
        }
    }
    #endregion
}
