using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Services;
using System.Web.UI;
using DocusignIntegration;
using Obnevio.DistributedProcessing.Common;
using Obnevio.DocumentServices;
using Obnevio.RepositoryAccess;
using PerformanceMonitor = Obnevio.WebAccess.Common.PerformanceMonitor;
using Obnevio.Workflow.BusinessProcess;
using Obnevio.WebAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.App_Services
{
	/// <summary>
	/// Summary description for OfficeIntegrationService.
	/// </summary>
	public partial class OfficeIntegrationService : System.Web.Services.WebService
	{
		#region Data Member

		#region export
		/// <summary>
		/// Each instance represents a given Export Request.
		/// </summary>
		public partial class OPDocImagesExportResult : OPResult
		{
			/// <summary>
			/// Retrieve the token associated with this export.  When an export is triggered, the server stages the file
			/// at a temporary location and returns a token.  This allows us to retrieve the file later without requiring
			/// multipart binary download.
			/// </summary>
			public string Token
			{
				get { return token; }
				set { token = value; }
			}

			/// <summary>
			/// The size of the staged export contents.
			/// </summary>
			public long Size
			{
				get { return size; }
				set { size = value; }
			}

		}
		#endregion

		#region import
		/// <summary>
		/// Each instnace represents the data that is returned from the Import* calls.
		/// </summary>
		public class OPImportResult : OPResult
		{
			/// <summary>
			/// Default constructor.  Questionable value here.  
			/// </summary>
			public OPImportResult()
				: base()
			{
			}

			/// <summary>
			/// Used to return exceptions and imported entry.  This constructor takes on the exception
			/// that is thrown and returns error information while the .Entry returns null.
			/// </summary>
			/// <param name="ex">The exception thrown due to an error in the EntryImporter</param>
			public OPImportResult(Exception ex)
				: base(ex)
			{
			}
		}

		/// <summary>
		/// Temporary content object used when importing text documents.
		/// </summary>
		private class TempContent : IStoredContent
		{
			public WebAccess.Common.Util.Token Token { get; set; }

			public string MimeType { get; set; }

			public string SessionId { get; set; }
		}

		/// <summary>
		/// Objects of this type are used to interact with the LF Text Importer.
		/// Maintains state while the LF Text Importer converts the text into 
		/// a MultiPageImage.
		/// </summary>
		private class TextImporterListener
		{
			/// <summary>
			/// The total number of pages created while executing <see cref="TextDocument.ConvertToMultiPageImageDocument"/>
			/// </summary>
			public int GetTotalPages()
			{
				return this.pageCount;
			}

			/// <summary>
			/// Invoked when the LF Text Importer notifies this object that a page has been
			/// processed.
			/// </summary>
			public void PageImported(object sender, PageImportedEventArgs e)
			{
				this.pageCount = e.LastPage;
			}

			private int pageCount = 0;
		}


		#endregion

		#region signature

		/// <summary>
		/// This result encapsulates the result of a verification.  
		/// </summary>
		public class OPSigVerification
		{
			/// <summary>
			/// Creates an instance of <see cref="OPSigVerification"/> by verifying the signatures provided.  The corresponding
			/// signature status instances are returned in teh signature IDs were provided.
			/// </summary>
			/// <param name="repo">The reference to the WAL</param>
			/// <param name="docId">The ID of the document whose signatures are to be verified</param>
			/// <param name="sigIDs">The array of signature IDs</param>
			/// <param name="compareToLatestVersion">True to verify that the latest signature is valid on the latest version.</param>
			/// <returns>An array of <see cref="OPSigVerification"/> objects that coorespond to the signatures that
			/// were provided.
			/// </returns>
			public static OPSigVerification[] Create(WARepository repo, int docId, int[] sigIDs, bool compareToLatestVersion)
			{
				// Result has one slot per requested ID, in request order. A requested ID that
				// matches no signature on the document leaves its slot null, so callers must
				// expect nulls.
				OPSigVerification[] result = new OPSigVerification[sigIDs.Length];

				List<int> sigIDList = new List<int>(sigIDs);

				var lfSigs = Document.GetDocumentInfo(docId, repo.Session).GetSignatures();

				foreach (DocumentSignatureInfo lfSig in lfSigs)
				{
					// IndexOf returns the first match, so if the same ID is requested twice, only
					// the first slot is filled and the duplicate slot stays null.
					int index = sigIDList.IndexOf(lfSig.Id);
					if (index >= 0)
					{
						// A new certificate store is built for each matched signature rather than
						// once per call.
						LfCertificateStore lfStore = new LfCertificateStore(repo.Session);

						// do verificaiton and record all status values.
						OPSigVerification verify = new OPSigVerification();
						try
						{
							// Verification is tried three times, each pass looser than the one
							// before. The first pass requires everything to pass. If it fails, a
							// later pass that succeeds tells which part was at fault.
							OPVerificationStatus s = VerifySignature(lfStore, lfSig, compareToLatestVersion, true, true);
							if (s == OPVerificationStatus.Success)
							{
								verify.Status = OPVerificationStatus.Success;
							}
							else
							{
								// Second pass relaxes the first flag. Success here means only the
								// counter-signature trust failed, so that is the status reported.
								if (VerifySignature(lfStore, lfSig, compareToLatestVersion, false, true)
									== OPVerificationStatus.Success)
								{
									verify.Status = OPVerificationStatus.UntrustedCounterSignature;
								}
								else
								{
									// Third pass relaxes both flags. Success here means the
									// certificate chain is the untrusted part.
									if (VerifySignature(lfStore, lfSig, compareToLatestVersion, false, false)
										== OPVerificationStatus.Success)
									{
										verify.Status = OPVerificationStatus.UnTrustedCertifcateChain;
									}
									else
									{
										// None of the looser passes succeeded, so the strict
										// result is kept because it holds the original failure
										// reason.
										verify.Status = s;
									}
								}
							}
						}
						catch (Exception ex)
						{
							// On an exception, Status keeps its default enum value and ErrorCode
							// stays 0. Only the message marks the failure.
							verify.ErrorMessage = ex.Message;
						}
						// The timestamp is set on both paths, so it records when the check ran
						// even if it threw.
						verify.VerificationDateTime = DateTime.UtcNow;
						result[index] = verify;
					}
				}

				return result;
			}

			/// <summary>
			/// Returns the status of the verification process
			/// </summary>
			public OPVerificationStatus Status
			{
				get { return status; }
				set { status = value; }
			}

			/// <summary>
			/// Returns the validation date
			/// </summary>
			public DateTime VerificationDateTime
			{
				get { return validateTime; }
				set { validateTime = value; }
			}

			/// <summary>
			/// Readonly;   Returns the error message if available
			/// </summary>
			public string ErrorMessage
			{
				get { return msg; }
				set { msg = value; }
			}

			/// <summary>
			/// Readonly;   Returns the native error code derived from Digital Integrity SDK
			/// </summary>
			public int ErrorCode
			{
				get { return errorCode; }
				set { errorCode = value; }
			}

			private OPVerificationStatus status;

			private DateTime validateTime = DateTime.MinValue;

			private string msg = string.Empty;

			private int errorCode = 0;
		}

		/// <summary>
		/// Each instance represents the collection of data related to the delete process
		/// </summary>
		public class OPSigDelete
		{
			/// <summary>
			/// Deletes the given signatures and returns the status of each deletion.
			/// </summary>
			public static OPSigDelete[] Create(WARepository repo, int entryId, int[] sigIDs, bool invalidateCounterSigs)
			{
				// Slots line up with sigIDs by index. An ID that matches no signature gets an
				// entry with empty ErrorMessage and ErrorCode 0, which looks the same as a
				// successful delete.
				OPSigDelete[] result = new OPSigDelete[sigIDs.Length];

				var sigs = Document.GetDocumentInfo(entryId, repo.Session).GetSignatures();

				// Requests are processed from last to first. Each one is matched against the list
				// of signatures that was read once before the loop.
				for (int i = sigIDs.Length - 1; i >= 0; i--)
				{
					int sigId = sigIDs[i];
					result[i] = new OPSigDelete();
					foreach (DocumentSignatureInfo lfSig in sigs)
					{
						if (lfSig.Id == sigId)
						{
							try
							{
								// Delete is followed by Save. A failure in either is caught per
								// signature, so one failed delete does not stop the others.
								lfSig.Delete(invalidateCounterSigs);
								lfSig.Save();
							}
							catch (ObnevioRepositoryException ex)
							{
								// Repository exceptions carry a native error code. Other
								// exceptions give only a message and leave ErrorCode at 0.
								result[i].ErrorCode = ex.ErrorCode;
								result[i].ErrorMessage = ex.Message;
							}
							catch (Exception ex)
							{
								result[i].ErrorMessage = ex.Message;
							}
						}
					}
				}

				return result;
			}

			/// <summary>
			/// Readonly;   Returns the error message if available
			/// </summary>
			public string ErrorMessage
			{
				get { return msg; }
				set { msg = value; }
			}

			/// <summary>
			/// Readonly;   Returns the native error code derived from Digital Integrity SDK
			/// </summary>
			public int ErrorCode
			{
				get { return errorCode; }
				set { errorCode = value; }
			}

			private string msg = string.Empty;

			private int errorCode = 0;
		}

		/// <summary>
		/// Each instance represents a combination of the certificate used for signing, information about that
		/// signature and the image that is used for generating the signature appearance.
		/// </summary>
		public sealed class OPDocumentSignature
		{
			/// <summary>
			/// Create all the <see cref="OPDocumentSignature"/> objects for the signatures of the entry.
			/// </summary>
			public static OPDocumentSignature[] Create(WARepository repo, int entryId)
			{
                // Get the sigs
                var sigs = Document.GetDocumentInfo(entryId, repo.Session).GetSignatures();

				// Output order follows the order in which the repository returns the signatures.
				List<OPDocumentSignature> result = new List<OPDocumentSignature>(sigs.Count);
				foreach (DocumentSignatureInfo lfSig in sigs)
				{
					result.Add(OPDocumentSignature.Create(lfSig, repo));
				}

				return result.ToArray();
			}

			/// <summary>
			/// Generates an appropriate signature appropriate to be used by the related calls into the Web Service.
			/// </summary>
			/// <param name="lfSig">A document signature.</param>
			/// <returns>An initialized and configured object representing the document signature.</returns>
			public static OPDocumentSignature Create(DocumentSignatureInfo lfSig, WARepository repo)
			{
				OPDocumentSignature result;

				byte[] imgContents = lfSig.Image;
				var counterSigs = lfSig.GetCounterSignatures();
				List<int> counterSigIds = new List<int>();
				foreach (DocumentSignatureInfo sig in counterSigs)
					counterSigIds.Add(sig.Id);

				List<int> targetSigIds = new List<int>();
				foreach (DocumentSignatureInfo sig in lfSig.TargetSignatures)
					targetSigIds.Add(sig.Id);

				result = new OPDocumentSignature();
				result.CertificateThumbprint = lfSig.SigningCertificateThumbprint;
				result.Comment = lfSig.Comments;
				result.DocumentId = lfSig.EntryId;
				result.SignatureId = lfSig.Id;
				// A missing image becomes an empty array, so serialized callers never receive a
				// null image.
				result.SigningImage = (imgContents == null) ? new byte[0] : imgContents;
				result.SigningImageMimeType = lfSig.ImageMimeType;
				result.SigingTime = lfSig.Timestamp;
				result.Version = lfSig.Version;
				// Certificate details are looked up for every signature, so building this list
				// costs one certificate lookup per signature.
				result.Certificate = OPCertificateInfo.Create(lfSig, repo);
				result.CounterSignatures = counterSigIds.ToArray();
				result.TargetSignature = targetSigIds.ToArray();
                // Signer is assumed to be non-null here. A null Signer would throw and abort the
                // whole Create call.
                result.Signer = lfSig.Signer.ToString();

				return result;
			}

			/// <summary>
			/// Returns information about the certificate used to generate this signature if available.
			/// </summary>
			public OPCertificateInfo Certificate { get; set; }

			/// <summary>
			/// Returns the thumbprint of the certificate used to generate this signature, if available.
			/// </summary>
			public string CertificateThumbprint
			{
				get { return certThumbPrint; }
				set { certThumbPrint = value; }
			}

			/// <summary>
			/// Returns the id of the signature
			/// </summary>
			public int SignatureId
			{
				get { return id; }
				set { id = value; }
			}

			/// <summary>
			/// Returns the ID of the document
			/// </summary>
			public int DocumentId
			{
				get { return docid; }
				set { docid = value; }
			}

			/// <summary>
			/// Readonly;   Returns the version of the document that is signed.
			/// </summary>
			public int Version
			{
				get { return version; }
				set { version = value; }
			}

			/// <summary>
			/// Returns the comment stored in the signature meta-data, 
			/// if there is no comment in the meta-data, then returns a empty string.
			/// </summary>
			public string Comment
			{
				get { return comment; }
				set { comment = value; }
			}

			/// <summary>
			/// Returns the time of the signature
			/// </summary>
			public DateTime SigingTime
			{
				get { return signingtime; }
				set { signingtime = value; }
			}

			/// <summary>
			/// Returns the signing image data embedded in the document.
			/// </summary>
			public byte[] SigningImage
			{
				get { return signingImage; }
				set { signingImage = value; }
			}

			/// <summary>
			/// Returns the mime type for the signing image.
			/// </summary>
			public string SigningImageMimeType
			{
				get { return imageMimeType; }
				set { imageMimeType = value; }
			}

			/// <summary>
			/// Returns the Ids of Counter Signatures in this Signature.
			/// </summary>
			public int[] CounterSignatures
			{
				get { return counterSigIds; }
				set { counterSigIds = value; }
			}

			/// <summary>
			/// Returns the Ids of target signatures (signatures that are counter signed) by this signature.
			/// </summary>
			public int[] TargetSignature
			{
				get { return targetSigIds; }
				set { targetSigIds = value; }
			}

			/// <summary>
			/// Returns the signer of the signature.
			/// </summary>
			public string Signer
			{
				get { return signer; }
				set { signer = value; }
			}

			#region fields

			private int docid = -1;

			private int version = -1;

			/// <summary>
			/// These two fields have no property, so they are never serialized and Create never
			/// sets them.
			/// </summary>
			private byte[] publicCertData = new byte[0];

			private byte[] manifestData = new byte[0];

			private string comment = string.Empty;

			private byte[] signingImage = new byte[0];

			private string imageMimeType = string.Empty;

			private string certThumbPrint = string.Empty;

			private int id = -1;

			private DateTime signingtime = DateTime.MinValue;

			private int[] targetSigIds = new int[0];

			private int[] counterSigIds = new int[0];

			private string signer = string.Empty;
			#endregion
		}

		/// <summary>
		/// Each instance represents information relevant to the certificate used to generate the signature.
		/// </summary>
		public class OPCertificateInfo
		{
			/// <summary>
			/// Create the cert info from the signature
			/// </summary>
			public static OPCertificateInfo Create(DocumentSignatureInfo sig, WARepository repo)
			{
				WACertificateInfo cert = WACertificateInfo.GetCertificateInfo(sig, repo);
				return new OPCertificateInfo()
                { Algorithm = cert.ProtocolName,
                    ExpirationOn = cert.ExpiresOn,
                    IssuedBy = cert.IssuedByName,
                    IssuedOn = cert.IssuedOn,
                    KeySize = cert.KeySize,
                    Subject = cert.IssuedToSubject,
                    Thumbprint = cert.Thumbprint
                };
			}

			/// <summary>
			/// Returns the subject
			/// </summary>
			public string Subject
			{
				get { return subject; }
				set { subject = value; }
			}

			/// <summary>
			/// Returns the issueis
			/// </summary>
			public string IssuedBy
			{
				get { return issuedBy; }
				set { issuedBy = value; }
			}

			/// <summary>
			/// Returns the issued time
			/// </summary>
			public DateTime IssuedOn
			{
				get { return issuedOn; }
				set { issuedOn = value; }
			}

			/// <summary>
			/// Returns the certificate expire time
			/// </summary>
			public DateTime ExpirationOn
			{
				get { return expiration; }
				set { expiration = value; }
			}

			/// <summary>
			/// Returns the algorithm
			/// </summary>
			public string Algorithm
			{
				get { return alogrithm; }
				set { alogrithm = value; }
			}

			public int KeySize
			{
				get { return keySize; }
				set { keySize = value; }
			}

			public string Thumbprint
			{
				get { return thumbprint; }
				set { thumbprint = value; }
			}

			private string subject = string.Empty;

			private string issuedBy = string.Empty;

			private DateTime issuedOn = DateTime.MinValue;

			private DateTime expiration = DateTime.MinValue;

			private string alogrithm = string.Empty;

			private int keySize = 0;

			private string thumbprint = string.Empty;
		}

		/// <summary>
		/// Each instance represents the arguments that are passed to the SignDocument call.
		/// </summary>
		public class OPDocSigArguments
		{
			/// <summary>
			/// Whether there are no valid counter signatures.
			/// </summary>
			public bool NoValidCounterSignatures
			{
				get { return noValidCounterSigs; }
				set { noValidCounterSigs = value; }
			}

			/// <summary>
			/// True to sign the signatures that are existingly lock in the file.
			/// This is a re-signature process that's meant to ensure the content of the 
			/// existing signatures are not changing for any reason.
			/// </summary>
			public bool SignExistingSignatures
			{
				get { return signExistingSignature; }
				set { signExistingSignature = value; }
			}

			/// <summary>
			/// Whether the existing signatures should be removed.
			/// </summary>
			public bool RemoveExisingSignatures
			{
				get { return removeExistingSignature; }
				set { removeExistingSignature = value; }
			}

			/// <summary>
			/// Returns the hex value of the thumbprint of the certificate to
			/// retrieve from the certificate store.
			/// </summary>
			public string CertificateThumbprint
			{
				get { return certThumbPrint; }
				set { certThumbPrint = value; }
			}

			/// <summary>
			/// Returns the document id of the document to be signed.
			/// </summary>
			public int DocumentId
			{
				get { return docid; }
				set { docid = value; }
			}

			/// <summary>
			/// Returns the version of the document to be signed.
			/// </summary>
			public int Version
			{
				get { return version; }
				set { version = value; }
			}

			/// <summary>
			/// Returns a comment to be embedded into the document.
			/// </summary>
			public string Comment
			{
				get { return comment; }
				set { comment = value; }
			}

			/// <summary>
			/// Returns the signing image data.
			/// </summary>
			public byte[] SigningImage
			{
				get { return signingImage; }
				set { signingImage = value; }
			}

			/// <summary>
			/// Returns the mime type for the signing image.
			/// </summary>
			public string SigningImageMimeType
			{
				get { return imageMimeType; }
				set { imageMimeType = value; }
			}

			public byte[] PublicCertData
			{
				get { return publicCertData; }
				set { publicCertData = value; }
			}

			public byte[] ManifestData
			{
				get { return manifestData; }
				set { manifestData = value; }
			}

			public byte[] SigData
			{
				get { return sigData; }
				set { sigData = value; }
			}

			private bool signExistingSignature;

			private bool removeExistingSignature;

			private bool noValidCounterSigs;

			private int docid = -1;

			private int version = -1;

			private byte[] publicCertData = new byte[0];

			private byte[] manifestData = new byte[0];

			private string comment = string.Empty;

			private byte[] signingImage = new byte[0];

			private byte[] sigData = new byte[0];

			private string imageMimeType = string.Empty;

			private string certThumbPrint = string.Empty;
		}
		#endregion

		/// <summary>
		/// Used to capture logging information about the Integration Web Service. The basic idea
		/// is to create this object from within the operation call.  When this is done the time
		/// spent in the operation is captured as well as any error information is automatically
		/// logged.
		/// 
		/// You can also supply an OPResult instance to the constructor in the case that you need
		/// to do post operation logging - i.e. are some calls that return data and need the returned
		/// data to be included int he log list.
		/// 
		/// <example>
		/// [WebMethod];
		/// public string[] MyOperation(string param1, string param 2)
		/// {
		///		using (OPDebug debug = new OPDebug())
		///		{
		///			/// do some stuff;
		///			
		///		}
		///	}
		/// </example>
		/// </summary>
		public class OPDebug : IDisposable
		{
			#region Constructor/Destructor

			/// <summary>
			/// Instantiate the debug object. The operation name is filled in
			/// based on the operation that calls the constructor.
			/// </summary>
			/// <param name="funcParam">Readonly;  String - the repository name, null or anything else - no repository name.</param>
			/// <remarks>
			/// We do a huge amount of wrapping to ensure that any installation of the work-service will first not fail
			/// when there's a problem with just the performance log and second to avoid any garbled XML streams when you return the WPResult back.
			/// </remarks>
			public OPDebug(params object[] funcParam)
			{
				// When monitoring is off, neither wrapper is created and Dispose does nothing.
				if (PerformanceMonitor.MonitoringEnabled())
				{
					OperationContext opContext = new OperationContext();
					string repositoryName = "";
					// Context lookup failures are logged and swallowed, so a problem with
					// performance logging never fails the web method or corrupts its response.
					try
					{
						string sessionID = "";
						if (HttpContext.Current != null
							&& HttpContext.Current.Session != null)
						{
							sessionID = HttpContext.Current.Session.SessionID;
						}
						// The session ID is passed through SafeSessionId before it reaches the
						// performance context.
						opContext.SessionID = StringUtil.SafeSessionId(sessionID);
						// A string as the first argument is taken as the repository name. With any
						// other first argument, the name comes from the logged-in session.
						if (funcParam != null && funcParam.Length > 0
								&& (funcParam[0] is string))
						{
							opContext.RepositoryName = (string)funcParam[0];
						}
						else if (!string.IsNullOrEmpty(sessionID))
						{
							opContext.RepositoryName = WebAccessSessionInfo.LoggedInRepoFromSessionId(sessionID);
						}
						// Stays "" if the lookup above threw, so the stats are still recorded,
						// just without a repository name.
						repositoryName = opContext.RepositoryName;
					}
					catch (Exception ex)
					{
						Logger.LogImportantException(ex);
					}

					try
					{
						// StackTrace(1) skips this constructor, so frame 0 is the method that
						// created OPDebug. That caller's name becomes the operation name. This
						// needs the caller to be a real stack frame, so construct OPDebug directly
						// inside the web method.
						MethodBase methodBase = new StackTrace(1).GetFrame(0).GetMethod();

						// Example: a caller OfficeIntegrationService.SignDocument gives
						// "OfficeIntegrationService.SignDocument".
						string webMethodName = methodBase.DeclaringType.Name + "." + methodBase.Name;
						this.m_statsWrapper = new WebStatsWrapper(WebStats.RequestHandlerType.WebService,
										repositoryName, webMethodName);

						this.m_perfWrapper = PerformanceMonitor.GetPerformanceWrapper("Integration Web Service",
										webMethodName, opContext);
					}
					catch (Exception ex)
					{
						Logger.LogImportantException(ex);
					}
				}
			}

			#endregion

			#region Methods

			#region IDisposable

			/// <summary>
			/// Called by any derived types upon completion of the operation.
			/// </summary>
			/// <remarks>
			/// Any derived methods must call this method.
			/// </remarks>
			public void Dispose()
			{
				// Either wrapper can be null if monitoring was off or its creation threw, so each
				// is checked before it is disposed.
				if (this.m_perfWrapper != null)
				{
					this.m_perfWrapper.Dispose();
				}
				if (this.m_statsWrapper != null)
				{
					this.m_statsWrapper.Dispose();
				}
			}

			#endregion

			#endregion

			#region Properties
			/// <summary>
			/// Readonly; Returns the result value.  Upon right or left evaluation
			/// insertion the particular function will change state.
			/// </summary>
			public OPResult Result
			{
				get { return result; }
				set { result = value; }
			}

			#endregion

			#region Internal Methods

			/// <summary>
			/// Format the login information, i.e. user name and password, for the performance log.
			/// </summary>
			static public string FormatSensitive(string data)
			{
				// The value itself never reaches the log; a fixed mask stands in for it.
				return "<*****>";
			}

			#endregion

			#region Data Members

			private OPResult result = null;

			private PerformanceWrapper m_perfWrapper;

            private WebStatsWrapper m_statsWrapper;

			#endregion

		}

		/// <summary>
		/// Serializable StopWatch object that is used to debug.
		/// </summary>
		public sealed class OPStopWatch : IDisposable
		{
			#region Constructor

			internal OPStopWatch(string message)
			{
				this.message = message;
				// This uses local wall-clock time, so the duration can jump if the system clock is
				// changed while timing.
				this.startTime = DateTime.Now;
			}

			public void Stop()
			{
				this.duration = (DateTime.Now - this.startTime);
			}

			/// <summary>
			/// Retrieve the duration of the stop watch.
			/// </summary>
			public TimeSpan Duration
			{
				get
				{
					// Zero is taken to mean "not stopped yet", so the elapsed time so far is
					// reported. A Stop that measures exactly zero also looks like this.
					if (duration == TimeSpan.Zero)
						return DateTime.Now - this.startTime;
					return duration;
				}
			}

			/// <summary>
			/// Retrieve the message of the stop watch.
			/// </summary>
			public string Message
			{
				get { return message; }
				set { message = value; }
			}

			public override string ToString()
			{
				// This reads the field directly, not Duration, so it prints 0 until Stop or
				// Dispose has run.
				return string.Format("{0}: {1}", message, this.duration.TotalSeconds);
			}

			#endregion

			#region Fields

			private DateTime startTime;

			private TimeSpan duration = TimeSpan.Zero;

			private string message;
			#endregion

			#region IDisposable Members

			public void Dispose()
			{
				// stop the stop-watch anyway.
				this.Stop();
			}

			#endregion
		}

		/// <summary>
		/// object capable of returning exception errors in a format that is easier to be consumed
		/// by the external applications.
		/// </summary>
		[Serializable]
		public class OPError
		{
			/// <summary>
			/// Converts an embedded chain of exception into a more consumable structure. It produces
			/// a callstack only when the current application server has exception detail configured to "Callstack details".
			/// </summary>
			/// <param name="ex">The exception thrown by the server.</param>
			/// <returns>A structured error object containing a fully consumable error message and optional call stack.</returns>
			public static OPError Create(Exception ex)
			{
				// Returning null for null ends the recursion through the InnerException chain.
				if (ex == null)
				{
					return null;
				}

				// Each level of the chain is logged separately, because Create calls itself for
				// every inner exception.
				Logger.LogInformationalException(ex);

				// -1 means no native code was found. ExternalException covers COM and Win32 errors
				// that carry an HRESULT.
				int errorCode = -1;
				if (ex is ExternalException)
				{
					var extEx = (ExternalException)ex;
					errorCode = extEx.ErrorCode;
				}
				else
				{
					if (ex is ObnevioRepositoryException)
					{
						var lfEx = (ObnevioRepositoryException)ex;
						errorCode = lfEx.ErrorCode;
					}

					// This check comes after the repository-exception check, so it wins if an
					// exception matches both.
					if (ex is NoConnectionException)
					{
						// Special error code for disconnected WAL
						errorCode = 9010;
					}
				}

				// Inner errors are converted first, so the result mirrors the full exception
				// chain, outermost first.
				OPError lfError = new OPError(ex.Message, errorCode, Create(ex.InnerException));

				// if callstack/ex format is requested then do it.
				if (WAConfigHelper.GetConfiguration().ExceptionDetailLevel == ExceptionDetails.CallstackDetails)
				{
					lfError.Callstack = ex.StackTrace;
				}

				return lfError;
			}

			/// <summary>
			/// Default constructor.
			/// </summary>
			public OPError()
			{
			}

			/// <summary>
			/// Instantiate an instance of the error given the message and error code provided.
			/// </summary>
			/// <param name="msg">Readonly string containing the message</param>
			/// <param name="errorCode">Readonly long containing the native error code</param>
			/// <remarks>Questionable, is this really all that's needed</remarks>
			public OPError(string msg, int errorCode) : this(msg, errorCode, null) { }

			/// <summary>
			/// Constructs an error object containing a user-friendly error message, an error code and optionally an inner error object.
			/// </summary>
			/// <param name="msg">User-friendly message to associate with the error.</param>
			/// <param name="errorCode">The code, if any, to associate with the error.</param>
			/// <param name="innerError">Optional inner error to encapsulate within this instance.</param>
			public OPError(string msg, int errorCode, OPError innerError)
			{
				this.message = msg;
				this.errorCode = errorCode;
				this.innerError = innerError;
			}

			/// <summary>
			/// Readonly; Returns the error code
			/// </summary>
			public int ErrorCode
			{
				get { return errorCode; }
				set { errorCode = value; }
			}

			/// <summary>
			/// Readonly; Returns the error message
			/// </summary>
			public string Message
			{
				get { return message; }
				set { message = value; }
			}
			/// <summary>
			/// Readonly; Returns the inner error object, if available.
			/// </summary>
			public OPError InnerError
			{
				get { return innerError; }
				set { innerError = value; }
			}

			/// <summary>
			/// Returns the callstack, only when it's available.
			/// </summary>
			public string Callstack
			{
				get { return callstack; }
				set { callstack = value; }
			}
			private int errorCode = -1;

			private string message = string.Empty;

			private string callstack = string.Empty;

			private OPError innerError;
		}

		/// <summary>
		/// Each instance represents the resulting response after calling any of the WARPC methods.
		/// </summary>
		[Serializable]
		public class OPResult
		{
			/// <summary>
			/// Default constructor.  Ensures that the result is set to success.
			/// </summary>
			public OPResult()
			{ }

			/// <summary>
			/// Set the reult to the exceptional state where a failure is detected and assigned
			/// to all the proper member variables relative to the exception.
			/// </summary>
			/// <param name="ex"></param>
			public OPResult(Exception ex)
			{
				// Failure is set before the error is built, so Success is false even if Create
				// returns null.
				success = false;
				error = OPError.Create(ex);
			}

			/// <summary>
			/// Allow construction by instantiating the member variables.
			/// </summary>
			/// <param name="success">True/False the operation is a success or not.</param>
			public OPResult(bool success)
			{
				this.success = success;
			}

			/// <summary>
			/// Readonly;   Returns the error object.
			/// </summary>
			public OPError Error
			{
				get { return this.error; }
				set { this.error = value; }
			}

			/// <summary>
			/// Readonly;   Test the failure or not of the operation.
			/// </summary>
			public bool Success
			{
				get { return success; }
				set { success = value; }
			}

			/// <summary>
			/// This is a shared static, public and mutable instance. Changing it affects every
			/// caller that returns Default.
			/// </summary>
			public static OPResult Default = new OPResult();

			/// <summary>
			/// Success defaults to true, so the parameterless constructors of derived types report
			/// success unless they pass an exception.
			/// </summary>
			private bool success = true;

			private OPError error;
		}

		/// <summary>
		/// Each instance represents the data that is returned from the Import* calls.
		/// </summary>
		public class OPDataResult<T> : OPResult
		{
			/// <summary>
			/// Default constructor.  Questionable value here.
			/// </summary>
			public OPDataResult()
				: base()
			{
				this.result = default(T);
			}

			/// <summary>
			/// Default constructor.  Questionable value here.
			/// </summary>
			public OPDataResult(T result)
				: base(true)
			{
				this.result = result;
			}

			/// <summary>
			/// Used to return exceptions and imported entry.  This constructor takes on the exception
			/// that is thrown and returns error information while the .Entry returns null.
			/// </summary>
			/// <param name="ex">The exception thrown due to an error in the EntryImporter</param>
			public OPDataResult(Exception ex)
				: base(ex)
			{
				this.result = default(T);
			}

			/// <summary>
			/// Retrieve/Send the result given a strongly typed return value.
			/// </summary>
			public T Result
			{
				get { return result; }
				set { result = value; }
			}

			#region data members
			private T result;
			#endregion
		}

		/// <summary>
		/// The result for the PLock call.
		/// </summary>
		/// <remarks>
		/// <seealso cref="WarpcApi.PLock(int, int, DateTime)"/>
		/// </remarks>
		public class OPPLockDataResult : OPResult
		{
			/// <summary>
			/// Returns all the PLocks on a given entry.
			/// </summary>
			/// <remarks>
			/// <seealso cref="WARemotePcApi.PLock(WARepository, int, int, DateTime)"/>
			/// <seealso cref="WARemotePcApi.PListInheritedLocks(WARepository, int)"/>
			/// <seealso cref="WARemotePcApi.PGetLockData(WARepository, int, int)"/>
			/// </remarks>
			/// <overloads>
			/// <summary>
			/// One of multiple ways to instantiate this object.
			/// </summary>
			/// <seealso cref="OPPLockDataResult()"/>
			/// <seealso cref="OPPLockDataResult(Exception)"/>
			/// </overloads>
			public OPPLockDataResult()
				: base(true)
			{ }

			/// <summary>
			/// Returns all the PLocks on a given entry.
			/// </summary>
			/// <param name="ex">The exception that occluded performing this operation.</param>
			/// <remarks>
			/// <seealso cref="WARemotePcApi.PLock(WARepository, int, int, DateTime)"/>
			/// <seealso cref="WARemotePcApi.PListInheritedLocks(WARepository, int)"/>
			/// <seealso cref="WARemotePcApi.PGetLockData(WARepository, int, int)"/>
			/// </remarks>
			/// <overloads>
			/// <summary>
			/// One of multiple ways to instantiate this object.
			/// </summary>
			/// <seealso cref="OPPLockDataResult()"/>
			/// <seealso cref="OPPLockDataResult(Exception)"/>
			/// </overloads>
			public OPPLockDataResult(Exception ex)
				: base(ex)
			{ }
			public DateTime LockDateTime
			{
				get { return this.dateLocked; }
				set { this.dateLocked = value; }
			}
			/// <summary>
			/// Default is the time this object was constructed, in local time, not an actual lock
			/// time.
			/// </summary>
			private DateTime dateLocked = DateTime.Now;
		}

		/// <summary>
		/// Represents the result of a call into an Remote Partial Component.
		/// </summary>
		public class OPSecurityResult : OPResult
		{
			#region Constructor

			/// <summary>
			/// Initializes a new instance of the OPSecurityResult
			/// class.
			/// </summary>
			///
			/// <remarks>
			/// <seealso cref="WARemotePcApi.GetEntrySecurity(WARepository, OPEntry)"/>
			/// </remarks>
			/// <overloads>
			/// <summary>
			/// One of multiple ways to instantiate this object.
			/// </summary>
			/// <seealso cref="OPSecurityResult()"/>
			/// <seealso cref="OPSecurityResult(Exception)"/>
			/// <seealso cref="OPSecurityResult(OPEntrySecurity)"/>
			/// </overloads>
			public OPSecurityResult()
			{ }

			/// <summary>
			/// Returns the result of the WARpc Partial Component function
			/// if an exception occurred.
			/// </summary>
			/// <param name="ex">The exception that occurred during execution.</param>
			/// <remarks>
			/// <seealso cref="WARemotePcApi.GetEntrySecurity(WARepository, OPEntry)"/>
			/// </remarks>
			/// <overloads>
			/// <summary>
			/// One of multiple ways to instantiate this object.
			/// </summary>
			/// <seealso cref="OPSecurityResult()"/>
			/// <seealso cref="OPSecurityResult(Exception)"/>
			/// <seealso cref="OPSecurityResult(OPEntrySecurity)"/>
			/// </overloads>
			public OPSecurityResult(Exception ex)
				: base(ex)
			{ }

			/// <summary>
			/// Returns the result of the WARpc Partial Component function
			/// if it completed successfully.
			/// </summary>
			/// <param name="security">The security information associated with this entry.</param>
			/// <remarks>
			/// <seealso cref="WARemotePcApi.GetEntrySecurity(WARepository, OPEntry)"/>
			/// </remarks>
			/// <overloads>
			/// <summary>
			/// One of multiple ways to instantiate this object.
			/// </summary>
			/// <seealso cref="OPSecurityResult()"/>
			/// <seealso cref="OPSecurityResult(Exception)"/>
			/// <seealso cref="OPSecurityResult(OPEntrySecurity)"/>
			/// </overloads>
			public OPSecurityResult(OPEntrySecurity security)
				: base(true)
			{
				this.security = security;
			}

			#endregion

			#region Properties

			/// <summary>
			/// The security information associated with the entry.
			/// </summary>
			public OPEntrySecurity Security
			{
				get { return security; }
				set { security = value; }
			}

			#endregion

			#region Data members

			/// <summary>
			/// Never null by default. Even the exception constructor keeps an empty security
			/// object.
			/// </summary>
			private OPEntrySecurity security = new OPEntrySecurity();

			#endregion

		}

		/// <summary>
		/// Represents the result of a call into an Remote Partial Component.
		/// </summary>
		public class OPListingResult : OPResult
		{
			#region Constructor
			/// <summary>
			/// Initializes a new instance of the OPListingResult
			/// class.
			/// </summary>
			/// <overloads>
			/// <summary>
			/// One of multiple ways to instantiate this object.
			/// </summary>
			/// <seealso cref="OPListingResult()"/>
			/// <seealso cref="OPListingResult(Exception)"/>
			/// <seealso cref="OPListingResult(OPEntryListing[])"/>
			/// </overloads>
			public OPListingResult()
			{ }
			/// <summary>
			/// Returns the result of the WARpc Partial Component function
			/// if an exception occurred.
			/// </summary>
			/// <param name="ex">The exception that occurred during execution.</param>
			/// <overloads>
			/// <summary>
			/// One of multiple ways to instantiate this object.
			/// </summary>
			/// <seealso cref="OPListingResult()"/>
			/// <seealso cref="OPListingResult(Exception)"/>
			/// <seealso cref="OPListingResult(OPEntryListing[])"/>
			/// </overloads>
			public OPListingResult(Exception ex)
				: base(ex)
			{ }
			/// <summary>
			/// Returns the result of the WARpc Partial Component function
			/// if it completed successfully.
			/// </summary>
			/// <param name="results">The list of entries returned from the WARpc Partial Component function.</param>
			/// <remarks>
			/// <seealso cref="WARemotePcApi.GetChildEntries"/>
			/// <seealso cref="WARemotePcApi.SearchRepository"/>
			/// <seealso cref="WARemotePcApi.SearchFilenames"/>
			/// <seealso cref="WARemotePcApi.SearchFullText"/>
			/// </remarks>
			/// <overloads>
			/// <summary>
			/// One of multiple ways to instantiate this object.
			/// </summary>
			/// <seealso cref="OPListingResult()"/>
			/// <seealso cref="OPListingResult(Exception)"/>
			/// <seealso cref="OPListingResult(OPEntryListing[])"/>
			/// </overloads>
			public OPListingResult(OPEntryListing[] results)
				: base(true)
			{
				this.results = results;
			}
			#endregion

			#region data members
			private OPEntryListing[] results;
			#endregion

			#region Properties
			/// <summary>
			/// Set if the constructor had a non null OPEntryListing[].
			/// </summary>
			public OPEntryListing[] Results
			{
				get { return results; }
				set { results = value; }
			}
			#endregion

		}

		/// <summary>
		/// Represents the result of a call into an Remote Partial Component.
		/// </summary>
		public class OPEntryResult : OPResult
		{

			#region Constructor

			/// <summary>
			/// Initializes a new instance of the OPEntryResult
			/// class.
			/// </summary>
			/// <overloads>
			/// <summary>
			/// One of multiple ways to instantiate this object.
			/// </summary>
			/// <seealso cref="OPEntryResult()"/>
			/// <seealso cref="OPEntryResult(Exception)"/>
			/// <seealso cref="OPEntryResult(OPEntry)"/>
			/// </overloads>
			public OPEntryResult()
			{ }
			/// <summary>
			/// Returns the result of the WARpc Partial Component function
			/// if an exception occurred.
			/// </summary>
			/// <param name="e">The exception that occurred during execution.</param>
			/// <remarks>
			/// <seealso cref="WARemotePcApi.CreateEmptyEntry"/>
			/// <seealso cref="WARemotePcApi.GetEntryByID"/>
			/// <seealso cref="WARemotePcApi.GetEntryByPath"/>
			/// </remarks>
			/// <overloads>
			/// <summary>
			/// One of multiple ways to instantiate this object.
			/// </summary>
			/// <seealso cref="OPEntryResult()"/>
			/// <seealso cref="OPEntryResult(Exception)"/>
			/// <seealso cref="OPEntryResult(OPEntry)"/>
			/// </overloads>
			public OPEntryResult(Exception e)
				: base(e)
			{ }
			/// <summary>
			/// Returns the result of the WARpc Partial Component function
			/// if it completed successfully.
			/// </summary>
			/// <param name="entry">The newly created, or retrieved entry by WARpc PC.</param>
			/// <remarks>
			/// <seealso cref="WARemotePcApi.CreateEmptyEntry"/>
			/// <seealso cref="WARemotePcApi.GetEntryByID"/>
			/// <seealso cref="WARemotePcApi.GetEntryByPath"/>
			/// </remarks>
			/// <overloads>
			/// <summary>
			/// One of multiple ways to instantiate this object.
			/// </summary>
			/// <seealso cref="OPEntryResult()"/>
			/// <seealso cref="OPEntryResult(Exception)"/>
			/// <seealso cref="OPEntryResult(OPEntry)"/>
			/// </overloads>
			public OPEntryResult(OPEntry entry)
			{
				// This constructor does not chain to base(true), but the base default already sets
				// Success to true.
				this.resultEntry = entry;
			}

			#endregion

			#region Properties

			/// <summary>
			/// Returns the OPEntry from the WARpc PC function.
			/// </summary>
			public OPEntry ResultEntry
			{
				get { return this.resultEntry; }
				set { this.resultEntry = value; }
			}

			#endregion

			#region data members
			private OPEntry resultEntry;
			#endregion

		}

		/// <summary>
		/// Contains information regarding the status, file names and mime types of all efile elements
		/// </summary>
		public class OPElectFileResult : OPResult
		{
			/// <summary>
			/// Default constructor
			/// </summary>
			public OPElectFileResult() { }

			/// <summary>
			/// Constructor that takes an exception.
			/// </summary>
			/// <param name="e"></param>
			public OPElectFileResult(Exception e) : base(e) { }

			/// <summary>
			/// Constructor that takes an electfile.
			/// </summary>
			public OPElectFileResult(OPElectFile efile)
			{
				this.efile = efile;
			}

			public OPElectFile ElectFile
			{
				get { return efile; }
				set { efile = value; }
			}

			private OPElectFile efile;
		}


		/// <summary>
		/// Stores metadata about the OPMetadataValue object
		/// </summary>
		public class OPMetadataResult : OPResult
		{
			/// <summary>
			/// Default constructor
			/// </summary>
			public OPMetadataResult() { }

			/// <summary>
			/// Constructor that takes an exception.
			/// </summary>
			/// <param name="e"></param>
			public OPMetadataResult(Exception e) : base(e) { }

			/// <summary>
			/// Constructor that takes an instance of OPMetadataValue
			/// </summary>
			public OPMetadataResult(OPMetadataValue metadata)
			{
				this.resultMetadata = metadata;
			}

			public OPMetadataValue ResultMetadata
			{
				get { return resultMetadata; }
				set { resultMetadata = value; }
			}

			private OPMetadataValue resultMetadata;
		}

		/// <summary>
		/// Stores metadata about the OPTemplate object
		/// </summary>
		public class OPTemplateResult : OPResult
		{
			/// <summary>
			/// Default constructor
			/// </summary>
			public OPTemplateResult() { }

			/// <summary>
			/// Constructor that takes an exception.
			/// </summary>
			/// <param name="e"></param>
			public OPTemplateResult(Exception e) : base(e) { }

			/// <summary>
			/// Constructor that takes an instance of OPTemplate
			/// </summary>
			public OPTemplateResult(OPTemplate template)
			{
				this.resultTemplate = template;
			}

			public OPTemplate ResultTemplate
			{
				get { return resultTemplate; }
				set { resultTemplate = value; }
			}

			private OPTemplate resultTemplate;
		}


		/// <summary>
		/// (WARpc Partial Component)
		/// Represents the tag in the repository.
		/// 
		/// <ul>
		/// <li><b>id. </b>Readonly. An integer value containing the unique id of the tag.</li>
		/// <li><b>name. </b>Readonly. The name of the tag</li>
		/// <li><b>description. </b>Readonly. The description of the tag</li>
		/// <li><b>security. </b>Readonly. The security that contains information about if the user has the specific right on this tag</li>
		/// </ul>
		/// </summary>
		public class OPTag
		{
			#region Methods

			/// <summary>
			/// Create an instance from the <see cref="TagInfo"/>.
			/// </summary>
			public static OPTag Create(TagInfo lfTag)
			{
				OPTag tag = new OPTag();
				tag.id = lfTag.Id;
				tag.name = lfTag.Name;
				tag.description = lfTag.Description;
				tag.isSecure = lfTag.IsSecure;
				tag.watermarkText = lfTag.WatermarkText;
				return tag;
			}

			/// <summary>
			/// Retrieve all the tags.
			/// </summary>
			public static OPTag[] RetrieveAllTags(WARepository repo)
			{
				// Only tags the session is authorized to see are enumerated. Each one is cast to
				// TagInfo, which throws if an item is another type.
				return Tag.EnumAuthorized(repo.Session).Select(tag => OPTag.Create((TagInfo)tag)).ToArray();
			}

			/// <summary>
			/// Retrieve the tags with the given names.
			/// </summary>
			/// <returns>Array of tags</returns>
			/// Raises InvalidOperationException if the repository connection is not open.
			public static OPTag[] RetrieveTagsByName(
				WARepository repo,
				string[] tagsName)
			{
				// Output order and length match the input names. How unknown names are handled
				// depends on the tag cache lookup.
				return tagsName.Select(tagName => Create(repo.TagCache.GetTagInfo(tagName, repo))).ToArray();
			}

			#endregion

			#region Properties
			public int Id
			{
				get { return id; }
				set { id = value; }
			}

			public string Name
			{
				get { return name; }
				set { name = value; }
			}

			public string Description
			{
				get { return description; }
				set { description = value; }
			}

			public bool IsSecure
			{
				get { return isSecure; }
				set { isSecure = value; }
			}

			/// <summary>
			/// If IsSecure is true, then some clients may choose to
			/// watermark documents with tags that match this text.
			/// </summary>
			public string WatermarkText
			{
				get { return watermarkText; }
				set { watermarkText = value; }
			}
			#endregion

			#region Data Members
			private int id = -1;
			private string name = string.Empty;
			private string description = string.Empty;
			private bool isSecure = false;
			private string watermarkText = string.Empty;
			#endregion

			#region Constructor
			public OPTag()
			{ }
			#endregion

		}

		/// <summary>
		/// (WARpc Partial Component)
		/// Represents a value for a particular tag. This is a
		/// temporary used object to hold the value id, type, and true value
		/// information until a AssignFieldValue call is made.
		/// </summary>
		public class OPTagValue
		{
			/// <summary>
			/// Name of the tag
			/// </summary>
			public string TagName
			{
				get { return name; }
				set { name = value; }
			}

			/// <summary>
			/// Comment assigned to the tag.
			/// </summary>
			public string Comment
			{
				get { return comment; }
				set { comment = value; }
			}

			/// <summary>
			/// Default constructor
			/// </summary>
			public OPTagValue()
			{
			}

			/// <summary>
			/// Allow clients to create a tag value.
			/// </summary>
			public OPTagValue(string name, string comment)
			{
				this.name = name;
				this.comment = comment;
			}

			private string name = string.Empty;

			private string comment = string.Empty;
		}

		/// <summary>
		/// (WARpc Partial Component)
		/// Represents a field in the repository.
		/// You can't assign value to this type.
		/// 
		/// <ul>
		/// <li><b>listvalues. </b>Readonly. List of string all possible values (for lookup and calculated field)</li>
		/// <li><b>format. </b>Readonly. The format of the field</li>
		/// <li><b>DefaultValue. </b>Readonly. The default value of this field</li>
		/// <li><b>updateInterval. </b>Readonly. An integer value. For a calculated field, the update interval represents how often the calculated field will be evaluated; 
		/// while in other types of fields, it represents the unit (days/weeks/months/years) over which the value will be time specific.</li>
		/// <li><b>type. </b>Readonly. An integer value. For a single value string field, negative value is not allowed</li>
		/// <li><b>regex. </b>Readonly. Regular expression</li>
		/// <li><b>isMustMatchList. </b>Readonly. boolean value. True if the string must match one of the values in listvalues for single valued string fields. </li>
		/// <li><b>isMultiValued. </b>Readonly. boolean value, true if this field is a multi-valued field. </li>
		/// <li><b>listCount. </b>Readonly. int value containing the count of all possible values (for lookup and calculated field)</li>
		/// </ul>
		/// </summary>
		public partial class OPField
		{
			#region Properties

			/// <summary>
			/// The id of this field
			/// </summary>
			public int Id
			{
				get { return id; }
				set { id = value; }
			}

			/// <summary>
			/// The name of this field
			/// </summary>
			public string Name
			{
				get { return name; }
				set { name = value; }
			}

			/// <summary>
			/// The format of this field
			/// <ul>
			/// <li><b>0</b>denotes <i>unknown</i></li>
			/// <li><b>1</b>denotes <i>alphanumeric</i></li>
			/// <li><b>2</b>denotes <i>decimal</i></li>
			/// <li><b>3</b>denotes <i>integer</i></li>
			/// <li><b>5</b>denotes <i>datetime</i></li>
			/// <li><b>6</b>denotes <i>currency</i></li>
			/// </ul>
			/// </summary>
			public OPFieldFormat Format
			{
				get { return format; }
				set { format = value; }
			}

			/// <summary>
			/// The type of this field.
			/// <ul>
			/// <li><b>0</b>denotes <i>unknown</i></li>
			/// <li><b>1</b>denotes <i>string</i></li>
			/// <li><b>2</b>denotes <i>datetime</i></li>
			/// <li><b>3</b>denotes <i>numeric</i></li>
			/// <li><b>4</b>denotes <i>lookup</i></li>
			/// <li><b>5</b>denotes <i>calculated</i></li>
			/// <li><b>10</b>denotes <i>volume</i></li>
			/// </ul>
			/// </summary>
			public OPFieldType Type
			{
				get { return type; }
				set { type = value; }
			}


			/// <summary>
			/// The type of this field.
			/// <ul>
			/// <li><b>0</b>denotes <i>unknown</i></li>
			/// <li><b>1</b>denotes <i>string</i></li>
			/// <li><b>2</b>denotes <i>datetime</i></li>
			/// <li><b>3</b>denotes <i>numeric</i></li>
			/// <li><b>4</b>denotes <i>lookup</i></li>
			/// <li><b>5</b>denotes <i>calculated</i></li>
			/// <li><b>10</b>denotes <i>volume</i></li>
			/// </ul>
			/// </summary>
			public OPFieldType OriginalType
			{
				get { return originalType; }
				set { originalType = value; }
			}

			/// <summary>
			/// The security information of this field
			/// </summary>
			public OPFieldSecurities Securities
			{
				get { return security; }
				set { security = value; }
			}

			/// <summary>
			/// The default value of this field
			/// </summary>
			public string DefaultValue
			{
				get { return defaultValue; }
				set { defaultValue = value; }
			}

			/// <summary>
			/// The default value typed as its native type.
			/// </summary>
			public object TypedDefaultValue
			{
				get { return typedDefaultValue; }
				set { typedDefaultValue = value; }
			}

			/// <summary>
			/// The format pattern for this field if it has one. An empty string if there is no format pattern configured for the field.
			/// </summary>
			/// <remarks>
			/// See the Help Center for the list value format which includes all valid format strings.
			/// </remarks>
			public string FormatPattern
			{
				get { return formatPattern; }
				set { formatPattern = value; }
			}

			/// <summary>
			/// True if this field has multiple values
			/// </summary>
			public bool IsMultiValued
			{
				get { return isMultiValued; }
				set { isMultiValued = value; }
			}

			/// <summary>
			/// A descriptive message that will be shown when the regex
			/// does not find a valid match
			/// </summary>
			public string RegexError
			{
				get { return regexError; }
				set { regexError = value; }
			}

			/// <summary>
			/// The regular expression to validate a string
			/// </summary>
			public string Regex
			{
				get { return regex; }
				set { regex = value; }
			}

			/// <summary>
			/// Whether this field is a required field
			/// </summary>
			public bool IsRequired
			{
				get { return isRequired; }
				set { isRequired = value; }
			}

			/// <summary>
			/// Whether this field is a form field
			/// </summary>
			public bool IsFormField
			{
				get { return isFormField; }
				set { isFormField = value; }
			}

			/// <summary>
			/// Whether this field is a parnet form field
			/// </summary>
			public bool IsParentFormField
			{
				get { return isParentFormField; }
				set { isParentFormField = value; }
			}

			/// <summary>
			/// Whether this field is a restricted field
			/// </summary>
			public bool IsRestricted
			{
				get { return isRestricted; }
				set { isRestricted = value; }
			}

			/// <summary>
			/// The width of this field
			/// </summary>
			public int Size
			{
				get { return size; }
				set { size = value; }
			}

			/// <summary>
			/// The maximum list count
			/// </summary>
			public int MaxListCount
			{
				get { return maxListCount; }
				set { maxListCount = value; }
			}

			/// <summary>
			/// The list of all possible values that can be assigned to
			/// an instance of this field, if this is a lookup or calculated field.
			/// This is also the value that is used for list count.
			/// </summary>
			public string[] ListValues
			{
				get { return listValues; }
				set { listValues = value; }
			}

			/// <summary>
			/// A list of validation errors if the field has any.
			/// </summary>
			public string[] ValidationErrors
			{
				get { return validationErrors; }
				set { validationErrors = value; }
			}
			#endregion

			#region Methods

			/// <summary>
			/// Whether or not this field has the right specified.
			/// </summary>
			/// <param name="security">field security to be tested against</param>
			/// <returns>True or false whether or not this field has the right specified.</returns>
			public bool HasRight(OPFieldSecurities security)
			{
				// True only when every bit in the requested mask is set. Example: requesting
				// read|write on a field with just read gives false. An empty mask (0) always gives
				// true.
				return (this.Securities & security) == security;
			}
			#endregion

			private int id = -1;
			private string name = string.Empty;
			/// <summary>
			/// Arrays start empty rather than null so that serialized clients get an empty list.
			/// </summary>
			private string[] listValues = new string[0];
			private string[] validationErrors = new string[0];

			private OPFieldFormat format;
			private OPFieldType type;
			private OPFieldType originalType;
			private OPFieldSecurities security;

			private string defaultValue;
			private object typedDefaultValue;
			private string formatPattern;

			private bool isMultiValued;

			private string regexError;
			private string regex;

			private bool isRequired;
			private bool isFormField;
			private bool isParentFormField;
			private bool isRestricted;

			private int size;
			private int maxListCount;
		}
		#endregion

	}
}
