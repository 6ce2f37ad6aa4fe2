/*
 * Models a repository document or folder as a plain object copied from an LFSO91Lib COM entry, and
 * creates new documents and folder chains in a repository. The Create overloads fetch a COM entry
 * by path or id and copy its name, id, folder path, type and metadata rights. They then load
 * volume, template, fields and tags only as the update options ask, and release the entry,
 * template and field data COM objects after copying. Creating a document first resolves or builds
 * its parent folder, then creates the document and stores the COM document in
 * ScanningCacheManager.CachedDocument.
 */
using LFSO91Lib;
using System;
using System.Runtime.InteropServices;
using System.Text;
namespace Obnevio.WebAccess.Common.Scanning
{
	public class ScanningEntry : IEquatable<ScanningEntry>, ScanningDebug.IDebugOutput
	{
		/// <summary>
		/// Shared empty defaults, so an entry whose fields or tags were never loaded reports empty
		/// arrays rather than null.
		/// </summary>
		private static ScanningFieldValue[] NoFields = new ScanningFieldValue[0];
		private static ScanningTagValue[] NoTags = new ScanningTagValue[0];
		private static char[] FolderSeparator = new char[] { '\\' };
		private string name = string.Empty;
		/// <summary>
		/// Stays -1 until it is set from a repository entry or by the constructor.
		/// </summary>
		private int id = -1;
		private string path = string.Empty;
		private int pagecount;
		private ScanningTemplate template;
		private ScanningFieldValue[] fields = NoFields;
		private ScanningTagValue[] tags = NoTags;
		private ScanningVolume volume;
		private ScanningEntry parent;
		/// <summary>
		/// A new entry defaults to Folder when no type is given.
		/// </summary>
		private ScanningEntryType type = ScanningEntryType.Folder;
		private bool isMetadataReadOnly;
		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}
		public int Id
		{
			get
			{
				return this.id;
			}
			set
			{
				this.id = value;
			}
		}
		public string Path
		{
			get
			{
				return this.path;
			}
			set
			{
				this.path = value;
			}
		}
		public ScanningTemplate Template
		{
			get
			{
				return this.template;
			}
			set
			{
				this.template = value;
			}
		}
		public ScanningFieldValue[] Fields
		{
			get
			{
				return this.fields;
			}
			set
			{
				this.fields = value;
			}
		}
		public ScanningTagValue[] Tags
		{
			get
			{
				return this.tags;
			}
			set
			{
				this.tags = value;
			}
		}
		public ScanningVolume Volume
		{
			get
			{
				return this.volume;
			}
			set
			{
				this.volume = value;
			}
		}
		public ScanningEntry Parent
		{
			get
			{
				return this.parent;
			}
			set
			{
				this.parent = value;
			}
		}
		public ScanningEntryType EntryType
		{
			get
			{
				return this.type;
			}
			set
			{
				this.type = value;
			}
		}
		public int PageCount
		{
			get
			{
				return this.pagecount;
			}
			set
			{
				this.pagecount = value;
			}
		}
		public bool IsMetadataReadOnly
		{
			get
			{
				return this.isMetadataReadOnly;
			}
			set
			{
				this.isMetadataReadOnly = value;
			}
		}
		/// <summary>
		/// Looks the entry up by path inside a timing context and converts it. The COM entry is
		/// released in finally, so it is freed even when the conversion throws.
		/// </summary>
		public static ScanningEntry Create(LFSO91Lib.LFDatabase repository, string entryPath, ScanningEntryUpdateOptions updateOptions)
		{
			LFSO91Lib.ILFEntry iLFEntry = null;
			using (ScanningDebug.StartStopWatchContext("lfso_GetEntryByPath"))
			{
				iLFEntry = (LFSO91Lib.ILFEntry)repository.GetEntryByPath(entryPath);
			}
			ScanningEntry result;
			try
			{
				result = ScanningEntry.Create(iLFEntry, updateOptions);
			}
			finally
			{
				Marshal.ReleaseComObject(iLFEntry);
			}
			return result;
		}
		/// <summary>
		/// Works like the path overload, but looks the entry up by numeric id.
		/// </summary>
		public static ScanningEntry Create(LFSO91Lib.LFDatabase repository, int entryId, ScanningEntryUpdateOptions updateOptions)
		{
			LFSO91Lib.ILFEntry iLFEntry = null;
			using (ScanningDebug.StartStopWatchContext("lfso_GetEntryByID"))
			{
				iLFEntry = (LFSO91Lib.ILFEntry)repository.GetEntryByID(entryId);
			}
			ScanningEntry result;
			try
			{
				result = ScanningEntry.Create(iLFEntry, updateOptions);
			}
			finally
			{
				Marshal.ReleaseComObject(iLFEntry);
			}
			return result;
		}
		public static ScanningEntry Create(LFSO91Lib.ILFEntry entry, ScanningEntryUpdateOptions updateOptions)
		{
			// Path holds only the folder part of FullPath, so ToString rebuilds the full path as
			// path + name.
			string entryPath = ScanningConverter.ConvertFullPathToEntryPath(entry.FullPath);
			ScanningEntryType entryType = ScanningConverter.Convert(entry.EntryType);
			ScanningEntry scanningEntry = new ScanningEntry(entry.Name, entry.ID, entryPath, entryType);
			LFSO91Lib.ILFEffectiveRights effectiveRights = entry.EffectiveRights;
			// Metadata is read-only exactly when the entry lacks access right 2048.
			scanningEntry.IsMetadataReadOnly = !effectiveRights.get_HasRight((LFSO91Lib.Access_Right)2048);
			// Each optional part is loaded only when every bit of its option is set in
			// updateOptions.
			if ((updateOptions & ScanningEntryUpdateOptions.Volume) == ScanningEntryUpdateOptions.Volume)
			{
				scanningEntry.Volume = ScanningVolume.CreateVolume(entry);
			}
			if ((updateOptions & ScanningEntryUpdateOptions.Template) == ScanningEntryUpdateOptions.Template)
			{
				// Entries that are not ILFHasTemplate skip this step and keep a null Template.
				LFSO91Lib.ILFHasTemplate iLFHasTemplate = entry as LFSO91Lib.ILFHasTemplate;
				if (iLFHasTemplate != null)
				{
					LFSO91Lib.LFTemplate lFTemplate = null;
					using (ScanningDebug.StartStopWatchContext("lfso_document::template"))
					{
						lFTemplate = iLFHasTemplate.Template;
					}
					// The template is converted while the COM object is still alive and is
					// released only afterwards.
					scanningEntry.Template = ScanningTemplate.CreateTemplateDef(lFTemplate);
					if (lFTemplate != null)
					{
						Marshal.ReleaseComObject(lFTemplate);
					}
				}
			}
			if ((updateOptions & ScanningEntryUpdateOptions.Fields) == ScanningEntryUpdateOptions.Fields)
			{
				LFSO91Lib.ILFHasTemplate iLFHasTemplate2 = entry as LFSO91Lib.ILFHasTemplate;
				if (iLFHasTemplate2 != null)
				{
					LFSO91Lib.ILFFieldData fieldData = null;
					using (ScanningDebug.StartStopWatchContext("lfso_document::FieldData"))
					{
						fieldData = iLFHasTemplate2.FieldData;
					}
					// Field values are copied into an array so that the COM field data can be
					// released straight away.
					scanningEntry.Fields = ScanningFieldValue.Create(fieldData).ToArray();
					Marshal.ReleaseComObject(fieldData);
				}
			}
			if ((updateOptions & ScanningEntryUpdateOptions.Tags) == ScanningEntryUpdateOptions.Tags)
			{
				scanningEntry.Tags = ScanningTagValue.Create(entry).ToArray();
			}
			return scanningEntry;
		}
		/// <summary>
		/// Creates the document described by document, under parentFolder or else under
		/// document.Parent. It passes the AutoRename option through to the COM Create call and
		/// returns the new entry wrapped together with its parent.
		/// </summary>
		public static ScanningEntry Create(LFSO91Lib.LFDatabase repository, ScanningEntry document, ScanningEntry parentFolder, ScanningCreateDocumentOptions options)
		{
			bool lDocOption = (options & ScanningCreateDocumentOptions.AutoRename) == ScanningCreateDocumentOptions.AutoRename;
			LFSO91Lib.LFVolume lFVolume = null;
			LFSO91Lib.LFFolder folder = null;
			LFSO91Lib.LFDocument lFDocument = null;
			// A volume is looked up only when one is named and its Id is not -2. Otherwise a null
			// volume is passed to Create.
			if (document.Volume != null && !string.IsNullOrEmpty(document.Volume.Name) && document.Volume.Id != -2)
			{
				using (ScanningDebug.StartStopWatchContext("lfso_GetVolumeByName"))
				{
                    lFVolume = repository.GetVolumeByName(document.Volume.Name);
				}
			}
			using (ScanningDebug.StartStopWatchContext("GetCreateParentFolder"))
			{
				// An explicit parentFolder has its Name looked up as one path and is built only if
				// missing. A document.Parent other than the root \ is walked and built segment by
				// segment. Otherwise the root folder is used.
				if (parentFolder != null)
				{
					folder = ScanningEntry.CreateParentFolder(repository, parentFolder.Name);
				}
				else
				{
					if (document.Parent != null && document.Parent.Name != "\\")
					{
						folder = ScanningEntry.CreateParentFolder(repository, null, document.Parent.Name);
					}
					else
					{
						folder = repository.RootFolder;
					}
				}
			}
			ScanningEntry scanningEntry;
			using (ScanningDebug.StartStopWatchContext("lfso_CreateEntry"))
			{
                lFDocument = new LFSO91Lib.LFDocumentClass();
				lFDocument.Create(document.Name, folder, lFVolume, lDocOption);
				// Both the document and its folder are wrapped with Default options before the
				// folder is released.
				scanningEntry = ScanningEntry.Create((LFSO91Lib.ILFEntry)lFDocument, ScanningEntryUpdateOptions.Default);
				scanningEntry.Parent = ScanningEntry.Create((LFSO91Lib.ILFEntry)folder, ScanningEntryUpdateOptions.Default);
				// The COM document is stored in the cache and is not released here.
				ScanningCacheManager.CachedDocument = lFDocument;
				Marshal.ReleaseComObject(folder);
			}
			return scanningEntry;
		}
		/// <summary>
		/// Tries the whole path as a single lookup first. Only a not-found CR error falls through
		/// to building the chain; any other COM error propagates.
		/// </summary>
		private static LFSO91Lib.LFFolder CreateParentFolder(LFSO91Lib.LFDatabase repository, string path)
		{
			LFSO91Lib.LFFolder lFFolder;
			try
            {
                lFFolder = (LFSO91Lib.LFFolder)repository.GetEntryByPath(path);
				if (lFFolder != null)
				{
					return lFFolder;
				}
			}
			catch (COMException ex)
			{
				int crError = ScanningConverter.ConvertToCrError(ex.ErrorCode);
				if (crError != (int)ScanningCrErrorEnum.LFCR_E_ENTRY_NOT_FOUND)
				{
					throw;
				}
			}
			// A null lookup result also ends up here, and the chain is built from the repository
			// root.
			return ScanningEntry.CreateParentFolder(repository, null, path);
		}
        /// <summary>
        /// Walks path segment by segment from root (the repository root when root is null), reusing
        /// an existing child folder or creating a missing one, and returns the deepest folder; an
        /// empty path returns root itself. For example, \A\B splits into A and B, so A is found or
        /// created under root and then B under A.
        /// </summary>
        public static LFSO91Lib.LFFolder CreateParentFolder(LFSO91Lib.LFDatabase repository, LFSO91Lib.LFFolder root, string path)
		{
			if (root == null)
			{
				root = repository.RootFolder;
			}
			string[] array = path.Split(ScanningEntry.FolderSeparator, StringSplitOptions.RemoveEmptyEntries);
            LFSO91Lib.LFFolder lFFolder = null;
            LFSO91Lib.LFFolder parentFolder = root;
			string[] array2 = array;
			for (int i = 0; i < array2.Length; i++)
			{
				string name = array2[i];
				try
				{	
					lFFolder = repository.GetEntryByNameAndParent(name, parentFolder) as LFSO91Lib.LFFolder;
					// A found entry whose type is not 0, the code that Convert maps to Folder, is
					// discarded, so a new folder is created under that name instead.
					if (lFFolder != null && lFFolder.EntryType != (LFSO91Lib.Entry_Type)0)
					{
                        lFFolder = null;
					}
				}
				catch (COMException ex)
				{
					int crError = ScanningConverter.ConvertToCrError(ex.ErrorCode);
					// Not-found means this segment has to be created; any other COM error aborts
					// the walk.
					if (crError != (int)ScanningCrErrorEnum.LFCR_E_ENTRY_NOT_FOUND)
					{
						throw;
					}
					lFFolder = null;
				}
				if (lFFolder == null)
				{
                    lFFolder = new LFSO91Lib.LFFolderClass();
					lFFolder.Create(name, parentFolder, true);
				}
				if (lFFolder.IsLocked)
				{
					lFFolder.UnlockObject();
				}
				// Once its child is in hand, each parent is released, including the root passed in
				// when the path has at least one segment. The caller therefore owns only the
				// returned folder.
				if (parentFolder != null)
				{
					Marshal.ReleaseComObject(parentFolder);
				}
				parentFolder = lFFolder;
			}
			return parentFolder;
		}
		public ScanningEntry()
		{
		}
		public ScanningEntry(string name, int id, string path, ScanningEntryType entryType)
		{
			this.name = name;
			this.id = id;
			this.path = path;
			this.type = entryType;
		}
		public override string ToString()
		{
			return this.path + this.name;
		}
		public bool Equals(ScanningEntry other)
		{
			// Equality uses Id alone; name, path and loaded data are ignored.
			return this.id == other.id;
		}
		string ScanningDebug.IDebugOutput.ToString()
		{
			var stringBuilder = new StringBuilder();
			string text = this.path + this.name;
			// At Medium scrub level the full path is masked through FormatSensitive before it is
			// logged.
			if (ScanningDebug.ScrubOutput == ScanningDebug.DebugScrubLevel.Medium)
			{
				text = ScanningDebug.FormatSensitive(text);
			}
			stringBuilder.AppendLine(string.Format("Id: {0} Full-Path: {1}", this.id, text));
			stringBuilder.AppendLine(string.Format("Page Count: {0} Type: {1}", this.pagecount, this.type));
			stringBuilder.Append("Template: ");
			ScanningDebug.FormatParameterValue(stringBuilder, this.template);
			stringBuilder.Append("Volume: ");
			ScanningDebug.FormatParameterValue(stringBuilder, this.volume);
			stringBuilder.Append("Fields: ");
			ScanningDebug.FormatParameterValue(stringBuilder, this.fields);
			stringBuilder.Append("Tags: ");
			ScanningDebug.FormatParameterValue(stringBuilder, this.tags);
			return stringBuilder.ToString();
		}
	}
}
