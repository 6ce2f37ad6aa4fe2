/*
 * Builds the starting settings for the import dialog from the query string, the user's settings
 * and the target repository, then hands them to the master page. OnLoad first resolves the target
 * folder: an explicit folder id, else the parent of an original entry, else a folder path with the
 * root folder as fallback. It then fills the general tab with volume, template, classification,
 * signature, text, page, profile and OCR options. When an upload token is supplied, it also uses
 * the file's extension and import type to decide on preview and text options, reads attachments
 * and metadata from .msg/.eml uploads, and takes coordinates from a source entry or JPEG EXIF
 * data. Failures in optional lookups are logged and leave defaults, while anything else in OnLoad
 * is logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.Script.Serialization;
using Obnevio.WebAccess.Common;
using LFFolder = Obnevio.RepositoryAccess.Folder;
using Obnevio.RepositoryAccess;
using LFEntry = Obnevio.RepositoryAccess.Entry;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Media;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common.Wopi;
using Obnevio.WebAccess.Common.LfWopi;
using Obnevio.WebAccess.Resources;
using System.IdentityModel.Services;

#region Imports

#endregion

namespace Obnevio.WebAccess.Dialogs
{
	/// <summary>
	/// This is the Import Dialog.
	/// </summary>
	public partial class ImportDialog : AngularDialog
	{
		#region Inner Classes

		/// <summary>
		/// One row of the volume drop-down. OnLoad puts a placeholder row with id -1 and permission
		/// int.MaxValue ahead of the repository's creatable volumes.
		/// </summary>
		public class VolumeProps
		{
			public string name;
			public int id;
			public int permission;
		}

		/// <summary>
		/// The initializers are what the client gets when OnLoad leaves a field alone. For example,
		/// showGenerateTextForDocument stays true unless a hidden feature, the file type or a
		/// text-extraction check turns it off.
		/// </summary>
		public class GeneralTabParams
		{
			public int currentFolderId;
			public string currentFolderPath = "";
			public string folderPath = "";
			public string exceptionPath = "";
			public VolumeProps[] volumes;
			public string defaultVolume = "";
			public bool showVolumes = true;
			public string defaultImportProfile = "";
			public int defaultTemplateId;
			public int parentFolderTemplateId;
			public string classificationLevel;
			public bool showClassificationLevel;
			public string[] classificationLevels;
			public int[] classificationLevelNums;
			public bool generateTextForDocument = true;
			public bool showGenerateTextForDocument = true;
			public bool showDigitalSignature;
            public bool signDocument;
			public bool showGeneratePages;
			public bool generatePages = true;
			public bool showTags = true;
			public ImportProfileItem[] importProfiles = new ImportProfileItem[0];
			public bool showIndexPages;
			public bool indexPages = true;
			public bool allowPopulateOCRLanguageList;
			public string ocrLanguage = "";
			public List<OCRLanguage> ocrLanguageList = new List<OCRLanguage>();
			public GeneratePageTypeEnum generatePageType;
		}


		/// <summary>
		/// defaultMetadata stays null unless an uploaded email yields metadata.
		/// </summary>
		public class FieldsTabParams
		{
            public MetadataInfo defaultMetadata;
		}

		public class TagsTabParams
		{
		}

		public class VersionsTabParams
		{
		}

		public class SignaturesTabParams
		{
		}

		/// <summary>
		/// Filled only when the upload opens as an email. Otherwise the arrays stay null and the
		/// booleans stay false.
		/// </summary>
		public class AttachmentsTabParams
		{
            public string[] attachmentNames;
			public bool attachmentLeaveInMessage;
			public bool attachmentSeparated;
			public bool applyMetadataToAttachments;
			public bool fileDistributionList;
			public string[] linkTypes;
			public string defaultAttachmentLinkType = "";
			public string defaultDistributionListLinkType = "";
		}

		public class DistributionListTabParams
		{
		}

		/// <summary>
		/// Coordinates stay 0 unless stored entry geography or JPEG GPS data supplies them.
		/// </summary>
		public class GeoLocationTabParams
		{
			public double initialLatitude;
			public double initialLongitude;
			public string initialLocationDescription;
			public string[] addressSuggestions;
		}

		/// <summary>
		/// Every tab object is created up front, so OnLoad can assign nested fields without null
		/// checks.
		/// </summary>
		public class ImportDialogParams
		{
			public GeneralTabParams generalTabParams = new GeneralTabParams();
			public FieldsTabParams fieldsTabParams = new FieldsTabParams();
			public TagsTabParams tagsTabParams = new TagsTabParams();
			public VersionsTabParams versionsTabParams = new VersionsTabParams();
			public SignaturesTabParams signaturesTabParams = new SignaturesTabParams();
			public AttachmentsTabParams emailTabParams = new AttachmentsTabParams();
			public DistributionListTabParams distributionListTabParams = new DistributionListTabParams();
			public GeoLocationTabParams geoLocationTabParams = new GeoLocationTabParams();
			public int fileCount;
			public int currentFile;
			public bool isLockedDown;
			public bool enablePreview;
		}

		#endregion

		#region Private Instance Variables
		/// <summary>
		/// Per-request values taken from the query string in OnLoad. ImportFolderId is also filled
		/// through int.TryParse's out parameter.
		/// </summary>
		private string RepositoryName;
		private string FileExtension;
		private int FileNumber;
		private int FileCount;
		private string FileToken;
		private int ImportFolderId;
		private string ImportFolderPath;

		public string OKButtonTitle;
		public string OKButtonID;
		/// <summary>
		/// Contains uses ordinal string equality, so "import" in lower case is not accepted and
		/// falls back to IMPORT.
		/// </summary>
		readonly string[] OkButtonTitleWhitelist = new[] { "IMPORT", "CREATE" };

		public AngularMasterDialog Master
		{
			get
			{
				return (AngularMasterDialog)base.Master;
			}
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// Reads the query values r, e, n, c, t, p, b, folderid, o and pagesSourceId. The last
		/// three fall back to 0 when missing or unparsable.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			try
			{
				this.RepositoryName = Request.QueryString["r"];
				this.FileExtension = Request.QueryString["e"];
				// int.Parse throws on a missing or non-numeric n or c, and the outer catch logs
				// and rethrows, so the page fails instead of defaulting.
				this.FileNumber = int.Parse(Request.QueryString["n"]);
				this.FileCount = int.Parse(Request.QueryString["c"]);
				this.FileToken = Request.QueryString["t"];	//the authentication token for uploaded file, it may or maynot be supplied.
				this.ImportFolderPath = Request.QueryString["p"];
				this.OKButtonTitle = Request.QueryString["b"];

				if (string.IsNullOrEmpty(this.OKButtonTitle) || !OkButtonTitleWhitelist.Contains(this.OKButtonTitle))
				{
					this.OKButtonTitle = "IMPORT";
				}
				// After the whitelist step the title is always IMPORT or CREATE, so exactly one of
				// the two IDs is assigned.
				if (this.OKButtonTitle == "IMPORT")
				{
					this.OKButtonID = "importDialogImportButton";
				}
				else if (this.OKButtonTitle == "CREATE")
				{
					this.OKButtonID = "importDialogCreateButton";
				}

				base.OnLoad(e);
				WARepository Repo = ConnectionManager.GetRepositoryHelper(WASession, RepositoryName);
				WAUserSettings userSettings = Repo.SettingsCache.GetUserSettings(Repo, true);

				// A negative or unparsable folderid becomes 0, which means no folder id was given.
				if (!int.TryParse(Request.QueryString["folderid"], out ImportFolderId) || ImportFolderId < 0)
				{
					ImportFolderId = 0;
				}
				int originalEntryId = 0;
				if (!int.TryParse(Request.QueryString["o"], out originalEntryId))
				{
					originalEntryId = 0;
				}
				int pagesSourceEntryId = 0;
				if (!int.TryParse(Request.QueryString["pagesSourceId"], out pagesSourceEntryId))
				{
					pagesSourceEntryId = 0;
				}

				// The original entry is consulted only when no folder id was given. It must be a
				// document, since the result is cast to DocumentInfo.
				if ((ImportFolderId == 0) && (originalEntryId > 0))
				{
					// If there's an original entry we use that to determine the upload location.
					DocumentInfo origEntry = (DocumentInfo)Repo.OpenEntries.GetEntry(originalEntryId,
						Obnevio.WebAccess.Common.Util.OpenOption.Metadata, Obnevio.WebAccess.Common.Util.ShortcutOption.FollowShortcut);
					ImportFolderId = origEntry.ParentId;
				}

				var importDialogParams = new ImportDialogParams();
				importDialogParams.isLockedDown = userSettings.EveryoneLockedProps.Contains(LockdownProp.AdvancedImport);

				#region General Tab
				FolderInfo selectedFolder = null;
				string folderPathSource = this.ImportFolderPath;
				FolderInfo folderInfo = null;
				// Resolution order is id, then path (falling back to the root when the path does
				// not resolve), then an ArgumentException. The outer handler logs and rethrows
				// that exception.
				if (ImportFolderId > 0)
				{
					folderInfo = Obnevio.RepositoryAccess.Folder.GetFolderInfo(this.ImportFolderId, Repo.Session);
				}
				else if (!string.IsNullOrEmpty(ImportFolderPath))
				{
					var folderEntry = Entry.TryGetEntryInfo(ImportFolderPath, Repo.Session);
					if (folderEntry != null)
					{
						folderInfo = (FolderInfo)folderEntry;
					} else {
                        folderInfo = Obnevio.RepositoryAccess.Folder.GetRootFolder(Repo.Session);
                    }
				} else {
					throw new ArgumentException("Invalid folder path");
				}
				importDialogParams.generalTabParams.currentFolderPath = folderInfo.Path;
				importDialogParams.generalTabParams.currentFolderId = folderInfo.Id;
				selectedFolder = folderInfo;

				//default volume text based on the current path
				var defaultVolText = "<" + StringTable.GetString("USE_PARENT_FOLDER_DEFAULT_VOLUME") + ">";

				//Settings in the File->User Preferences: Import section
				var defaultVolId = userSettings.DefaultImportVolume;
				//read default volume and match it to an option
				//if default volume doesn't exist, falls back to use "Use parent folder default volume"
				VolumeInfo defaultVol = null;
					// A failed volume lookup is logged at debug level and leaves defaultVol null.
					// For example, a setting of 0 or a volume that cannot be read shows the
					// "<...>" placeholder text.
					try
					{
						if (defaultVolId > 0)
						{
							defaultVol = Obnevio.RepositoryAccess.Volume.GetInfo(defaultVolId, Repo.Session);
						}
					}
					catch (Exception ex)
					{
						Logger.LogDebugException(ex);
					}
				if (defaultVol != null)
				{
					importDialogParams.generalTabParams.defaultVolume = defaultVol.Name;
				}
				else
				{
					importDialogParams.generalTabParams.defaultVolume = defaultVolText;
				}

				// The forced expiration check runs before the FieldCache template lookups below.
				Repo.RepositoryCacheManager.CheckCacheExpiration(Repo, true); //forceCheck=true
				//Parent Folder Default Template
				//read template id from parent folder info
				try
				{
					// Math.Max clamps a negative template id to 0. A folder with no template name,
					// or a lookup that throws, also leaves 0.
					if (!string.IsNullOrEmpty(selectedFolder.TemplateName))
						importDialogParams.generalTabParams.parentFolderTemplateId = Math.Max(0, Repo.FieldCache.RetrieveTemplate(Repo, selectedFolder.TemplateName).Id);
				}
				catch (Exception ex)
				{
					Logger.LogDebugException(ex);
				}

				//Use parent folder default template
				var defaultImportTemplate = userSettings.DefaultImportTemplate;
				if (!string.IsNullOrEmpty(defaultImportTemplate))
				{
					try
					{
						// The setting is compared with the localized placeholder wrapped in angle
						// brackets. On a match it reuses parentFolderTemplateId, so this block has
						// to run after that one; a lookup error leaves 0.
						if (string.Equals(defaultImportTemplate, "<" + StringTable.GetString("USE_PARENT_FOLDER_TEMPLATE") + ">"))
						{
							//use parent folder default template
							importDialogParams.generalTabParams.defaultTemplateId = importDialogParams.generalTabParams.parentFolderTemplateId;
						}
						else {
							//use template specified by setting
							//reason to catch error explicitly: default template may have been deleted, in this case it falls back to "No automatic template assignment"
							importDialogParams.generalTabParams.defaultTemplateId = Math.Max(0, Repo.FieldCache.RetrieveTemplate(Repo, defaultImportTemplate).Id);
						}
					}
					catch (Exception ex)
					{
						Logger.LogDebugException(ex);
					}
				}


				//Settings in the File->Repository Preferences: Import section
				importDialogParams.generalTabParams.defaultImportProfile = userSettings.DefaultImportProfile;

				// A supplied path is kept as given, even when it did not resolve and the root
				// folder was used instead.
				if (string.IsNullOrWhiteSpace(folderPathSource))
				{
					importDialogParams.generalTabParams.folderPath = selectedFolder.Path;
				}
				else
				{
					importDialogParams.generalTabParams.folderPath = folderPathSource;
				}

				List<VolumeInfo> volumeList = Repo.VolumeCache.GetCreatableVolumes(Repo);
				// The placeholder row comes first, so Skip(1) further down removes exactly that
				// row.
				importDialogParams.generalTabParams.volumes = (new VolumeProps[]{
						new VolumeProps()
						{
							name = defaultVolText,
							id = -1,
							permission = int.MaxValue,
						}
					}).Concat(volumeList.Select(v => new VolumeProps()
					{
						name = v.Name,
						id = v.Id,
						permission = (int)v.GetEffectiveRights(),
					})).ToArray();

				
				String parentFolderVolumeName = Entry.GetEntryInfo(selectedFolder.Id, Repo.Session).VolumeName;
				// Set specific config of the volume drop down if we have the exact volume we need
				if (importDialogParams.generalTabParams.volumes.Length == 1)
				{
					importDialogParams.generalTabParams.showVolumes = false;
					importDialogParams.generalTabParams.defaultVolume = importDialogParams.generalTabParams.volumes[0].name;
				}
				else if (!importDialogParams.generalTabParams.volumes.Any(v => v.name == parentFolderVolumeName))
				{
					importDialogParams.generalTabParams.volumes = importDialogParams.generalTabParams.volumes.Skip(1).ToArray();
					importDialogParams.generalTabParams.defaultVolume = ""; // We already showed "User default", don't show it twice
				}

				// Runs only with the ManageClassifications privilege and when classification
				// levels are not hidden. Otherwise classificationLevels stays null and the
				// drop-down stays hidden.
				if (Repo.HasPrivilege(RepositoryAccess.Privileges.ManageClassifications) && !HiddenFeatures.GetHiddenFeatures().HideClassificationLevels)
				{
					List<int> levelsValues = new ClassificationLevels(Repo, selectedFolder).GetApplicableLevels();
					List<ClassificationLevelInfo> levels = Repo.ClassificationLevels;
					//always populate the list, but if we have only one level, then no need to show the drop down.
					if (levels != null && levels.Count > 0)
					{
						List<string> names = new List<string>();
						List<int> nums = new List<int>();
						foreach (ClassificationLevelInfo l in levels)
						{
							// Levels are kept in Repo.ClassificationLevels order, filtered to the
							// applicable numbers. The folder's own level becomes the preselected
							// name.
							if (levelsValues.Contains(l.LevelNumber))
							{
								if (l.LevelNumber == selectedFolder.ClassificationLevel)
								{
									importDialogParams.generalTabParams.classificationLevel = l.Name;
								}
								names.Add(l.Name);
								nums.Add(l.LevelNumber);
							}
						}
						// Level 0 has no ClassificationLevelInfo, so it is added at the front
						// under the localized NONE text.
						if (levelsValues.Contains(0))
						{
							names.Insert(0, StringTable.GetString("NONE"));
							nums.Insert(0, 0);
							if (selectedFolder.ClassificationLevel == 0)
							{
								importDialogParams.generalTabParams.classificationLevel = names[0];
							}
						}
						// Example: applicable levels {0} give nums [0] and the drop-down stays
						// hidden. Applicable levels {0, 2} give [0, 2] and it is shown. {2} alone
						// also shows it.
						if ((nums.Count > 1) || (nums.Count == 1 && nums[0] != 0))
						{
							importDialogParams.generalTabParams.showClassificationLevel = true;
						}
						importDialogParams.generalTabParams.classificationLevels = names.ToArray();
						importDialogParams.generalTabParams.classificationLevelNums = nums.ToArray();
					}
				}

				// Signing defaults to the user's SignOnImport only when the repository has digital
				// signatures and the feature is not hidden.
				if (!HiddenFeatures.GetHiddenFeatures().HideSignatures && Repo.HasDigitalSignatures)
				{
					importDialogParams.generalTabParams.signDocument = userSettings.SignOnImport;
					importDialogParams.generalTabParams.showDigitalSignature = true;
				} else {
					importDialogParams.generalTabParams.signDocument = false;
					importDialogParams.generalTabParams.showDigitalSignature = false;
				}

				importDialogParams.generalTabParams.generateTextForDocument = userSettings.ExtractEdocTextOnImport; //Extract electronic text
				importDialogParams.generalTabParams.generatePages = userSettings.GeneratePagesOnPdfImport; //Generate pages
				importDialogParams.generalTabParams.generatePageType = userSettings.GeneratePageType;

				// showGeneratePages is considered only when the query value e is "pdf" (without a
				// dot, ignoring case). Otherwise it stays false.
				if (!string.IsNullOrEmpty(this.FileExtension) && this.FileExtension.Equals("pdf", StringComparison.InvariantCultureIgnoreCase))
				{
					if (HiddenFeatures.GetHiddenFeatures().HideGeneratePagesOnImport)
					{
						importDialogParams.generalTabParams.showGeneratePages = false;
					} else {
						importDialogParams.generalTabParams.showGeneratePages = true;
					}
				}

				// Each block below that inspects the uploaded file depends on this token being
				// non-null.
				Token uploadedFileToken = null;
				if (!string.IsNullOrEmpty(this.FileToken))
				{
					uploadedFileToken = Token.Parse(this.FileToken);
				}

				string importType = string.Empty;
				string extension = String.Empty;
				if (uploadedFileToken != null)
				{
					//validation happens when the file is uploaded. We can use the stored user session
					extension = UploadManager.GetFileExt(uploadedFileToken);
					if (String.Equals(extension, ".pdf", StringComparison.InvariantCultureIgnoreCase))
					{
						importDialogParams.enablePreview = true;
					}

					// importType is compared with "Image" and "Electronic" below. It stays empty
					// when there is no token, so those branches are skipped.
					importType = FileImportType.GetDocumentType(uploadedFileToken, userSettings.ImportConversionList);

					if (LfWopiHelper.IsSupported(extension) || WopiHelper.IsSupported(extension))
					{
						importDialogParams.enablePreview = true;
					}

					if (importType.Equals("Image"))
					{
						importDialogParams.enablePreview = true;
					}

					//Native Image Handling
					if (NativeImageHelper.IsSupportedNativeImageType(extension) && !NativeImageHelper.WillBeConverted(extension, uploadedFileToken.ToString(), userSettings))
					{
						importDialogParams.enablePreview = true;
						importDialogParams.generalTabParams.showGenerateTextForDocument = false;
						importDialogParams.generalTabParams.generateTextForDocument = false;
					}

					// .msg always enables preview. .eml does so only when EML preview is not
					// hidden.
					if (string.Equals(extension, ".msg", StringComparison.InvariantCultureIgnoreCase) ||
					(!HiddenFeatures.GetHiddenFeatures().HideEmlPreview && string.Equals(extension, ".eml", StringComparison.InvariantCultureIgnoreCase)))
					{
						importDialogParams.enablePreview = true;
					}
				}

				// Generate text for document
				if (HiddenFeatures.GetHiddenFeatures().HideGenerateTextOnImport)
				{
					importDialogParams.generalTabParams.showGenerateTextForDocument = false;
				} else if (!WAConfigHelper.GetConfiguration().DistributedComputingClusterSettings.Enabled && importType.Equals("Image"))
				{
					importDialogParams.generalTabParams.showGenerateTextForDocument = false;
				} else if (importType.Equals("Electronic"))
				{
					string currentExt = UploadManager.GetFileExt(uploadedFileToken);
					// PDFs skip this check. For other electronic files, an unsupported extension
					// or an exception from TextExtractionWrapper hides the option.
					if (!String.Equals(UploadManager.GetFileExt(uploadedFileToken), ".pdf", StringComparison.InvariantCultureIgnoreCase))
					{
						try
						{
							using (TextExtractionWrapper textExtractor = new TextExtractionWrapper())
							{
								if (!textExtractor.IsExtensionSupported(currentExt))
								{
									importDialogParams.generalTabParams.showGenerateTextForDocument = false;
								}
							}
						}
						catch (Exception ex)
						{
							importDialogParams.generalTabParams.showGenerateTextForDocument = false;
							Logger.LogImportantException(ex);
						}
					}
				}

				importDialogParams.generalTabParams.importProfiles = ImportProfile.GetImportProfiles(Repo, userSettings).ToArray();
				importDialogParams.generalTabParams.indexPages = Repo.RepositoryOptions.AutomaticallyIndex;
				// The checkbox is shown only when the repository does not index automatically. The
				// value mirrors that option.
				importDialogParams.generalTabParams.showIndexPages = !importDialogParams.generalTabParams.indexPages;

				// OCR Language on Import
				importDialogParams.generalTabParams.allowPopulateOCRLanguageList = WebAccessPage.CloudMode && ((importType.Equals("Image")
				|| (string.Equals(extension, ".pdf", StringComparison.InvariantCultureIgnoreCase) && Repo.SessionAdapter.HasAllFeatureRights(FeatureRights.EditText))));
				if (importDialogParams.generalTabParams.allowPopulateOCRLanguageList)
				{
					importDialogParams.generalTabParams.ocrLanguageList = OCRLocalizationUtil.GetShortOCRLanguageList();
					// The default entry goes at index 0 and ocrLanguage is set to "", which leaves
					// that default entry as the selection.
					OCRLanguage defaultItem = new OCRLanguage(StringTable.GetString("DEFAULT") + ",");
					importDialogParams.generalTabParams.ocrLanguageList.Insert(0, defaultItem);
					importDialogParams.generalTabParams.ocrLanguage = "";
				}

				#endregion
				#region Fields Tab
				if (uploadedFileToken != null)
				{
					//fields
					IEmail email = null;

					// open email
					if ((email = OpenEmail(uploadedFileToken, userSettings)) != null)
					{
						List<string> attachmentNames = new List<string>();

						using (email)
						{
							var emailFromAddress = email.From;
							try
							{
								// If enumeration fails, the names gathered so far are kept and the
								// error is logged.
								if (email.AttachmentCount > 0)
								{
									foreach (var attachment in email.Attachments)
									{
										attachmentNames.Add(Path.GetFileName(attachment.Filename));
									}
								}
							}
							catch (Exception ex)
							{
								Logger.LogInformationalException(ex);
							}

							try
							{
								// Metadata is built against the folder resolved above. A null
								// result or an exception leaves defaultMetadata null.
								MetadataInfo emailMetadata = Obnevio.WebAccess.Common.ImportServiceManager.GetEmailMetadataInfo(Repo, email, folderInfo);
								if (emailMetadata != null)
								{
									importDialogParams.fieldsTabParams.defaultMetadata = emailMetadata;
								}
							}
							catch (Exception ex)
							{
								Logger.LogInformationalException(ex);
							}
						}

						importDialogParams.emailTabParams.attachmentNames = attachmentNames.ToArray();

						// Each option is tested as an independent bit. Example: a value of 48 sets
						// both attachmentLeaveInMessage and attachmentSeparated, and 256 sets only
						// applyMetadataToAttachments.
						var emailImportOpts = userSettings.MessageImportOptionFlags;
						importDialogParams.emailTabParams.attachmentLeaveInMessage = (emailImportOpts & 16) != 0;
						importDialogParams.emailTabParams.attachmentSeparated = (emailImportOpts & 32) != 0;
						importDialogParams.emailTabParams.applyMetadataToAttachments = (emailImportOpts & 256) != 0;
						importDialogParams.emailTabParams.fileDistributionList = (emailImportOpts & 512) != 0;

						var attachmentLinkType = userSettings.MessageImportAttachmentLinkType;
						var dlLinkType = userSettings.MessageImportDistributionListLinkType;
						List<string> linkTypesList = new List<string>();
						// Each definition adds its source and target names to linkTypes. A saved
						// default link type is kept only if it matches one of those names ignoring
						// case; otherwise it stays "".
						foreach (var linkDefinition in Repo.LinkDefinitions)
						{
							if (!string.IsNullOrEmpty(attachmentLinkType))
							{
								if (attachmentLinkType.Equals(linkDefinition.sourceName, StringComparison.CurrentCultureIgnoreCase) || attachmentLinkType.Equals(linkDefinition.targetName, StringComparison.CurrentCultureIgnoreCase))
								{
									importDialogParams.emailTabParams.defaultAttachmentLinkType = attachmentLinkType;
								}
							}
							if (!string.IsNullOrEmpty(dlLinkType))
							{
								if (dlLinkType.Equals(linkDefinition.sourceName, StringComparison.CurrentCultureIgnoreCase) || dlLinkType.Equals(linkDefinition.targetName, StringComparison.CurrentCultureIgnoreCase))
								{
									importDialogParams.emailTabParams.defaultDistributionListLinkType = dlLinkType;
								}
							}

							linkTypesList.Add(linkDefinition.sourceName);
							linkTypesList.Add(linkDefinition.targetName);
						}
						importDialogParams.emailTabParams.linkTypes = linkTypesList.ToArray();
					}
				}
				#endregion

				if (uploadedFileToken != null)
				{
					importDialogParams.geoLocationTabParams = new GeoLocationTabParams();

					// Get the GeoData from source doc (if any)
					if (originalEntryId > 0)
					{
						// The source entry's data replaces the whole object. It is empty when the
						// source has no point.
						importDialogParams.geoLocationTabParams = GetGeotagDataFromSource(originalEntryId, Repo);
					}

					// Get geotag data from image (if any)
					if (String.Equals(extension, ".jpg", StringComparison.InvariantCultureIgnoreCase))
					{
						try
						{
							using (FileStream fileStream = UploadManager.OpenFileReadStream(uploadedFileToken))
							{
								ExifTagCollection tags = new ExifTagCollection(fileStream);

								if (tags.HasGPSLocation())
								{
									double longitude = tags.GetGPSLongitude();
									double latitude = tags.GetGPSLatitude();

									importDialogParams.geoLocationTabParams.initialLatitude = latitude;
									importDialogParams.geoLocationTabParams.initialLongitude = longitude;
									importDialogParams.geoLocationTabParams.addressSuggestions = Geocoding.ReverseGeocode(Repo, longitude, latitude).ToArray();
									if (importDialogParams.geoLocationTabParams.addressSuggestions.Length > 0)
									{
										importDialogParams.geoLocationTabParams.initialLocationDescription = importDialogParams.geoLocationTabParams.addressSuggestions[0];
									}
								}
							}
						}
						catch (Exception ex)
						{
							Logger.LogImportantException(ex);
						}
					}
				}
				else if (pagesSourceEntryId > 0)
				{
					// pages source Id
					importDialogParams.geoLocationTabParams = this.GetGeotagDataFromSource(pagesSourceEntryId, Repo);
				}

				importDialogParams.currentFile = FileNumber;
				importDialogParams.fileCount = FileCount;
				// Runs only after every tab is filled. A failure before this line leaves
				// DialogData unset and rethrows.
				Master.DialogData = importDialogParams;

			}
			catch (Exception ex)
			{
				Logger.LogImportantException(ex);
				throw;
			}

		}


		#endregion

		#region Private Routines

		/// <summary>
		/// Returns the entry's stored point as a latitude/longitude pair with its text description.
		/// Missing geography, a decode error or a non-point shape all yield an empty object with
		/// coordinates 0.
		/// </summary>
		private GeoLocationTabParams GetGeotagDataFromSource(int sourceEntryId, WARepository repo)
		{
			try
			{
				GeoLocationTabParams geoLocationTabParams = new GeoLocationTabParams();
				EntryGeography entryGeography = LFEntry.GetGeographyData(sourceEntryId, repo.Session);
				if (entryGeography != null && entryGeography.GeoObject != null && entryGeography.GeoObject.Length > 0)
				{
					try
					{
						int offset = 4; // The first 4 bytes are the endianness indicator
						// offset is passed by ref, so DecodeWkb can advance it.
						RepositoryAccess.Spatial.Geometry geo = RepositoryAccess.Spatial.GeoConverter.DecodeWkb(entryGeography.GeoObject, ref offset);
						// Point Y becomes latitude and X becomes longitude.
						if (geo is RepositoryAccess.Spatial.Point2D)
						{
							RepositoryAccess.Spatial.Point2D p = (RepositoryAccess.Spatial.Point2D)geo;
							geoLocationTabParams.initialLatitude = p.P.Y;
							geoLocationTabParams.initialLongitude = p.P.X;
							geoLocationTabParams.initialLocationDescription = entryGeography.Text;
						}
					} catch(Exception ex)
					{
						Logger.LogInformationalException(ex);
					}
				}
				return geoLocationTabParams;
			}
			catch (Exception e)
			{
				// This covers failures from GetGeographyData itself. Decode errors are caught by
				// the inner handler.
				Logger.LogInformationalException(e);
				return new GeoLocationTabParams();
			}
		}

		/// <summary>
		/// Opens an uploaded .msg or .eml as an IEmail for the caller to dispose. Any other
		/// extension, or an exception, returns null.
		/// </summary>
		IEmail OpenEmail(Token uploadToken, WAUserSettings userSettingsObj)
		{
			try
			{
				string extension = UploadManager.GetFileExt(uploadToken);
				if (String.Equals(extension, ".msg", StringComparison.InvariantCultureIgnoreCase))
				{
					// Only the .msg reader takes settings derived from the user's settings.
					var webSettings = new Obnevio.WebAccess.Common.OutlookStorage.OutlookWebServiceSettings(userSettingsObj);

					return new Obnevio.WebAccess.Common.OutlookStorage.Message(UploadManager.OpenFileReadStream(uploadToken),
					webSettings);
				}
				else if (String.Equals(extension, ".eml", StringComparison.InvariantCultureIgnoreCase))
				{
					FileStream fs = UploadManager.OpenFileReadStream(uploadToken);

					return (new Obnevio.WebAccess.Common.OutlookImport.EmlParser()).Parse(fs);
				}
			}
			catch (Exception ex)
			{
				Logger.LogInformationalException(ex);
			}

			return null;
		}

		#endregion
	}
}
