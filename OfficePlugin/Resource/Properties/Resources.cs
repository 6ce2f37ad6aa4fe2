namespace Obnevio.OfficePlugin.Resource.Properties
{
    /// <summary>
    /// The add-ins' English texts.
    /// </summary>
    public static class Resources
    {
        public static string About_Office_Integration { get { return "About Obnevio Office Integration"; } }
        public static string CustomProperty_Captain { get { return "Insert a field value of the document"; } }
        public static string CustomProperty_CouldNotAdd { get { return "The document property \"{0}\" could not be added."; } }
        public static string ERR13036 { get { return "Finish editing the current cell, then try again."; } }
        public static string ERROR_CAPTAIN { get { return "Obnevio Error"; } }
        public static string WARNING_CAPTAIN { get { return "Obnevio Warning"; } }
        public static string Error_PermissionDeny { get { return "You do not have the right to import documents into this repository."; } }
        public static string Error_NotImplemented { get { return "This operation is not available here."; } }
        public static string Error_NoRepository { get { return "No repository was chosen."; } }
        public static string Error_LocalCopyMissing { get { return "The document could not be saved to a local file."; } }
        public static string ImportIsRunning { get { return "An import is already running. Wait until it has finished."; } }
        public static string MailSubject_Untitled { get { return "Untitled"; } }
        public static string NoAttachmentSelected { get { return "No attachment is selected."; } }
        public static string NoEmailSelected { get { return "No e-mail is selected."; } }
        public static string Obnevio_Support_Site { get { return "Obnevio Support Site"; } }
        public static string Obnevio_Web_Site { get { return "Obnevio Web Site"; } }
        public static string Office_Integration_Help_Content { get { return "Help Contents"; } }
        public static string OutlookImporter_ErrorFormat { get { return "{0} ({1})"; } }
        public static string Outlook_Save_To_Obnevio_OpenFolder { get { return "Save to Open Folder"; } }
        public static string Outlook_Save_To_Obnevio_OpenFolder_Format { get { return "Save to {0}"; } }
        public static string Outlook_Save_To_Obnevio_PresetFolder { get { return "Save to Preset Folder"; } }
        public static string OverwriteDocument_Option { get { return "Overwrite Document"; } }
        public static string RES12029 { get { return "Undo Check Out"; } }
        public static string RES12031 { get { return "Save to Obnevio"; } }
        public static string RES12041 { get { return "Check In"; } }
        public static string RES12043 { get { return "Check Out"; } }
        public static string RES12074 { get { return "Help"; } }
        public static string RES13501 { get { return "Save the current document to the Obnevio repository."; } }
        public static string RES13505 { get { return "Metadata"; } }
        public static string RES13506 { get { return "View the template and field values of the document."; } }
        public static string RES13508 { get { return "Save"; } }
        public static string RES13605 { get { return "Version Comment"; } }
        public static string RES13606 { get { return "Edit the comment the next version is saved with."; } }
        public static string RES13607 { get { return "Obnevio"; } }
        public static string RES13610 { get { return "Save as New Version"; } }
        public static string RES13611 { get { return "Save as New Document"; } }
        public static string RES13612 { get { return "Save as New Document in Link Group"; } }
        public static string Ribbon_Obnevio_Tokens { get { return "Obnevio Fields"; } }
        public static string SaveDocument_Caption { get { return "Save to Obnevio"; } }
        public static string SaveDocument_Folder { get { return "Folder"; } }
        public static string SaveDocument_Name { get { return "Name"; } }
        public static string Repository_Caption { get { return "Choose a Repository"; } }
        public static string Cloud_Caption { get { return "Obnevio Cloud Address"; } }
        public static string Attachments_Caption { get { return "Save Attachments"; } }
        public static string Attachments_OpenFolder { get { return "Save to the open folder"; } }
        public static string AuditReason_Caption { get { return "Reason for Export"; } }
        public static string AttachDocument_Caption { get { return "Attach Documents from Obnevio"; } }
        public static string AttachDocument_Paths { get { return "Document paths, one per line"; } }
        public static string AttachDocument_Shortcut { get { return "Attach as shortcuts"; } }
        public static string Import_Progress { get { return "Importing {0} of {1}"; } }
        public static string Import_Errors { get { return "{0} item(s) could not be imported."; } }
        public static string Import_Done { get { return "{0} item(s) were saved to {1}."; } }
        public static string VersionComment_Caption { get { return "Version Comment"; } }
        public static string Metadata_Format { get { return "Template: {0}"; } }
        public static string About_Format { get { return "Obnevio Office Integration {0}"; } }
        public static string Document_Format { get { return "Repository: {0}, entry {1} ({2})"; } }
    }
}
