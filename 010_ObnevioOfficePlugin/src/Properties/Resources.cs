namespace Obnevio.OfficePlugin.Properties
{
    /// <summary>
    /// The Outlook add-in's English menu and ribbon texts.
    /// </summary>
    internal static class Resources
    {
        internal static string About_Office_Integration { get { return "About Obnevio Office Integration"; } }
        internal static string Obnevio_Support_Site { get { return "Obnevio Support Site"; } }
        internal static string Obnevio_Web_Site { get { return "Obnevio Web Site"; } }
        internal static string Office_Integration_Help_Content { get { return "Help Contents"; } }
        internal static string Outlook_Configure_Archive { get { return "Configure Archive..."; } }
        internal static string Outlook_SaveAttachment_PresetFolder { get { return "Save Attachments to Preset Folder"; } }
        internal static string Outlook_SaveAttachment_PresetFolder_Tooltip { get { return "Save the attachments of the item to your preset Obnevio folder."; } }
        internal static string Outlook_Save_Attachments_To_Obnevio { get { return "Save Attachments to Obnevio"; } }
        internal static string Outlook_Save_Attachments_To_Obnevio_Tooltip { get { return "Save the attachments of the item to Obnevio."; } }
        internal static string Outlook_Save_To_Obnevio_OpenFolder_Tooltip { get { return "Save the item to the folder open in Obnevio."; } }
        internal static string Outlook_Save_To_Obnevio_PresetFolder_Tooltip { get { return "Save the item to your preset Obnevio folder."; } }
        internal static string RES12031 { get { return "Save to Obnevio"; } }
        internal static string RES12074 { get { return "Help"; } }
        internal static string RES13501 { get { return "Save the item to the Obnevio repository."; } }
        internal static string RES13526 { get { return "Attach from Obnevio"; } }
        internal static string RES13546 { get { return "Attach documents from the Obnevio repository to this item."; } }
    }
}
