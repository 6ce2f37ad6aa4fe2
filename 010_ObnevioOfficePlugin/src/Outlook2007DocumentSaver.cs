/*
 * Answers Outlook ribbon callbacks for the add-in's buttons, groups and menus, and runs their
 * actions. A caller first passes a control id to GetOperation. GetOperation stores that id in the
 * shared controlId field and returns this same instance. GetEnabled, GetImage, GetLabel,
 * GetSupertip, GetVisible and Action then switch on the stored id, so each query answers for
 * whichever id was set last. Ribbon XML for the inspector, read and compose views is pulled from
 * embedded assembly resources by file-name suffix. Most callbacks log exceptions and fall back to
 * false or null instead of throwing, and ids that no case names get the same fallback.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Obnevio.OfficePlugin.Connector;
using Obnevio.OfficePlugin.Base.Utility;
using Obnevio.OfficePlugin.Resource;
using Obnevio.OfficePlugin.Base.Connector;
using Obnevio.OfficePlugin.Resource.Error;
using Obnevio.OfficePlugin.Operation;
using System.Reflection;
using System.IO;
using Task = System.Threading.Tasks.Task;

namespace Obnevio.OfficePlugin
{
    /// <summary>
    /// Outlook 2007 Plugin
    /// </summary>
    internal sealed class Outlook2007DocumentSaver : OutlookOperationBase, ILfRibbonOperation, ILfRibbonOperationCollection
    {
        #region constant

        /// <summary>
        /// Ids of the tab-level controls. The same constants serve as case labels in every callback
        /// below, so each must stay equal to the id the caller passes to GetOperation.
        /// </summary>
        internal const string ObnevioTag = "LfOutlook2007lugin_Obnevio";
        internal const string SaveToLFTag = "LfOutlook2007lugin_SaveToLF";
        internal const string SaveToLFOpenFolderTag = "LfOutlook2007lugin_SaveToOpenFolder";
        internal const string SaveToDefaultFolderTag = "LfOutlook2007lugin_SaveToDefaultFolder";
        internal const string SaveAttachToLFTag = "LfOutlook2007lugin_SaveAttachToLF";
        internal const string SaveAttachToDefaultTag = "LfOutlook2007lugin_SaveAttachToDefault";
        internal const string ConfigureArchiveTag = "LfOutlook2007lugin_ConfigureArchive";
        internal const string HelpTag = "LfOutlook2007lugin_Help";
        internal const string HelpContenTag = "LfOutlook2007lugin_HelpContent";
        internal const string HelpObnevioSiteTag = "LfOutlook2007lugin_HelpLFSite";
        internal const string HelpSupportSiteTag = "LfOutlook2007lugin_HelpSupportSite";
        internal const string HelpAboutTag = "LfOutlook2007lugin_HelpAbout";

        /// <summary>
        /// Read-view button ids that several callbacks match. The other read-view ids appear as
        /// string literals in the cases, so renaming an id means editing every switch that lists
        /// it.
        /// </summary>
        private const string SaveToLFOpenFolderButtonReadId = "saveToOpenFolderButtonRead";
        private const string SaveToDefaultFolderButtonReadId = "saveToDefaultFolderButtonRead";

        #endregion

        #region variable

        /// <summary>
        /// Id set by GetOperation and read by every callback. Its initial value matches no case
        /// label, so a callback run before GetOperation yields false or null, or does nothing in
        /// Action.
        /// </summary>
        private string controlId = String.Empty;

        #endregion

        /// <summary>
        /// Windows Forms visual styles only apply to forms and controls created after this call,
        /// which is why it runs in the constructor.
        /// </summary>
        internal Outlook2007DocumentSaver(Microsoft.Office.Interop.Outlook.Application application) : base(application)
        {
            Application.EnableVisualStyles();
        }

        #region ribbon UI functions

        #region Reading RibbonUI Customization File

        /// <summary>
        /// Reads a whole embedded resource as text. The name comes from GetManifestResourceNames in
        /// GetCustomUI, so the stream exists, and disposing the reader also closes that stream.
        /// </summary>
        private static string ReadResource(Assembly assembly, string resourceName)
        {
            using (StreamReader streamReader 
                = new StreamReader(assembly.GetManifestResourceStream(resourceName)))
            {
                return streamReader.ReadToEnd();
            }
        }

        /// <summary>
        /// Finds the embedded ribbon XML whose manifest name ends with id. Manifest names carry the
        /// project's namespace and folder prefix, which is why the match is on the suffix rather
        /// than the exact name.
        /// </summary>
        private static string GetCustomUI(string id)
        {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            string[] resourceStrings = executingAssembly.GetManifestResourceNames();

            // FirstOrDefault stops the query at the first match, so only one resource is read. If
            // several names share the suffix, the first in GetManifestResourceNames order wins,
            // and if none matches the result is null.
            return 
                (from resourceName 
                 in resourceStrings
                 where resourceName.EndsWith(id)
                 select ReadResource(executingAssembly, resourceName)).FirstOrDefault();
        }

        /// <summary>
        /// This function will get the custom ui for these controls inside of inspector window
        /// </summary>
        public static string GetOutlookInspectorCustomUI()
        {
            return GetCustomUI("OutlookInspectorRibbon.xml");
        }

        /// <summary>
        /// This function will get the custom ui for these controls on read mail item
        /// </summary>
        public static string GetOutlookMailReadCustomUI()
        {
            return GetCustomUI("OutlookMailReadRibbon.xml");
        }

        /// <summary>
        /// This function will get the custom ui for these controls on compose mail item
        /// </summary>
        public static string GetOutlookMailComposeCustomUI()
        {
            return GetCustomUI("OutlookMailComposeRibbon.xml");
        }

        #endregion


        /// <summary>
        /// Returns this same instance rather than a new object per control. The returned operation
        /// therefore answers for uiID only until the next GetOperation call, so read its values
        /// before requesting another id.
        /// </summary>
        public ILfRibbonOperation GetOperation(string uiID)
        {
            controlId = uiID;
            return this;
        }

        public String GetContent()
        {
            throw ER.NewNotImplementedException();
        }

        public String GetDescription()
        {
            throw ER.NewNotImplementedException();
        }

        /// <summary>
        /// Tag ids (explorer controls) and ButtonRead ids (read view) lead to separate checks. For
        /// example, SaveToLFOpenFolderTag calls CanSaveToLFOpenFolder while
        /// SaveToLFOpenFolderButtonReadId calls CanSaveToLFOpenFolderInspector. Ids not listed,
        /// such as group ids or attachButton, fall out of the switch and get false.
        /// </summary>
        public bool GetEnabled()
        {
            try
            {
                switch (controlId)
                {
                    case SaveToLFTag:
                        return this.CanSaveToLF();

                    case SaveToLFOpenFolderTag:
                        return this.CanSaveToLFOpenFolder();

                    case SaveToDefaultFolderTag:
                        return this.CanSaveToDefaultFolder();

                    case SaveToLFOpenFolderButtonReadId:
                        return this.CanSaveToLFOpenFolderInspector();

                    case SaveToDefaultFolderButtonReadId:
                        return this.CanSaveToDefaultFolderInspector();

                    // Both attachment targets share one enabled check; only Action tells them
                    // apart, through its bool argument.
                    case SaveAttachToLFTag:
                    case SaveAttachToDefaultTag:
                        return this.CanSaveAttachToLF();

                    case ConfigureArchiveTag:
                        return true;

                    // Read-view attachment buttons use the inspector check, unlike their Tag
                    // counterparts above.
                    case "saveAttachToLFButtonRead":
                    case "saveAttachToDefaultButtonRead":
                        return this.CanSaveAttachToLFInspector();

                    case "saveToLFButtonRead":
                    case ObnevioTag:
                    case HelpTag:
                    case HelpContenTag:
                    case HelpObnevioSiteTag:
                    case HelpSupportSiteTag:
                    case HelpAboutTag:
                        return true;
                }
            }
            catch (Exception ex)
            {
                // A failing check is logged and the control is reported as disabled, so the
                // exception does not reach the ribbon caller.
                EventLogger.LogException(ex);
            }
            return false;
        }

        /// <summary>
        /// Read-view ids call PictureConverter.GetImage with one argument, while Tag ids pass true
        /// as a second argument. Ids without a case, including ObnevioTag and HelpAboutTag, return
        /// null.
        /// </summary>
        public object GetImage()
        {
            try
            {
                switch (controlId)
                {
                    case "saveToLFButtonRead":
                        return PictureConverter.GetImage(ButtonIcons.SaveToLF);

                    case SaveToLFOpenFolderButtonReadId:
                    case SaveToDefaultFolderButtonReadId:
                        return PictureConverter.GetImage(ButtonIcons.SaveToLFPresetFolder);

                    case "saveAttachToLFButtonRead":
                    case "saveAttachToDefaultButtonRead":
                        return PictureConverter.GetImage(ButtonIcons.AppObnevio);

                    case "attachButton":
                        return PictureConverter.GetImage(ButtonIcons.InfoAttachDocument);

                    case SaveToLFTag:
                        return PictureConverter.GetImage(ButtonIcons.SaveToLF, true);

                    case SaveToLFOpenFolderTag:
                    case SaveToDefaultFolderTag:
                        return PictureConverter.GetImage(ButtonIcons.SaveToLFPresetFolder, true);

                    case ConfigureArchiveTag:
                        return null;

                    case SaveAttachToLFTag:
                    case SaveAttachToDefaultTag:
                        return PictureConverter.GetImage(ButtonIcons.SaveAttachmentToLF, true);

                    case HelpTag:
                    case HelpContenTag:
                        return PictureConverter.GetImage(ButtonIcons.Help, true);

                    case HelpObnevioSiteTag:
                        return PictureConverter.GetImage(ButtonIcons.ObnevioWebSite, true);

                    case HelpSupportSiteTag:
                        return PictureConverter.GetImage(ButtonIcons.ObnevioSupportSite, true);
                }
            }
            catch (Exception ex)
            {
                EventLogger.LogException(ex);
            }

            return null;
        }

        /// <summary>
        /// Unlike the other callbacks, labels also cover group, tab and menu ids such as
        /// attachGroup, obnevioPluginTab and helpMenu. Most labels come from resource strings. The
        /// open-folder and default-folder pairs instead call SaveToOpenFolderLabel and
        /// SaveToDefaultFolderLabel, so their text is computed each time it is queried.
        /// </summary>
        public String GetLabel()
        {
            try
            {
                switch (controlId)
                {
                    case "attachGroup":
                    case "attachButton":
                        return Properties.Resources.RES13526;

                    case "saveToLFGroupRead":
                    case "saveToLFButtonRead":
                    case SaveToLFTag:
                        return Properties.Resources.RES12031;

                    // A fixed literal rather than a resource lookup.
                    case "obnevioPluginTab":
                    case ObnevioTag:
                        return "Obnevio";

                    case SaveToLFOpenFolderTag:
                    case SaveToLFOpenFolderButtonReadId:
                        return SaveToOpenFolderLabel();

                    case ConfigureArchiveTag:
                        return Properties.Resources.Outlook_Configure_Archive;

                    case SaveToDefaultFolderTag:
                    case SaveToDefaultFolderButtonReadId:
                        return SaveToDefaultFolderLabel();

                    case SaveAttachToLFTag:
                    case "saveAttachToLFButtonRead":
                        return Properties.Resources.Outlook_Save_Attachments_To_Obnevio;

                    case SaveAttachToDefaultTag:
                    case "saveAttachToDefaultButtonRead":
                        return Properties.Resources.Outlook_SaveAttachment_PresetFolder;

                    case "helpGroup":
                    case "helpMenu":
                    case HelpTag:
                        return Properties.Resources.RES12074;

                    case HelpContenTag:
                        return Properties.Resources.Office_Integration_Help_Content;

                    case HelpObnevioSiteTag:
                        return Properties.Resources.Obnevio_Web_Site;

                    case HelpSupportSiteTag:
                        return Properties.Resources.Obnevio_Support_Site;

                    case HelpAboutTag:
                        return Properties.Resources.About_Office_Integration;
                }
            }
            catch (Exception ex)
            {
                EventLogger.LogException(ex);
            }
            return null;
        }

        /// <summary>
        /// Tooltips exist only for the read-view buttons, attachButton and the help entries; other
        /// ids get null. There is no try/catch here, so an exception from a resource lookup reaches
        /// the caller.
        /// </summary>
        public String GetSupertip()
        {
            switch (controlId)
            {
                case "saveToLFButtonRead":
                    return Properties.Resources.RES13501;

                case SaveToLFOpenFolderButtonReadId:
                    return Properties.Resources.Outlook_Save_To_Obnevio_OpenFolder_Tooltip;

                case SaveToDefaultFolderButtonReadId:
                    return Properties.Resources.Outlook_Save_To_Obnevio_PresetFolder_Tooltip;

                case "saveAttachToLFButtonRead":
                    return Properties.Resources.Outlook_Save_Attachments_To_Obnevio_Tooltip;

                case "saveAttachToDefaultButtonRead":
                    return Properties.Resources.Outlook_SaveAttachment_PresetFolder_Tooltip;

                case "attachButton":
                    return Properties.Resources.RES13546;

                case HelpContenTag:
                    return Properties.Resources.Office_Integration_Help_Content;

                case HelpObnevioSiteTag:
                    return Properties.Resources.Obnevio_Web_Site;

                case HelpSupportSiteTag:
                    return Properties.Resources.Obnevio_Support_Site;

                case HelpAboutTag:
                    return Properties.Resources.About_Office_Integration;
            }
            return null;
        }

        /// <summary>
        /// Only the open-folder and default-folder pairs have a computed visibility; every other
        /// listed id is always shown. Ids not listed here, including attachButton and the group,
        /// tab and menu ids, return false.
        /// </summary>
        public bool GetVisible()
        {
            try
            {
                switch (controlId)
                {
                    case SaveToLFOpenFolderTag:
                    case SaveToLFOpenFolderButtonReadId:
                        return this.SaveToLFOpenFolderVisible();

                    case SaveToDefaultFolderTag:
                    case SaveToDefaultFolderButtonReadId:
                        return this.SaveToDefaultFolderVisible();

                    case SaveAttachToLFTag:
                    case SaveAttachToDefaultTag:
                    case "saveAttachToLFButtonRead":
                    case "saveAttachToDefaultButtonRead":
                    case SaveToLFTag:
                    case "saveToLFButtonRead":
                    case ObnevioTag:
                    case HelpTag:
                    case HelpContenTag:
                    case HelpObnevioSiteTag:
                    case HelpSupportSiteTag:
                    case HelpAboutTag:
                    case ConfigureArchiveTag:
                        return true;
                }
            }
            catch (Exception ex)
            {
                EventLogger.LogException(ex);
            }

            return false;
        }

        /// <summary>
        /// Tag ids act through the Selected methods and ButtonRead ids through the Inspector
        /// methods. Ids with no case, such as ConfigureArchiveTag and ObnevioTag, do nothing.
        /// </summary>
        public void Action()
        {
            try
            {
                switch (controlId)
                {
                    case SaveToLFTag:
                        this.SaveSelectedMailItemsToLF();
                        break;

                    case "saveToLFButtonRead":
                        this.SaveInspectorMailItemToLF();
                        break;

                    case SaveToLFOpenFolderTag:
                        this.SaveSelectedMailItemsToLFOpenFolder();
                        break;

                    case SaveToDefaultFolderTag:
                        this.SaveSelectedMailItemsToDefaultFolder();
                        break;

                    case SaveToLFOpenFolderButtonReadId:
                        this.SaveInspectorMailItemToLFOpenFolder();
                        break;

                    case SaveToDefaultFolderButtonReadId:
                        this.SaveInspectorMailItemToDefaultFolder();
                        break;

                    // The bool picks the target: false for the ToLF ids and true for the ToDefault
                    // ids. The same pairing holds for SaveInspectorAttachments below.
                    case SaveAttachToLFTag:
                        this.SaveSelectedAttachments(false);
                        break;

                    case SaveAttachToDefaultTag:
                        this.SaveSelectedAttachments(true);
                        break;

                    case "saveAttachToLFButtonRead":
                        this.SaveInspectorAttachments(false);
                        break;

                    case "saveAttachToDefaultButtonRead":
                        this.SaveInspectorAttachments(true);
                        break;

                    case "attachButton":
                        HandleAttachLfDocument();
                        break;

                    case HelpAboutTag:
                        HandleAboutInformation();
                        break;

                    case HelpContenTag:
                        WebsiteUtil.GotoWebSite(OPWebsites.OfficeIntegrationUserGuide);
                        break;

                    case HelpObnevioSiteTag:
                        WebsiteUtil.GotoWebSite(OPWebsites.ObnevioSite);
                        break;

                    case HelpSupportSiteTag:
                        WebsiteUtil.GotoWebSite(OPWebsites.ObnevioSupportSite);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Errors from any action are logged and swallowed, so a failed save leaves no
                // exception for the ribbon to handle.
                EventLogger.LogException(ex);
            }
        }

        public void Action(ref bool cancelDefault)
        {
            throw ER.NewNotImplementedException();
        }

        #endregion

    }
}
