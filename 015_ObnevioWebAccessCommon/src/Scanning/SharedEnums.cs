using Obnevio.WebAccess.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.WebAccess.Common.Scanning
{
    #region Enumerations

    /// <summary>
    /// Flags indicating whether a scanning task should be performed
    /// in addition to requested entry creation.
    /// </summary>
    [Flags]
    public enum ScanningCreateDocumentOptions
    {
        /// <summary>
        /// Do not perform any additional task.
        /// </summary>
        None = 0x00,
        /// <summary>
        /// Rename the created entry if there is name conflict with an existing entry.
        /// </summary>
        AutoRename = 0x01,
    }

    /// <summary>
    /// Extra information to be returned with a scanning entry listing.
    /// </summary>
    [Flags]
    public enum ScanningEntryListingFlags
    {
        /// <summary>
        /// Return none of the extra parameters.
        /// </summary>
        None = 0x00,
        /// <summary>
        /// Return a flag indicating whether result was a folder.
        /// </summary>
        Folder = 0x01,
        /// <summary>
        /// Return a flag indicating whether result was a record series.
        /// </summary>
        RecordSeries = 0x02 | Folder,
        /// <summary>
        /// Return a flag indicating whether result was a record folder.
        /// </summary>
        RecordFolder = 0x04 | Folder,
        /// <summary>
        /// Return a flag indicating whether result was a shortcut.
        /// </summary>
        Shortcut = 0x10,
        /// <summary>
        /// Return a flag indicating whether the result has children.
        /// </summary>
        HasChildren = 0x20,
    }

    /// <summary>
    /// Flags indicating which additional entry properties should be set
    /// while making a request to update an entry.
    /// </summary>
    [Flags]
    public enum ScanningEntryUpdateOptions
    {
        /// <summary>
        /// Do not set any properties.
        /// </summary>
        Default = 0x00,
        /// <summary>
        /// Set the volume property.
        /// </summary>
        Volume = 0x01,
        /// <summary>
        /// Set the template to use for setting the fields.
        /// </summary>
        Template = 0x02,
        /// <summary>
        /// Set the list of tags to associate with the entry.
        /// </summary>
        Tags = 0x04,
        /// <summary>
        /// Set the maximum number of pages in this entry.
        /// </summary>
        PageCount = 0x08,
        /// <summary>
        /// Set the fields of this entry.
        /// </summary>
        Fields = 0x10 | Template | Tags,
        /// <summary>
        /// Combination of all additional options.
        /// </summary>
        All = 0x0FFFFFFF,
    }

    /// <summary>
    /// Options to be used when updating metadata fields.
    /// </summary>
    [Flags]
    public enum ScanningUpdateMetadataOptions : byte
    {
        /// <summary>
        /// Do not perform any operation.
        /// </summary>
        None = 0x00,
        /// <summary>
        /// Update the metadata fields of the input entry.
        /// </summary>
        Fields = 0x01,
        /// <summary>
        /// Apply the given template to the entry.
        /// </summary>
        Template = 0x02,
        /// <summary>
        /// Add the tags to the entry.
        /// </summary>
        Tags = 0x04,
        /// <summary>
        /// Edit an existing entry instead of its LinkedDocument.
        /// </summary>
        ExistingDocument = 0x08,
        /// <summary>
        /// Combination of the most common options.
        /// </summary>
        Default = Fields | Template | Tags,
    }

    /// <summary>
    /// Types of Obnevio entries.
    /// </summary>
    public enum ScanningEntryType
    {
        /// <summary>
        /// Entry is a Document.
        /// </summary>
        Document,
        /// <summary>
        /// Entry is a Folder.
        /// </summary>
        Folder,
        /// <summary>
        /// Entry is any other type.
        /// </summary>
        Other
    }

    /// <summary>
    /// Types of Obnevio fields.
    /// </summary>
    public enum ScanningFieldType
    {
        /// <summary>
        /// The field contains text data.
        /// </summary>
        String,
        /// <summary>
        /// The field contains date data.
        /// </summary>
        Date,
        /// <summary>
        /// The field contains time data.
        /// </summary>
        Time,
        /// <summary>
        /// The field contains date and time data.
        /// </summary>
        DateTime,
        /// <summary>
        /// The field contains multiple choice data.
        /// </summary>
        List,
        /// <summary>
        /// The field contains decimal data.
        /// </summary>
        Numeric,
        /// <summary>
        /// The field contains large blocks of binary data.
        /// </summary>
        Binary, // Not documented in the API.
        /// <summary>
        /// The field contains short integer data.
        /// </summary>
        Short, // Not documented in the API.
        /// <summary>
        /// The field contains long integer data.
        /// </summary>
        Long, // Not documented in the API.
    }

    /// <summary>
    /// Flags indicating what a user may do with a field.
    /// </summary>
    [Flags]
    public enum ScanningFieldSecurity
    {
        /// <summary>
        /// Nothing is permitted.
        /// </summary>
        None = 0x00,
        /// <summary>
        /// Field may be read.
        /// </summary>
        Read = 0x01,
        /// <summary>
        /// Field may be created.
        /// </summary>
        Create = 0x02,
        /// <summary>
        /// Field may be changed.
        /// </summary>
        Edit = 0x04,
    }

    /// <summary>
    /// Error codes specific to Obnevio Scanning methods.
    /// </summary>
    public enum ScanningLfsoErrorEnum
    {
        /// <summary>
        /// No connection has been set.
        /// </summary>
        NoConnectionSet = 771,
        /// <summary>
        /// No response was received.
        /// </summary>
        NoResponse = 780,
        /// <summary>
        /// The response was invalid.
        /// </summary>
        BadResponse = 781,
        /// <summary>
        /// The operation timed out.
        /// </summary>
        OperationTimedOut = 784,
        /// <summary>
        /// The connection is invalid.
        /// </summary>
        InvalidConnection = 790,
        /// <summary>
        /// Could not connect.
        /// </summary>
        CouldNotConnect = 797,
    }

    /// <summary>
    /// Error codes specific to the Server.
    /// </summary>
    public enum ScanningCrErrorEnum
    {
        /// <summary>
        /// Invalid operation
        /// </summary>
        LFCR_E_INVALID_OPERATION = 9000,
        /// <summary>
        /// Entry not found
        /// </summary>
        LFCR_E_ENTRY_NOT_FOUND = 9001,
        /// <summary>
        /// Entry already exists
        /// </summary>
        LFCR_E_ALREADY_EXISTS = 9002,
        /// <summary>
        /// Entry has no document images
        /// </summary>
        LFCR_E_ENTRY_NO_RENDITION = 9003,
        /// <summary>
        /// IO error
        /// </summary>
        LFCR_E_IO = 9004,
        /// <summary>
        /// Volume is readonly
        /// </summary>
        LFCR_E_VOL_READONLY = 9005,
        /// <summary>
        /// Volume not found
        /// </summary>
        LFCR_E_VOL_NOT_FOUND = 9006,
        /// <summary>
        /// Path too long
        /// </summary>
        LFCR_E_PATH_TOO_LONG = 9007,
        /// <summary>
        /// Database error
        /// </summary>
        LFCR_E_DATABASE = 9008,
        /// <summary>
        /// Insufficient disk space
        /// </summary>
        LFCR_E_NO_SPACE = 9009,
        /// <summary>
        /// Bad logon credentials
        /// </summary>
        LFCR_E_BAD_AUTH = 9010,
        /// <summary>
        /// Account is locked
        /// </summary>
        LFCR_E_ACCT_LOCKED = 9011,
        /// <summary>
        /// Trustee not found
        /// </summary>
        LFCR_E_TRUSTEE_NOT_FOUND = 9012,
        /// <summary>
        /// Access denied
        /// </summary>
        LFCR_E_ACCESS_DENIED = 9013,
        /// <summary>
        /// Entry is locked
        /// </summary>
        LFCR_E_ENTRY_LOCKED = 9014,
        /// <summary>
        /// Field set not found
        /// </summary>
        LFCR_E_PSET_NOT_FOUND = 9015,
        /// <summary>
        /// Field not found
        /// </summary>
        LFCR_E_PROP_NOT_FOUND = 9016,
        /// <summary>
        /// Invalid field value
        /// </summary>
        LFCR_E_PROP_BAD_VALUE = 9017,
        /// <summary>
        /// Repository not found
        /// </summary>
        LFCR_E_REPOSITORY_NOT_FOUND = 9018,
        /// <summary>
        /// Invalid name
        /// </summary>
        LFCR_E_INVALID_NAME = 9019,
        /// <summary>
        /// Parameter out of range
        /// </summary>
        LFCR_E_OUT_OF_RANGE = 9020,
        /// <summary>
        /// Page not found
        /// </summary>
        LFCR_E_PAGE_NOT_FOUND = 9021,
        /// <summary>
        /// Volume busy
        /// </summary>
        LFCR_E_VOL_BUSY = 9022,
        /// <summary>
        /// Field set busy
        /// </summary>
        LFCR_E_PSET_BUSY = 9023,
        /// <summary>
        /// Field busy
        /// </summary>
        LFCR_E_PROP_BUSY = 9024,
        /// <summary>
        /// Repository configuration information is invalid
        /// </summary>
        LFCR_E_REPOSITORY_CONFIG = 9025,
        /// <summary>
        /// Volume corrupt
        /// </summary>
        LFCR_E_VOL_CORRUPT = 9026,
        /// <summary>
        /// Password forbidden
        /// </summary>
        LFCR_E_PASSWORD_FORBIDDEN = 9027,
        /// <summary>
        /// Missing data
        /// </summary>
        LFCR_E_MISSING_DATA = 9028,
        /// <summary>
        /// Maximum number of repositories reached
        /// </summary>
        LFCR_E_MAX_REPOSITORIES = 9029,
        /// <summary>
        /// Maximum number of sessions reached
        /// </summary>
        LFCR_E_MAX_SESSIONS = 9030,
        /// <summary>
        /// Maximum number of volumes reached
        /// </summary>
        LFCR_E_MAX_VOLUMES = 9031,
        /// <summary>
        /// Maximum property count of 4096 has been reached.
        /// </summary>
        LFCR_E_MAX_PROP = 9032,
        /// <summary>
        /// Exceeded maximum folder depth.
        /// </summary>
        LFCR_E_MAX_DEPTH = 9033,
        /// <summary>
        /// Maximum number of entries reached
        /// </summary>
        LFCR_E_MAX_ENTRIES = 9034,
        /// <summary>
        /// Another operation is using this session
        /// </summary>
        LFCR_E_SESSION_BUSY = 9035,
        /// <summary>
        /// Unknown error
        /// </summary>
        LFCR_E_UNKNOWN = 9036,
        /// <summary>
        /// Invalid session
        /// </summary>
        LFCR_E_INVALID_SESSION = 9037,
        /// <summary>
        /// Invalid handle
        /// </summary>
        LFCR_E_INVALID_HANDLE = 9038,
        /// <summary>
        /// Multi status
        /// </summary>
        LFCR_E_MULTISTATUS = 9039,
        /// <summary>
        /// Insufficient buffer
        /// </summary>
        LFCR_E_INSUFFICIENT_BUFFER = 9040,
        /// <summary>
        /// Maximum property set count of 128 was reached.
        /// </summary>
        LFCR_E_MAX_PROPSET = 9041,
        /// <summary>
        /// Server request timed out
        /// </summary>
        LFCR_E_REQUEST_TIMEOUT = 9042,
        /// <summary>
        /// Database connection error
        /// </summary>
        LFCR_E_DBCONN = 9043,
        /// <summary>
        /// Invalid volume path
        /// </summary>
        LFCR_E_INVALID_VOL_PATH = 9044,
        /// <summary>
        /// Object is locked
        /// </summary>
        LFCR_E_OBJECT_LOCKED = 9045,
        /// <summary>
        /// Invalid database repository
        /// </summary>
        LFCR_E_INVALID_REPOSITORY = 9046,
        /// <summary>
        /// Modified since specified time.
        /// </summary>
        LFCR_E_MODIFIED_SINCE = 9047,
        /// <summary>
        /// Invalid security identifier
        /// </summary>
        LFCR_E_INVALID_SID = 9048,
        /// <summary>
        /// Caller is terminating itself.
        /// </summary>
        LFCR_E_SELF_TERMINATION = 9049,
        /// <summary>
        /// Invalid column
        /// </summary>
        LFCR_E_INVALID_COLUMN = 9050,
        /// <summary>
        /// Invalid operation identifier
        /// </summary>
        LFCR_E_INVALID_OPERATION_IDENTIFIER = 9051,
        /// <summary>
        /// Operation canceled
        /// </summary>
        LFCR_E_OPERATION_CANCELED = 9052,
        /// <summary>
        /// Insufficient circulation space
        /// </summary>
        LFCR_E_INSUFFICIENT_SPACE = 9053,
        /// <summary>
        /// Failed dependency
        /// </summary>
        LFCR_E_FAILED_DEPENDENCY = 9054,
        /// <summary>
        /// Logical volume I/O
        /// </summary>
        LFCR_E_LOGICAL_VOL_IO = 9055,
        /// <summary>
        /// Mount volume
        /// </summary>
        LFCR_E_MOUNT_VOL = 9056,
        /// <summary>
        /// Invalid xml
        /// </summary>
        LFCR_E_INVALID_XML = 9057,
        /// <summary>
        /// Object is deleted
        /// </summary>
        LFCR_E_OBJECT_DELETED = 9058,
        /// <summary>
        /// Sharing violation
        /// </summary>
        LFCR_E_SHARING_VIOLATION = 9059,
        /// <summary>
        /// Annotation not found
        /// </summary>
        LFCR_E_ANN_NOT_FOUND = 9060,
        /// <summary>
        /// Folder not empty
        /// </summary>
        LFCR_E_FOLDER_NOT_EMPTY = 9061,
        /// <summary>
        /// Precondition failed
        /// </summary>
        LFCR_E_PRECOND_FAILED = 9063,
        /// <summary>
        /// Annotations per volume exceeded
        /// </summary>
        LFCR_E_TOO_MANY_ANNOTATIONS = 9064,
        /// <summary>
        /// Annotations have been created by different products
        /// </summary>
        LFCR_E_ANNOTATION_MISMATCH = 9065,
        /// <summary>
        /// Missing required property
        /// </summary>
        LFCR_E_MISSING_REQUIRED_PROPERTY = 9066,
        /// <summary>
        /// Session terminated
        /// </summary>
        LFCR_E_SESSION_TERMINATED = 9067,
        /// <summary>
        /// Shortcut violation -e.g. attempted move of origianl document pages or entry to folder under shortcut.
        /// </summary>
        LFCR_E_SHORTCUT_VIOLATION = 9068,
        /// <summary>
        /// Missing SQL
        /// </summary>
        LFCR_E_MISSING_SQL = 9069,
        /// <summary>
        /// One or more WBEM components failed
        /// </summary>
        LFCR_WBEM_ERROR = 9070,
        /// <summary>
        /// The WBEM kernel namespace parameter was not specified.
        /// </summary>
        LFCR_WBEM_NAMESPACE = 9071,
        /// <summary>
        /// Field condition not satisfied
        /// </summary>
        LFCR_E_PROP_COND_NOT_SATISFIED = 9072,
        /// <summary>
        /// Password login forbidden
        /// </summary>
        LFCR_E_PASSWORD_LOGIN_FORBIDDEN = 9073,
        /// <summary>
        /// Password change forbidden
        /// </summary>
        LFCR_E_PASSWORD_CHANGE_FORBIDDEN = 9074,
        /// <summary>
        /// Password expired
        /// </summary>
        LFCR_E_PASSWORD_EXPIRED = 9075,
        /// <summary>
        /// Temporary password expired
        /// </summary>
        LFCR_E_PASSWORD_TEMP_EXPIRED = 9076,
        /// <summary>
        /// Tag not found
        /// </summary>
        LFCR_E_TAG_NOT_FOUND = 9077,
        /// <summary>
        /// Tag is not secure
        /// </summary>
        LFCR_E_TAG_NOT_SECURE = 9078,
        /// <summary>
        /// Database property not found
        /// </summary>
        LFCR_E_DBPROP_NOT_FOUND = 9079,
        /// <summary>
        /// Trustee attribute not found
        /// </summary>
        LFCR_E_TRUSTEE_ATTR_NOT_FOUND = 9080,
        /// <summary>
        /// Maximum number of notification registrations reached
        /// </summary>
        LFCR_E_MAX_NOTIFICATION_REGISTRATION = 9081,
        /// <summary>
        /// Invalid callback id
        /// </summary>
        LFCR_E_INVALID_CALLBACK_ID = 9082,
        /// <summary>
        /// No overlapped i/o
        /// </summary>
        LFCR_S_NO_OVERLAPPED_IO = 9083,
        /// <summary>
        /// Syntax error
        /// </summary>
        LFCR_E_SYNTAX = 9084,
        /// <summary>
        /// Unrecognized character
        /// </summary>
        LFCR_E_UNRECOGNIZED_CHARACTER = 9085,
        /// <summary>
        /// Unrecognized identifier
        /// </summary>
        LFCR_E_UNRECOGNIZED_IDENT = 9086,
        /// <summary>
        /// Multiple contains expressions
        /// </summary>
        LFCR_E_MULTIPLE_CONTAINS_EXPRS = 9087,
        /// <summary>
        /// Type mismatch
        /// </summary>
        LFCR_E_TYPE_MISMATCH = 9088,
        /// <summary>
        /// Ambiguous column name
        /// </summary>
        LFCR_E_AMBIGUOUS_COLUMN = 9089,
        /// <summary>
        /// Wrong number of function parameters
        /// </summary>
        LFCR_E_WRONG_ARITY = 9090,
        /// <summary>
        /// Unexpected end of WQL expression
        /// </summary>
        LFCR_E_UNEXPECTED_EOF = 9091,
        /// <summary>
        /// Attempt to set an entry's volume id
        /// </summary>
        LFCR_E_COPYING_VOLUME_ID = 9092,
        /// <summary>
        /// Entry has invalid id
        /// </summary>
        LFCR_E_INVALID_ID = 9093,
        /// <summary>
        /// Entry link type not found
        /// </summary>
        LFCR_E_LINK_TYPE_NOT_FOUND = 9094,
        /// <summary>
        /// Entry link not found
        /// </summary>
        LFCR_E_ENTRY_LINK_NOT_FOUND = 9095,
        /// <summary>
        /// Entry digital signature is not found
        /// </summary>
        LFCR_E_STAMP_NOT_FOUND = 9096,
        /// <summary>
        /// Attempt to modify a read-only entry digital signature
        /// </summary>
        LFCR_E_STAMP_READ_ONLY = 9097,
        /// <summary>
        /// Entry is not versioned
        /// </summary>
        LFCR_E_NOT_VERSIONED = 9098,
        /// <summary>
        /// Entry is already checked out
        /// </summary>
        LFCR_E_ALREADY_CHECKED_OUT = 9099,
        /// <summary>
        /// Entry is not checked out
        /// </summary>
        LFCR_E_NOT_CHECKED_OUT = 9100,
        /// <summary>
        /// Entry is not checked in
        /// </summary>
        LFCR_E_NOT_CHECKED_IN = 9101,
        /// <summary>
        /// Version not found
        /// </summary>
        LFCR_E_VERSION_NOT_FOUND = 9102,
        /// <summary>
        /// Version label not found
        /// </summary>
        LFCR_E_VERSION_LABEL_NOT_FOUND = 9103,
        /// <summary>
        /// Duplicate win user given to create client MUST RESULT IN ERROR
        /// </summary>
        LFCR_E_DUPLICATE_WIN_USER = 9104,
        /// <summary>
        /// Session is read-only
        /// </summary>
        LFCR_E_SESSION_READ_ONLY = 9105,
        /// <summary>
        /// Invalid HTTP response
        /// </summary>
        LFCR_E_INVALID_HTTP_RESPONSE = 9106,
        /// <summary>
        /// HTTP error condition
        /// </summary>
        LFCR_E_HTTP_ERROR = 9107,
        /// <summary>
        /// Password protector failed execution.
        /// </summary>
        LFCR_E_PASSWORDPROTECTOR_FAILURE = 9108,
        /// <summary>
        /// Mount repository
        /// </summary>
        LFCR_E_MOUNT_REPOSITORY = 9109,
        /// <summary>
        /// Wrong schema version
        /// </summary>
        LFCR_E_WRONG_SCHEMA_VERSION = 9110,
        /// <summary>
        /// Records management object not found
        /// </summary>
        LFCR_E_RECMGMT_OBJECT_NOT_FOUND = 9111,
        /// <summary>
        /// Bad briefcase
        /// </summary>
        LFCR_E_BAD_BRIEFCASE = 9112,
        /// <summary>
        /// Password has already been used within this user's current password policy.
        /// </summary>
        LFCR_E_PASSWORD_REUSED = 9113,
        /// <summary>
        /// The record series for a record cannot be determined
        /// </summary>
        LFCR_E_SERIES_PARENT = 9114,
        /// <summary>
        /// Invalid Records state transition attempted
        /// </summary>
        LFCR_E_INVALID_RM_STATE = 9115,
        /// <summary>
        /// Invalid Records event
        /// </summary>
        LFCR_E_INVALID_RM_EVENT = 9116,
        /// <summary>
        /// Cutoff or purge date not reached yet
        /// </summary>
        LFCR_E_NOT_YET_ELIGIBLE = 9117,
        /// <summary>
        /// Disposition changes not allowed after entries enter recycle
        /// </summary>
        LFCR_E_PERMANENT = 9118,
        /// <summary>
        /// Field set is being used by some entries
        /// </summary>
        LFCR_E_PSET_IN_USE = 9119,
        /// <summary>
        /// Tag is being used by some entries
        /// </summary>
        LFCR_E_TAG_IN_USE = 9120,
        /// <summary>
        /// Key pair not found
        /// </summary>
        LFCR_E_KEY_PAIR_NOT_FOUND = 9121,
        /// <summary>
        /// Field set is being used by some entries in the recycle bin
        /// </summary>
        LFCR_E_PSET_IN_USE_RECYCLED = 9122,
        /// <summary>
        /// Attempted to start a disposition action while one was already in progress
        /// </summary>
        LFCR_E_BACKGROUND_PURGE = 9123,
        /// <summary>
        /// Tag is being used by some entries in the recycle bin
        /// </summary>
        LFCR_E_TAG_IN_USE_RECYCLED = 9124,
        /// <summary>
        /// Audit trail reason ID is not found in the database
        /// </summary>
        LFCR_E_AUDIT_REASON_NOT_FOUND = 9125,
        /// <summary>
        /// Audit trail reason ID is invalid
        /// </summary>
        LFCR_E_AUDIT_INVALID_REASON = 9126,
        /// <summary>
        /// Licenses for this many named users are not supported
        /// </summary>
        LFCR_E_TOO_MANY_NAMED_USERS = 9127,
        /// <summary>
        /// Briefcase import failed
        /// </summary>
        LFCR_E_BRIEFCASE_IMPORT_FAILED = 9128,
        /// <summary>
        /// Briefcase export failed
        /// </summary>
        LFCR_E_BRIEFCASE_EXPORT_FAILED = 9129,
        /// <summary>
        /// Volume is not online
        /// </summary>
        LFCR_E_VOLUME_OFFLINE = 9130,
        /// <summary>
        /// Could not connect to search engine
        /// </summary>
        LFCR_E_SEARCH_ENGINE_CONNECTION_FAILED = 9131,
        /// <summary>
        /// General search engine failure
        /// </summary>
        LFCR_E_SEARCH_ENGINE_ERROR = 9132,
        /// <summary>
        /// Text not not found.
        /// </summary>
        LFCR_E_TEXT_OUT_OF_RANGE = 9133,
        /// <summary>
        /// Location not found
        /// </summary>
        LFCR_E_LOC_OUT_OF_RANGE = 9134,
        /// <summary>
        /// Thumbnail not found.
        /// </summary>
        LFCR_E_THMB_OUT_OF_RANGE = 9135,
        /// <summary>
        /// Unrecognized search dialect
        /// </summary>
        LFCR_E_UNKNOWN_QUERY_DIALECT = 9136,
        /// <summary>
        /// Version group doesn't exist
        /// </summary>
        LFCR_E_VERGROUP_NOTEXIST = 9137,
        /// <summary>
        /// Version group with same name exists
        /// </summary>
        LFCR_E_VERGROUP_DUPLICATE = 9138,
        /// <summary>
        /// Version in versiongroup doesn't exist
        /// </summary>
        LFCR_E_VERGROUP_VER_NOTEXIST = 9139,
        /// <summary>
        /// Document not in versiongroup 
        /// </summary>
        LFCR_E_VERGROUP_DOC_NOTEXIST = 9140,
        /// <summary>
        /// Document is either in the VRC or has been modified 
        /// </summary>
        LFCR_E_VERGROUP_BADVER = 9141,
        /// <summary>
        /// Unrecognized search engine response error
        /// </summary>
        LFCR_E_SEARCH_ENGINE_RESPONSE_ERROR = 9142,
        /// <summary>
        /// Search engine search context/hit error 
        /// </summary>
        LFCR_E_SEARCH_CONTEXT_HIT_ERROR = 9143,
        /// <summary>
        /// No search engine word found error 
        /// </summary>
        LFCR_E_WORD_FOUND_ERROR = 9144,
        /// <summary>
        /// Error attempting to modify database: unrecognized table or column.
        /// </summary>
        LFCR_E_UNRECOGNIZED_LF_TABLE_OR_COLUMN = 9145,
        /// <summary>
        /// Specified correlation name is repeated.
        /// </summary>
        LFCR_E_REPEATED_CORRELATION_NAME = 9146,
        /// <summary>
        /// Similar volume resource already exists
        /// </summary>
        LFCR_E_VOLUME_EXISTS = 9147,
        /// <summary>
        /// A column prefix is missing or incorrect
        /// </summary>
        LFCR_E_INVALID_COLUMN_PREFIX = 9148,
        /// <summary>
        /// Specified correlation name conflicts with an existing table.
        /// </summary>
        LFCR_E_CORRELATION_NAME_CONFLICT = 9149,
        /// <summary>
        /// Specified correlation name is repeated.
        /// </summary>
        LFCR_E_EXPOSED_NAME_DUPLICATED = 9150,
        /// <summary>
        /// Ambiguous column name.
        /// </summary>
        LFCR_E_AMBIGUOUS_COLUMN_NAME = 9151,
        /// <summary>
        /// Account is locked for unused acounts.
        /// </summary>
        LFCR_E_ACCT_LOCKED_UNUSED = 9152,
        /// <summary>
        /// Account is locked because of too many failed login attempts.
        /// </summary>
        LFCR_E_ACCT_LOCKED_BAD_LOGIN = 9153,
        /// <summary>
        /// The fields are not of the same data type, and can therefore not be copied or moved.
        /// </summary>
        LFCR_E_PROP_NOT_COMPATIBLE = 9154,
        /// <summary>
        /// The search expression has no final quote character.
        /// </summary>
        LFCR_E_MISSING_FINAL_QUOTE = 9155,
        /// <summary>
        /// There was an error constructing a thumbnail.
        /// </summary>
        LFCR_E_THUMBNAIL_GEN = 9156,
        /// <summary>
        /// A password many not contain the user's name.
        /// </summary>
        LFCR_E_PASSWORD_CONTAINS_NAME = 9157,
        /// <summary>
        /// The proposed password is shorter than the minimum required password length.
        /// </summary>
        LFCR_E_PASSWORD_TOO_SHORT = 9158,
        /// <summary>
        /// Fields of date data type are not allowed in this context.
        /// </summary>
        LFCR_E_TEMPLATE_FIELD_DATE_TYPE = 9159,
        /// <summary>
        /// The specified SQL string does not refer to a valid system search.  Use the correct ldbtype, or create the system search first.
        /// </summary>
        LFCR_E_INVALID_SYS_SEARCH_TYPE = 9160,
        /// <summary>
        /// The proposed date string is not in the current culture's date format.
        /// </summary>
        LFCR_E_INVALID_DATE_FORMAT = 9161,
        /// <summary>
        /// The proposed datetime string is not in the current culture's datetime format.
        /// </summary>
        LFCR_E_INVALID_DATETIME_FORMAT = 9162,
        /// <summary>
        /// Password was rejected because it matches the temporary password the user was assigned.
        /// </summary>
        LFCR_E_TEMP_PASSWORD_CONFLICT = 9163,
        /// <summary>
        /// Bad Template Field or List Element configuration.
        /// </summary>
        LFCR_E_TEMPLATE_XML_CONFIG = 9164,
        /// <summary>
        /// SQL connect failure
        /// </summary>
        LFCR_E_SQL_CONNECT = 9165,
        /// <summary>
        /// WBEM initialization error.
        /// </summary>
        LFCR_WBEM_INIT_ERROR = 9166,
        /// <summary>
        /// Operation with partially locked entry.
        /// </summary>
        LFCR_E_ENTRY_PLOCKED = 9167,
        /// <summary>
        /// The operation failed because the given template/tags
        /// addition would exceed the property set limit.
        /// </summary>
        LFCR_E_TOO_MANY_PROPS_IN_PSET = 9168,
        /// <summary>
        /// Synchronous search timed out
        /// </summary>
        LFCR_E_SYCH_SEARCH_TIMEOUT = 9169,

        /// <summary>
        /// Informational error code. Out of repository pointers.
        /// </summary>
        LFCR_I_REP_OUT_OF_POINTERS = 10000,
        /// <summary>
        /// Informational error code. Repository name too long.
        /// </summary>
        LFCR_I_REP_NAME_TOO_LONG = 10001,
        /// <summary>
        /// Informational error code. Auto mounting disabled for failing repository.
        /// </summary>
        LFCR_I_REP_AUTO_MOUNT_DISABLED = 10002,
        /// <summary>
        /// Informational error code. Repository is not using a valid DBMS.
        /// </summary>
        LFCR_I_REP_INVALID_DBMS = 10003,
        /// <summary>
        /// Informational error code. The repository DBMS is empty or not read correctly.
        /// </summary>
        LFCR_I_REP_DBMS_READ_ERROR = 10004,
        /// <summary>
        /// Informational error code. The connect string for the requested repository is in an invalid format.
        /// </summary>
        LFCR_I_REP_CON_STRING_INVALID = 10005,
        /// <summary>
        /// Informational error code. The connect string for the requested repository is empty or not read correctly.
        /// </summary>
        LFCR_I_REP_CON_STRING_READ_ERROR = 10006,
        /// <summary>
        /// Informational error code. The repository directory path is not valid.
        /// </summary>
        LFCR_I_REP_PATH_ERROR = 10007,
        /// <summary>
        /// Informational error code. The repository GUID is not in a valid format.
        /// </summary>
        LFCR_I_REP_GUID_ERROR = 10008,
        /// <summary>
        /// Informational error code. Could not open or create repository registry key.
        /// </summary>
        LFCR_I_REP_KEY_CREATE_ERROR = 10009,
        /// <summary>
        /// Informational error code. Repository registry key already exists.
        /// </summary>
        LFCR_I_REP_REG_EXISTS = 10010,
        /// <summary>
        /// Informational error code. System error trying to write repository key.
        /// </summary>
        LFCR_I_REP_REG_WRITE_ERROR = 10011,
        /// <summary>
        /// Informational error code. DBMS set to unspecified type.
        /// </summary>
        LFCR_I_DBMS_UNKNOWN = 10012,
        /// <summary>
        /// Informational error code. Repository path directory error
        /// </summary>
        LFCR_I_REP_PATH_CREATE_ERROR = 10013,
        /// <summary>
        /// Informational error code. Creation of search indexes in the database failed because the user did not have the appropriate permissions. 
        /// </summary>
        LFCR_I_SEARCH_INDEXES_CREATE_ERROR = 10014,
        /// <summary>
        /// Informational error code. DBMS not supported by current Obnevio license. 
        /// </summary>
        LFCR_I_DBMS_UNLICENSED = 10015,
    }

    /// <summary>
    /// Parts of a negotiation process results
    /// </summary>
    [Flags]
    public enum ScanningNegotiationResults
    {
        /// <summary>
        /// No results
        /// </summary>
        None = 0,
        /// <summary>
        /// Specified repository was found in the server
        /// </summary>
        RepositoryFound = 0x00000001,
        /// <summary>
        /// Server requires login
        /// </summary>
        LoginRequired = 0x00000002,
        /// <summary>
        /// Password expired and session must be upgraded
        /// </summary>
        PasswordChangeRequired = 0x00000004,
        /// <summary>
        /// Connection is shared with someone
        /// </summary>
        SharedConnection = 0x00000010,
        /// <summary>
        /// Auto-logon connection
        /// </summary>
        AutoLogonConnection = 0x00000020,
        /// <summary>
        /// Windows authenticated connection
        /// </summary>
        WindowsConnection = 0x00000040,
        /// <summary>
        /// Challenge/response authenticated connection
        /// </summary>
        ChallengeResponse = 0x00000080,
        /// <summary>
        /// Authentication key given at logon
        /// </summary>
        AuthenticationKeyGiven = 0x00000100,
        /// <summary>
        /// Cached connection
        /// </summary>
        CachedConnection = 0x00000200,
        /// <summary>
        /// Access denied for user
        /// </summary>
        AccessDenied_User = 0x00000400,
    }

    /// <summary>
    /// Parts of a negotiation process requested
    /// </summary>
    [Flags]
    public enum ScanningNegotiationFlags
    {
        /// <summary>
        /// Nothing requested
        /// </summary>
        Default = 0,
        /// <summary>
        /// The negotiation is a reconnection attempt
        /// </summary>
        ReconnectionAttempt = 0x00000001,
        /// <summary>
        /// Negotiate a challenge/response authentication mechanism
        /// </summary>
        ChallengeProvided = 0x00000002,
        /// <summary>
        /// Force no Windows authentication to complete the negotiation process
        /// </summary>
        NoWindowsAuthentication = 0x00000004,
        /// <summary>
        /// Force no auto login to complete the negotiation process
        /// </summary>
        NoAutoLogin = 0x00000008,
        /// <summary>
        /// If supported by the server, create a diagnostic trace file
        /// </summary>
        DiagnosticsMode = 0x00000010,
        /// <summary>
        /// If supported by the server, enable performance logging
        /// </summary>
        PerformanceMode = 0x00000020,
        /// <summary>
        /// If supported by the server, create a full diagnostic trace file
        /// </summary>
        SensitiveTrace = 0x00000040,
        /// <summary>
        /// If caching is supported by the server, get the cached entries as well 
        /// </summary>
        CachedEntrySpecified = 0x00000080,
    }

    /// <summary>
    /// Flags passed from the scanning components to the ASP.NET server.
    /// </summary>
    [Flags]
    public enum ScanningTransportSettings
    {
        /// <summary>
        /// No flags. Module is loaded to strict 32-bit or 64-bit mode.
        /// </summary>
        None = 0x00,
    }

    /// <summary>
    /// Flags transferred in the response of a negotiate operation.
    /// </summary>
    [Flags]
    public enum ScanningResultFlags
    {
        /// <summary>
        /// Whether this session requires login.
        /// </summary>
        LoginRequired = 0x00000001,
        /// <summary>
        /// Whether the account has an expired password.
        /// </summary>
        PasswordChangeRequired = 0x00000002,
        /// <summary>
        /// Whether the user is permanently in a denied state.
        /// </summary>
        AccessDenied_User = 0x00000004,
    }

    #endregion
}
