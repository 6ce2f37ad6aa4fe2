using System;
using System.Collections.Generic;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Input bag for ImportTask; ImportTask copies every value in its constructor, so later changes
    /// here do not reach a task already built.
    /// </summary>
    public class ImportParameters
    {
        /// <summary>
        /// Repository name. Only needed if we create a new session as a result of the ImportTask
        /// </summary>
        public String RepositoryName
        {
            get;
            set;
        }

        /// <summary>
        /// Handle of the source item
        /// </summary>
        public String Handle
        {
            get;
            set;
        }

        /// <summary>
        /// Destination name of the entry
        /// </summary>
        public String DestName
        {
            get;
            set;
        }

        /// <summary>
        /// Destination folder of the entry
        /// </summary>
        public String DestFolder
        {
            get;
            set;
        }

        /// <summary>
        /// Volume that the import was stored in
        /// </summary>
        public int VolumeID
        {
            get;
            set;
        }

        /// <summary>
        /// Whether duplicate names in the collection are renamed
        /// </summary>
        public bool AutoRename
        {
            get;
            set;
        }

        /// <summary>
        /// Optional metadata changes that will be applied
        /// after import occurs but before the entry is committed to the repository.
        /// </summary>
        public MetadataChanges Metadata
        {
            get;
            set;
        }

        /// <summary>
        /// Whether or not to do OCR on the images.
        /// </summary>
        public bool GenerateText
        {
            get;
            set;
        }

        /// <summary>
        /// Whether or not to burst the images into 1 tif per page
        /// </summary>
        public bool GeneratePages
        {
            get;
            set;
        }

        /// <summary>
        /// The source entry id for checking in the document
        /// </summary>
        public int CheckInSourceID
        {
            get;
            set;
        }

        /// <summary>
        /// Special import options such as recursive, mask etc for an msg import
        /// </summary>
        public Dictionary<string, object> MsgOptions
        {
            get;
            set;
        }

        /// <summary>
        /// Special pdf import options such as interlaceing tokens etc for a pdf import.
        /// </summary>
        public Dictionary<string, object> PdfOptions
        {
            get;
            set;
        }

        /// <summary>
        /// The new version entry Id
        /// </summary>
        public int NewVersionEntryId
        {
            // A value above zero makes ImportTask.Start import a new version instead of a new
            // entry.
            get;
            set;
        }

        /// <summary>
        /// The new version comment
        /// </summary>
        public String VersionComment
        {
            get;
            set;
        }

        /// <summary>
        /// the new version labels
        /// </summary>
        public String[] VersionLabel
        {
            get;
            set;
        }

        /// <summary>
        /// new version classification level
        /// </summary>
        public int ClassificationLevel
        {
            get;
            set;
        }
    }

}
