using Obnevio.RepositoryAccess;
using System;

namespace Obnevio.WebAccess.Common.Management
{
    /// <summary>
    /// Tag stores the secure information
    /// </summary>
    [Serializable()]
    public class WebTag
    {
        /// <summary>
        /// The tag ID
        /// </summary>
        public int ID;

        /// <summary>
        /// If the tag is used to mark secure documents
        /// </summary>
        public bool IsSecure;

        /// <summary>
        /// The tag name
        /// </summary>
        public string Name;

        /// <summary>
        /// The tag description
        /// </summary>
        public string Description;

        /// <summary>
        /// Can tag be changed by save/save as?
        /// </summary>
        public bool CanChange;

        /// <summary>
        /// Watermark text in the tag info
        /// </summary>
        public string WatermarkText;

        /// <summary>
        /// Watermark information associated with this tag
        /// </summary>
        public WebWatermark Watermark;

        /// <summary>
        /// User Access Rights Associated with this Tag
        /// </summary>
        public WebTagAccessRights[] AccessRights;

        // other tag metadata
        public WebFieldProperty property;
        /// <summary>
        /// Names of tag properties to remove when the tag is saved.
        /// </summary>
        public string[] propertyToDelete;
    }

    /// <summary>
    /// Per-trustee print, export and feature rights on a tag.
    /// </summary>
    [Serializable()]
    public class WebTagAccessRights
    {
        /// <summary>
        /// Trustee for permission grant
        /// </summary>
        public AccessControlTrusee Trustee;

        /// <summary>
        /// Print rights for this tag
        /// </summary>
        public AccessRightType Print;

        /// <summary>
        /// Export rights for this tag
        /// </summary>
        public AccessRightType Export;

        /// <summary>
        /// Features ID array for allow rights
        /// </summary>
        public WebFeatureRights AllowFeatureRights;

        /// <summary>
        /// Features ID array for deny rights
        /// </summary>
        public WebFeatureRights DenyFeatureRights;
    }
}
