/*
 * Builds one grid row for a document, holding its ID, name, parent path, extension, valid and
 * invalid signature counts and the time the row was built. Both constructors verify each signature
 * the same way: Verify with integrity and content checks, then VerifyEx with the repository
 * certificate store only when the first result is indeterminate. A count of -1 in both counters
 * means signatures were not checked. Rows sort by document name through CompareTo.
 */
using System;

namespace Obnevio.WebAccess.Common.Util
{
  /// <summary>
  /// Wrapper class for displaying the document entry when valid a list of documents.
  /// </summary>
  public class ValidateDocumentGridItem : IComparable
  {
    #region Attributes

    public int ID;
    public string DocumentName;
    public string DocumentPath;
    public string Extension;
    public int ValidSignatureCount;
    public int InvalidSignatureCount;
    public DateTime ValidationTime;


    #endregion

    #region Methods

    /// <summary>
    /// Constructor for ValidateDocumentGridItem
    /// </summary>
    public ValidateDocumentGridItem(LFSO91Lib.ILFDocument doc, bool validateSignatures)
    {
      // Both counters set to -1 mark the row as not validated, which keeps it apart from a
      // document that has zero signatures.
      if (!validateSignatures)
      {
        ValidSignatureCount = -1;
        InvalidSignatureCount = -1;
      }
      else
      {
        LFSO91Lib.LFDocumentSignatureCollection sigs = doc.GetSignatures(LFSO91Lib.Document_Signature_Property.LF_SIGNATURE_PROPERTIES_ALL);
        LFSO91Lib.ILFCertificateStore additionalStore = doc.Database.CertificateStore;
        // The signature collection is read from index 1 through Count. When validating, both
        // counters begin at the int default of 0 before counting.
        for (int i = 1; i <= sigs.Count; i++)
        {
          LFSO91Lib.LFDocumentSignature sig = sigs[i];
          int verificationFlags = 0;
          verificationFlags |= (int)LFSO91Lib.Signature_Verification_Flags.LF_VERIFY_INCLUDE_INTEGRITY;
          verificationFlags |= (int)LFSO91Lib.Signature_Verification_Flags.LF_VERIFY_INCLUDE_CONTENT;
          // The status starts as unverified, so if Verify throws, the signature falls through and
          // is counted as invalid.
          LFSO91Lib.Signature_Verification_Status status = LFSO91Lib.Signature_Verification_Status.LF_VERIFY_STATUS_UNVERIFIED;
          try
          {
            status = sig.Verify(verificationFlags);
          }
          catch (Exception)
          {
            // swallow it... status is set to unverified.
          }
          // Only an indeterminate result gets a second attempt that adds the repository
          // certificate store. If VerifyEx throws, the indeterminate status stays and the
          // signature counts as invalid.
          if (status == LFSO91Lib.Signature_Verification_Status.LF_VERIFY_STATUS_INDETERMINATE)
          {
            try
            {
              status = sig.VerifyEx(verificationFlags, new object[] { "AdditionalStore", additionalStore });
            }
            catch (Exception) { }
          }
          // Every status other than valid counts as invalid. For example, with three signatures
          // where one verifies, one is indeterminate but then passes VerifyEx, and one throws, the
          // result is 2 valid and 1 invalid.
          if (status == LFSO91Lib.Signature_Verification_Status.LF_VERIFY_STATUS_VALID)
          {
            this.ValidSignatureCount++;
          }
          else
          {
            this.InvalidSignatureCount++;
          }
        }
      }

      this.ID = doc.ID;
      this.DocumentName = doc.Name;
      SetDocumentPath(doc);
      // A document with no electronic file gets an empty extension rather than null.
      this.Extension = doc.ElectFile == null ? "" : doc.ElectFile.Extension;
      this.ValidationTime = DateTime.Now;
    }

    /// <summary>
    /// Constructor for ValidateDocumentGridItem when extension and signature count is known.
    /// </summary>
    public ValidateDocumentGridItem(LFSO91Lib.ILFDocument doc, string extension, int signatureCount, bool validateSignatures)
    {
      // A known count of zero gives 0 and 0 without fetching signatures, even when validation is
      // requested.
      if (signatureCount == 0)
      {
        this.ValidSignatureCount = 0;
        this.InvalidSignatureCount = 0;
      }
      else if (!validateSignatures)
      {
        ValidSignatureCount = -1;
        InvalidSignatureCount = -1;
      }
      else
      {
        this.ValidSignatureCount = 0;
        this.InvalidSignatureCount = 0;
        LFSO91Lib.LFDocumentSignatureCollection sigs = doc.GetSignatures(LFSO91Lib.Document_Signature_Property.LF_SIGNATURE_PROPERTIES_ALL);
        LFSO91Lib.ILFCertificateStore additionalStore = doc.Database.CertificateStore;
        // The loop bound is the caller's signatureCount, not the collection's Count, so the count
        // passed in must match the document's signatures.
        for (int i = 1; i <= signatureCount; i++)
        {
          LFSO91Lib.LFDocumentSignature sig = sigs[i];
          int verificationFlags = 0;
          verificationFlags |= (int)LFSO91Lib.Signature_Verification_Flags.LF_VERIFY_INCLUDE_INTEGRITY;
          verificationFlags |= (int)LFSO91Lib.Signature_Verification_Flags.LF_VERIFY_INCLUDE_CONTENT;
          LFSO91Lib.Signature_Verification_Status status = LFSO91Lib.Signature_Verification_Status.LF_VERIFY_STATUS_UNVERIFIED;
          try
          {
            status = sig.Verify(verificationFlags);
          }
          catch (Exception)
          {
            // swallow it... status is set to unverified.
          }
          if (status == LFSO91Lib.Signature_Verification_Status.LF_VERIFY_STATUS_INDETERMINATE)
          {
            try
            {
              status = sig.VerifyEx(verificationFlags, new object[] { "AdditionalStore", additionalStore });
            }
            catch (Exception) { }
          }
          if (status == LFSO91Lib.Signature_Verification_Status.LF_VERIFY_STATUS_VALID)
          {
            this.ValidSignatureCount++;
          }
          else
          {
            this.InvalidSignatureCount++;
          }
        }
      }

      this.ID = doc.ID;
      this.DocumentName = doc.Name;
      SetDocumentPath(doc);
      this.Extension = extension;
      this.ValidationTime = DateTime.Now;
    }

    /// <summary>
    /// Keeps everything before the last backslash of the full path. For example, "\\Folder\\Doc"
    /// gives "\\Folder", and "\\Doc" gives the root "\\". A path with no backslash leaves
    /// DocumentPath null.
    /// </summary>
    private void SetDocumentPath(LFSO91Lib.ILFDocument doc)
    {
      string fullPath = doc.FullPath;
      int lastInd = fullPath.LastIndexOf("\\");
      if (lastInd != -1)
      {
        if (lastInd == 0)
          this.DocumentPath = "\\";
        else
          this.DocumentPath = fullPath.Substring(0, lastInd);
      }

    }

    /// <summary>
    /// Orders rows by document name with a culture-sensitive string comparison, where a null name
    /// sorts first. The cast throws InvalidCastException if obj is a different type.
    /// </summary>
    public int CompareTo(object obj)
    {
      ValidateDocumentGridItem rhs = (ValidateDocumentGridItem)obj;
      return string.Compare(this.DocumentName, rhs.DocumentName);
    }
    #endregion
  }
}
