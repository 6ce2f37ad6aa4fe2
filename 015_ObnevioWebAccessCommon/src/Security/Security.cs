/*
 * Turns repository rights, reached through the LFSO91Lib objects of the current WebAccessSession,
 * into flat objects for volumes, entries and clipboard pages. The overloads that take a repository
 * name or an HTTP session look up the LFDatabase and pass it to the LFDatabase overload that does
 * the work. Entry and volume rights are packed into a decimal string by CreatePermissionBitMask.
 * Page paste checks also read the session clipboard, so they depend on what was last copied or
 * cut. Print and export checks pass any error through ErrorHandler.Standardize.
 */
using System;
using LFSO91Lib;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common.Security
{
	/// <summary>
	/// Per-volume result of CalculateVolumeSecurity; VolEffectiveRights holds the decimal string
	/// from CreatePermissionBitMask.
	/// </summary>
	public class VolumeSecurityObject
	{
		public bool VolReadOnly;
		public bool VolDisabled;
		public bool VolAddFiles;
		public string VolName;
		public string VolEffectiveRights;

	}



	/// <summary>
	/// Per-entry result of CalculateEntrySecurity; for a shortcut the values describe the entry it
	/// points to, and the document-only fields stay false or zero for folders and series.
	/// </summary>
	public class EntrySecurityObject
	{
		public bool AllowCreateDocument;
		public bool AllowCreateFolder;
		public bool AllowEntryCutSrc;
		public bool AllowEntryCopySrc;
		public bool AllowEntryPasteTgt;
		public bool AllowEntryPasteSCTgt;
		public bool AllowEntryPageFolOnlyTgt;
		public bool AllowEntryDelete;
		public bool AllowEntryRename;
		public bool AllowCreatePage;
		public bool AllowDeletePage;
		
		public string EntryType = string.Empty;
		public int Flags;
		public bool HasCheckedOut;
		public bool HasEfile;
		public bool HasImage;
		public bool HasText;
		public bool InRB;
		public bool IsCheckedOut;
		public bool HasPage;
		public string Rights = string.Empty;
		public int VolumeId;
		public bool IsVitalRecord;
		public bool IsRecord;
	    public bool IsRecordFolDoc;
		public bool IsClosed = false;
		public bool AllowPrint;
		public bool AllowExport;
		public bool VersionControlled;
		public bool VersionControlAllowCheckOut;
		public bool VersionControlCheckedOutByMe;
		public int	SignatureCount;
		public string FileExt = string.Empty;
	}


	public class SecurityUtil
	{

		/// <summary>
		/// Goes through every Access_Right value and ORs in the ones the rights object reports as
		/// held; a value whose check throws is left out and the loop goes on. For example, held
		/// rights with values 1 and 4 give "5".
		/// </summary>
		public static string CreatePermissionBitMask(LFSO91Lib.LFEffectiveRights o)
		{
			int perms = 0;
			Array list = Enum.GetValues(typeof(Access_Right));
			foreach(Access_Right val in list)
			{
				try
				{
					if (o.get_HasRight(val))
					{
						perms = perms|(int)val;
					}
				}
				catch
				{}
            }
			return perms.ToString();
		}		

		/// <summary>
		/// Only the document of the first page entry is read, so the flags and rights describe that
		/// document alone.
		/// </summary>
		public static SecurityParams CalculateSecurityOnPages(string repository, PageClipboardEntry[] pageEntries)
		{
			WebAccessSession appSession = WebAccessSession.GetSessionObject();
			SecurityParams sp = new SecurityParams();

			LFDatabase db;
			db = appSession.ConnectionManager.GetRepositoryByName(repository);

			// With no pages the SecurityParams comes back as constructed, with AllDocuments and
			// the Allow flags not set here.
			if (pageEntries.Length == 0)
				return sp;

			LFDocument lfdoc = (LFDocument) appSession.OpenEntries.GetEntry(repository, pageEntries[0].EntryId, OpenOption.UseCached, ShortcutOption.ReturnShortcut);

			LFEffectiveRights eff = lfdoc.EffectiveRights;
			int docFlags = lfdoc.Flags;
			sp.Flags = docFlags;
			sp.AllDocuments = true;
			sp.HasCheckedOut = lfdoc.PLockData.IsLocked;
			// Has_Electronic_Document is tested as a bit inside the entry flags.
			sp.HasEfile = (((Entry_Flags)docFlags & LFSO91Lib.Entry_Flags.Has_Electronic_Document) > 0);
			sp.HasPage = lfdoc.PageStats.PageCount > 0;
			sp.Rights = CreatePermissionBitMask(eff);
			sp.AllowCopy = AllowCopyPage(repository, pageEntries);
			sp.AllowCut = AllowCutPage(repository, pageEntries);
			sp.AllowPaste = AllowPastePage(repository, pageEntries);
			sp.AllowPasteSC =AllowPasteSCPage(repository, pageEntries);
			
			return sp;

		}// end method

		/// <summary>
		/// Cutting pages needs both Delete_Right and Delete_Page_Right on the first page's
		/// document; an empty array gives false.
		/// </summary>
		public static bool AllowCutPage(string repository, PageClipboardEntry[] pageEntries) 
		{
			WebAccessSession appSession = WebAccessSession.GetSessionObject();
			LFDatabase db;
			db = appSession.ConnectionManager.GetRepositoryByName(repository);

			if (pageEntries.Length == 0)
				return false;
			LFDocument lfdoc = (LFDocument) appSession.OpenEntries.GetEntry(repository, pageEntries[0].EntryId, OpenOption.UseCached, ShortcutOption.ReturnShortcut);

			LFEffectiveRights eff = lfdoc.EffectiveRights;
			if (eff.get_HasRight(LFSO91Lib.Access_Right.Delete_Right) && eff.get_HasRight(LFSO91Lib.Access_Right.Delete_Page_Right)){
				return true;
			}
			return false;
		}// end method


		
		/// <summary>
		/// Returns true only when the first page's document grants Delete_Right; an empty array
		/// gives false.
		/// </summary>
		public static bool AllowCopyPage(string repository, PageClipboardEntry[] pageEntries) 
		{
			WebAccessSession appSession = WebAccessSession.GetSessionObject();
			LFDatabase db;
			db = appSession.ConnectionManager.GetRepositoryByName(repository);

			if (pageEntries.Length == 0)
				return false;

			LFDocument lfdoc = (LFDocument) appSession.OpenEntries.GetEntry(repository, pageEntries[0].EntryId, OpenOption.UseCached, ShortcutOption.ReturnShortcut);
			LFEffectiveRights eff = lfdoc.EffectiveRights;
			if (eff.get_HasRight(LFSO91Lib.Access_Right.Delete_Right)){
				return true;
			}
			return false;
		}// end method

		/// <summary>
		/// Paste is refused when there is no clipboard for the repository, when its command is
		/// anything other than COPY or NONE, or when no target page is given.
		/// </summary>
		public static bool AllowPastePage(string repository, PageClipboardEntry[] pageEntries)
		{
			WebAccessSession appSession = WebAccessSession.GetSessionObject();
			LFDatabase db;
			db = appSession.ConnectionManager.GetRepositoryByName(repository);
			ClipboardContents clip = appSession.ClipboardManager.GetClipboard(repository);

			bool ok = true;
			if (clip == null){
				ok = false;
			}
			else if (clip.command != ClipboardCommand.COPY && clip.command != ClipboardCommand.NONE){
				ok = false;
			}
			else if (pageEntries.Length == 0){
				ok = false;
			}
			else{
				// The first page entry is the paste target, and the right it needs depends on its
				// type: a document needs Create_Page_Right, a folder or series needs
				// Create_Document_Right, and a shortcut is always refused. Other types keep ok
				// unchanged.
				LFSO91Lib.ILFEntry lfentry = appSession.OpenEntries.GetEntry(repository, pageEntries[0].EntryId, OpenOption.UseCached, ShortcutOption.ReturnShortcut);
				LFEffectiveRights eff = lfentry.EffectiveRights;
				switch (lfentry.EntryType)
				{
					case LFSO91Lib.Entry_Type.Document:
						if (!eff.get_HasRight(LFSO91Lib.Access_Right.Create_Page_Right)){ ok = false; }
						break;
					case LFSO91Lib.Entry_Type.Folder:
						if (!eff.get_HasRight(LFSO91Lib.Access_Right.Create_Document_Right)){ ok = false;}
						break;
					case LFSO91Lib.Entry_Type.Series:
						if (!eff.get_HasRight(LFSO91Lib.Access_Right.Create_Document_Right)){ ok = false; }
						break;
					case LFSO91Lib.Entry_Type.Shortcut:
						ok = false;
						break;
				}
				if (ok)
				{
					// Copied entries may be pasted only if every one of them is a document, and
					// copied annotations are always refused. Any other clipboard type leaves ok as
					// it is.
					switch(clip.type)
					{
						case ClipboardItemType.ENTRIES:
							foreach (EntryClipboardEntry entry in clip.items)
							{
								LFSO91Lib.ILFEntry foundInLfEntry = appSession.OpenEntries.GetEntry(repository, entry.EntryId, OpenOption.UseCached, ShortcutOption.ReturnShortcut);
								if (foundInLfEntry.EntryType != LFSO91Lib.Entry_Type.Document)
								{
									ok = false;
									break;
								}
							}
							break;
						case ClipboardItemType.ANNOTATIONS:
							ok = false;
							break;
					}
				}
			}
			return ok;
		}// end method


		
		/// <summary>
		/// Pasting page shortcuts is never allowed.
		/// </summary>
		public static bool AllowPasteSCPage(string repository, PageClipboardEntry[] pageEntries)
		{
			return false;
		}// end method



		

		#region CALCULATE SECURITY
			public static EntrySecurityObject[] CalculateEntrySecurity(int[] entries, string repository)
			{
				return CalculateEntrySecurity(entries, repository, null);
			}
			/// <summary>
			/// The repository's database is cloned before the work is done, so the entries are read
			/// through the copy and not through the session's shared object.
			/// </summary>
			public static EntrySecurityObject[] CalculateEntrySecurity(int[] entries, string repository, System.Web.SessionState.HttpSessionState session)
			{
				WebAccessSession appSession = WebAccessSession.GetSessionObject(session);
				LFDatabase db = UtilClass.CloneDatabase(appSession.ConnectionManager.GetRepositoryByName(repository));
				return CalculateEntrySecurity(entries, db);
			}


			/// <summary>
			/// Builds one EntrySecurityObject for each ID, in input order; an empty array gives an
			/// empty result.
			/// </summary>
			public static EntrySecurityObject[] CalculateEntrySecurity(int[] entries, LFDatabase lfdb)
			{
				EntrySecurityObject[] secObjArray = new EntrySecurityObject[entries.Length];
				

				LFConnection lfconn = lfdb.CurrentConnection;
				// Export and print come from the connection's feature rights, not from each entry,
				// so every result gets the same two values.
				bool exportFeature = lfconn.get_HasFeatureRight(LFSO91Lib.Feature_Right.Exporting_Right);
				bool printFeature = lfconn.get_HasFeatureRight(LFSO91Lib.Feature_Right.Printing_Right);
				for (int i = 0; i < entries.Length; i++)
				{
					int entryId = entries[i];
					LFSO91Lib.ILFEntry lfent = (LFSO91Lib.ILFEntry)lfdb.GetEntryByID(entryId);
					// A shortcut is swapped for the entry it references, so rights, flags and type
					// all describe the target.
					LFSO91Lib.ILFEntry lfentry = (lfent.EntryType == LFSO91Lib.Entry_Type.Shortcut) ? (lfent as LFSO91Lib.LFShortcut).EntryReferenced as LFSO91Lib.ILFEntry : lfent;
					LFSO91Lib.LFEffectiveRights entRights = lfentry.EffectiveRights;
					LFSO91Lib.LFEffectiveFeatureRights entFeatRights = lfentry.EffectiveFeatureRights;
					int flags = lfentry.Flags;
					EntrySecurityObject sec = new EntrySecurityObject();

					bool isDocument = (lfentry.EntryType == LFSO91Lib.Entry_Type.Document);
					bool isNotDocument = !isDocument;

					// Documents can never hold new documents or folders, whatever their rights
					// say.
					sec.AllowCreateDocument = isNotDocument && entRights.get_HasRight(LFSO91Lib.Access_Right.Create_Document_Right);
					sec.AllowCreateFolder = isNotDocument && entRights.get_HasRight(LFSO91Lib.Access_Right.Create_Folder_Right);
					// ID 1 may not be copied, cut, deleted or renamed. Cut also needs Copy_Right
					// plus either Delete_Right or the export feature right.
					sec.AllowEntryCopySrc = entRights.get_HasRight(LFSO91Lib.Access_Right.Copy_Right) && entryId != 1;
					bool exporting = lfconn.get_HasFeatureRight(LFSO91Lib.Feature_Right.Exporting_Right);
					sec.AllowEntryCutSrc = entRights.get_HasRight(LFSO91Lib.Access_Right.Copy_Right) &&
						(entRights.get_HasRight(LFSO91Lib.Access_Right.Delete_Right) || exporting) && lfentry.ID != 1;
					sec.AllowEntryDelete = entRights.get_HasRight(LFSO91Lib.Access_Right.Delete_Right) && lfent.ID != 1;
					sec.AllowEntryPageFolOnlyTgt = true;
					sec.AllowEntryPasteSCTgt = true;
					sec.AllowEntryPasteTgt = true;
					sec.AllowEntryRename = lfent.ID != 1 && entRights.get_HasRight(LFSO91Lib.Access_Right.Modify_Right);
					sec.AllowCreatePage = entRights.get_HasRight(LFSO91Lib.Access_Right.Create_Page_Right);
					sec.AllowDeletePage = entRights.get_HasRight(LFSO91Lib.Access_Right.Delete_Page_Right);

					sec.AllowExport = exportFeature;
					sec.AllowPrint = printFeature;

					string type = "";
					switch (lfentry.EntryType)
					{
						case LFSO91Lib.Entry_Type.Document:
							type = "Document";
							break;
						case LFSO91Lib.Entry_Type.Folder:
							type = "Folder";
							break;
						case LFSO91Lib.Entry_Type.Series:
							type = "Series";
							break;
						case LFSO91Lib.Entry_Type.Shortcut:
							type = "Shortcut";
							break;
					}
					sec.EntryType = type;
					sec.Flags = flags;
					// Set only for records that are not folders.
					sec.IsRecordFolDoc = lfentry.EntryType != LFSO91Lib.Entry_Type.Folder && lfentry.IsRecord == true;
					

					// For a folder or series the page, checkout and file flags are false. A series
					// always counts as a record, and a folder counts as one only when Is_Record is
					// set in its flags.
					if (!isDocument)
					{
						sec.HasCheckedOut = false;
						sec.IsCheckedOut = false;
						sec.HasEfile = false;
						sec.HasImage = false;
						sec.HasPage = false;
						sec.HasText = false;
						sec.IsRecord = (lfentry.EntryType == LFSO91Lib.Entry_Type.Series) || (((Entry_Flags)flags & Entry_Flags.Is_Record) > 0);
						sec.IsClosed = sec.IsRecord && !RecordFolderHelper.AllowClose((lfentry as LFSO91Lib.LFFolder).RecordFolderProperties);
					}
					else
					{
						LFDocument lfdoc = (LFDocument) lfentry;
						LFPLockData lockdata = lfdoc.PLockData;
						sec.HasCheckedOut = lockdata.IsOwnedByMe && lockdata.IsLocked;
						sec.IsCheckedOut = lockdata.IsLocked;
						sec.HasEfile = (((Entry_Flags)flags & Entry_Flags.Has_Electronic_Document) > 0);
						if (sec.HasEfile)
						{
							sec.FileExt = lfdoc.ElectFile.Extension;
						}

						// PageStats gives the image, page and text counts in one call.
						try
						{
							LFDocumentPageStats pagestats = lfdoc.PageStats;
							sec.HasImage = pagestats.ImageCount > 0;
							sec.HasPage = pagestats.PageCount > 0;
							sec.HasText = pagestats.TextCount > 0;
						}
						catch (Exception)
						{
							// If PageStats throws, pages are scanned from index 1, loading only
							// the parts not found yet and stopping once both an image and text
							// have been seen. For example, if page 1 has an image and page 2 has
							// text, the scan ends after page 2.
							try
							{
								LFDocumentPages pages = lfdoc.Pages;
								int pageCount = pages.Count;
								sec.HasPage = pageCount > 0;
								for (int j = 1; j <= pageCount && (!sec.HasImage || !sec.HasText); j++)
								{
									LFPage page = pages[j];
									LFPagePartLoadParams lfpplp = new LFPagePartLoadParams();
									if (!sec.HasImage)
									{
										lfpplp.AddPagePart(LFSO91Lib.Page_Part.Image_Page_Part);
									}
									if (!sec.HasText)
									{
										lfpplp.AddPagePart(LFSO91Lib.Page_Part.Text_Page_Part);
									}
									if (!sec.HasImage || !sec.HasText)
									{
										page.LoadPageParts(lfpplp);
									}

									if (!sec.HasImage && page.Image != null 
										&& !page.Image.IsEmpty)
									{
										sec.HasImage = true;
									}
									if (!sec.HasText && page.Text != null 
										&& !page.Text.IsEmpty)
									{
										sec.HasText = true;
									}
								}
							}
							catch (Exception e2)
							{
								throw e2;
							}
						}


                        
						try
						{
							LFVersionControlInfo ver = lfdoc.VersionControlInfo;
							sec.VersionControlled = ver.IsVersionControlled;
							// Check-out is allowed only while no one has the document checked out.
							sec.VersionControlAllowCheckOut = ver.IsCheckedOut==false;

							sec.VersionControlCheckedOutByMe = (ver.IsCheckedOut==true && ver.IsCheckedOutByMe==true);

						}
						catch(Exception e3)
						{
							throw e3;
						}


						try
						{
							// Only signatures read with the signed-state property are counted.
							sec.SignatureCount = lfdoc.GetSignatures(Document_Signature_Property.Document_Signature_Property_SignedState).Count;
						}
						catch (Exception e2)
						{
							throw e2;
						}

						if (lfentry.IsRecord)
						{
							sec.IsRecord = true;
							LFRecordFolderProperties rec = lfentry.RecordProperties.RecordFolder.RecordFolderProperties;
							// A record is marked vital when its record folder has a review cycle
							// or a review interval unit other than none.
							sec.IsVitalRecord = rec.ReviewCycle != null || rec.ReviewIntervalUnit != Review_Interval_Unit.Review_Interval_Unit_None;
						}

						sec.IsClosed = lfentry.IsRecord && !RecordFolderHelper.AllowClose(lfentry.RecordProperties);
					}

					sec.InRB = false;

					sec.Rights = CreatePermissionBitMask(entRights);
				
					// A document reports its own volume and a folder its default volume. A series,
					// or a null volume, leaves the ID at 0.
					int volId = 0;
					LFSO91Lib.LFVolume lfvol = null;
					switch (lfentry.EntryType)
					{
						case LFSO91Lib.Entry_Type.Document:
							lfvol = ((lfentry as LFSO91Lib.LFDocument) as LFSO91Lib.LFDocument).Volume;
							if (lfvol != null)
							{
								volId = lfvol.ID;
							}
							break;
						case LFSO91Lib.Entry_Type.Folder:
							lfvol = ((lfentry as LFSO91Lib.LFFolder) as LFSO91Lib.LFFolder).DefaultVolume;
							if (lfvol != null)
							{
								volId = lfvol.ID;
							}
							break;
						case LFSO91Lib.Entry_Type.Series:
							break;
					}
					sec.VolumeId = volId;
					secObjArray[i] = sec;
				}

				return secObjArray;
			}

			public static EntryListingDatum CalculateEntrySecurityListing(int[] entries, string repository)
			{
				return CalculateEntrySecurityListing(entries, repository, null);
			}


			public static EntryListingDatum CalculateEntrySecurityListing(int[] entries, string repository, System.Web.SessionState.HttpSessionState session)
			{
				WebAccessSession appSession = WebAccessSession.GetSessionObject(session);
				LFDatabase db = appSession.ConnectionManager.GetRepositoryByName(repository);
				return CalculateEntrySecurityListing(entries, db);
			}


			/// <summary>
			/// Unlike CalculateEntrySecurity, this does not clone the database; it passes it
			/// straight to Listings.GetSingleEntryListing.
			/// </summary>
			public static EntryListingDatum CalculateEntrySecurityListing(int[] entries, LFDatabase lfdb)
			{
				return Listings.GetSingleEntryListing(lfdb, entries);
			}

			public static VolumeSecurityObject[] CalculateVolumeSecurity(int[] volIds, string repository)
			{
				return CalculateVolumeSecurity(volIds, repository, null);
			}


			public static VolumeSecurityObject[] CalculateVolumeSecurity(int[] volIds, string repository, System.Web.SessionState.HttpSessionState session)
			{
				WebAccessSession appSession = WebAccessSession.GetSessionObject(session);
				LFDatabase db = appSession.ConnectionManager.GetRepositoryByName(repository);
				
				return CalculateVolumeSecurity(volIds, db);
			}


			/// <summary>
			/// Results follow the order of volIds. An unmounted volume is marked both disabled and
			/// read-only.
			/// </summary>
			public static VolumeSecurityObject[] CalculateVolumeSecurity(int[] volIds, LFDatabase db)
			{
				VolumeSecurityObject[] secObjArray = new VolumeSecurityObject[volIds.Length];
				
				for (int i = 0; i < volIds.Length; i++)
				{
					int volId = volIds[i];
					
					LFVolume vol = db.GetVolumeByID(volId);					
					LFEffectiveRights volRights = vol.EffectiveRights;

					VolumeSecurityObject sec = new VolumeSecurityObject();
					sec.VolReadOnly = vol.ReadOnly || !vol.IsMounted;
					sec.VolDisabled = !vol.IsMounted;
					sec.VolAddFiles = volRights.get_HasRight(LFSO91Lib.Access_Right.Add_Files_To_Repository_Right);
					sec.VolName = vol.Name;
					sec.VolEffectiveRights = CreatePermissionBitMask(volRights);
				    secObjArray[i] = sec;
				}
				return secObjArray;
			}


			/// <summary>
			/// The result depends only on the connection's export feature right, not on the IDs
			/// passed in.
			/// </summary>
			public static bool CalculateAllowExport(LFDatabase db, String[] ids)
			{
				try 
				{
					return db.CurrentConnection.get_HasFeatureRight(LFSO91Lib.Feature_Right.Exporting_Right);
				}
				catch(Exception e)
				{
					throw ErrorHandler.Standardize(e);
				}
			}

			/// <summary>
			/// Printing is allowed only if every entry with a positive ID grants the printing
			/// feature right. IDs of zero or less are skipped, and null or empty ids gives true.
			/// </summary>
			public static bool CalculateAllowPrint(LFDatabase db, String[] ids)
			{
				try
				{
					bool allowPrint = true;
					LFSO91Lib.ILFEntry ent = null;
					LFSO91Lib.LFEffectiveFeatureRights fRights = null;
					if(ids!=null)
					{
						for (int i=0; i<ids.Length; i++)
						{
							// A non-numeric ID makes int.Parse throw, and the error is passed
							// through ErrorHandler.Standardize.
							int entId = int.Parse(ids[i]);
							if(entId>0)
							{
								ent = (LFSO91Lib.ILFEntry)db.GetEntryByID(entId);
								fRights = ent.EffectiveFeatureRights;
								allowPrint = allowPrint && fRights.get_HasFeatureRight(Feature_Right.Printing_Right);
							}
						}
					}
					return allowPrint;
				}
				catch(Exception e)
				{
					throw ErrorHandler.Standardize(e);
				}
			}
			#endregion
	}//end class

}//end namespace
