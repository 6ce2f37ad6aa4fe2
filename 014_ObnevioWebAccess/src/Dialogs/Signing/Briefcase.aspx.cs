/*
 * Shows the details of a briefcase signature for validation. It parses the token query value,
 * takes the first signature from the upload manager and fills a serializable data packet. The
 * packet holds the image as a data URI, HTML-encoded comments, a locale-formatted timestamp, the
 * signer name and id, certificate details and the validation status. Any failure in that work is
 * logged, and the dialog still opens with the fields filled so far. The repository named by the
 * repo query value supplies the locale for every formatted date.
 */
using System;
using System.Web.Security;

using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UtilControls;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Dialogs.Signing
{
  public partial class Briefcase : AngularDialog
  {
    [Serializable]
    private class DialogData
    {
      /// <summary>
      /// Starts with an empty CertificateInfo, so certInfo is never null even when the signature
      /// lookup fails.
      /// </summary>
      public DialogData()
      {
        certInfo = new CertificateInfo();
      }

      public bool hasImage { get; set; }
      public string imageData { get; set; }
      public string comments { get; set; }
      public string timestampString { get; set; }
      public DateTime timestamp { get; set; }
      public string signerName { get; set; }
      public string signerID { get; set; }
      public CertificateInfo certInfo { get; set; }
      public bool isValid { get; set; }
      public string validationMessage { get; set; }
    }

    /// <summary>
    /// Certificate details stored as display-ready strings, except KeySize, which stays numeric.
    /// </summary>
    [Serializable]
    class CertificateInfo
    {
      public string IssuedToOrganization { get; set; }
      public string SubjectInformation { get; set; }
      public string IssuedByOrganization { get; set; }
      public string IssuedOn { get; set; }
      public string ExpiresOn { get; set; }
      public string ProtocolName { get; set; }
      public int KeySize { get; set; }
      public string Fingerprint { get; set; }
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      string data = Request.QueryString["token"];

      // The repository lookup happens outside the try, so a failure here propagates without the
      // logging below.
      WARepository currentRepo = ConnectionManager.GetRepositoryHelper(Session, RepositoryName);
      Obnevio.RepositoryAccess.ISessionLocale sessionLocale = currentRepo.SessionAdapter.GetSessionLocale();

      DialogData dialogData = new DialogData();

      try
      {
        WABriefcaseSignature[] sigInfo = UploadManager.GetBriefcaseSignatures(Token.Parse(data));
        // A null or empty signature list is turned into an exception, so it takes the same logged
        // path as other failures.
        if (sigInfo == null || sigInfo.Length == 0) throw new Exception("Signature not found");
        WABriefcaseSignature sig = sigInfo[0];

        // The image is embedded as a data URI: a mime type of image/png gives
        // data:image/png;base64, followed by the encoded bytes.
        dialogData.hasImage = sig.Image != null && sig.Image.Length > 0;
        if (dialogData.hasImage)
          dialogData.imageData = "data:" + sig.ImageMimeType + ";base64," + Convert.ToBase64String(sig.Image);

        dialogData.comments = String.IsNullOrEmpty(sig.Comments) ? "" : System.Web.HttpUtility.HtmlEncode(sig.Comments);
        dialogData.timestamp = sig.Timestamp;
        dialogData.timestampString = DateTimeUtil.GetShortDateLongTimeString(sig.Timestamp, sessionLocale);
        // A null signer gives an empty id string.
        dialogData.signerID = sig.Signer == null ? "" : sig.Signer.ToString();

        // default in case anything goes wrong so we can still see the briefcase
        dialogData.signerName = StringTable.GetString("UNKNOWN_SIGNER");

        WACertificateInfo certInfo = null;
        try
        {
          certInfo = new WACertificateInfo(sig);
        }
        catch(Exception ex)
        {
          throw ex;
        }

        // certInfo is non-null whenever the constructor returned, because a constructor failure
        // leaves the try through the rethrow.
        if (certInfo != null)
        {
          if (!string.IsNullOrEmpty(certInfo.IssuedToName))
            dialogData.signerName = System.Web.HttpUtility.HtmlEncode(certInfo.IssuedToName);

          // The date, protocol and key size fields are filled only when IsLoaded is true; the name
          // fields fall back to empty strings when they are null.
          dialogData.certInfo = new CertificateInfo
          {
            IssuedToOrganization = certInfo.IssuedToName ?? "",
            SubjectInformation = certInfo.IssuedToSubject ?? "",
            IssuedByOrganization = certInfo.IssuedByName ?? "",
            IssuedOn = certInfo.IsLoaded ? DateTimeUtil.GetShortDateLongTimeString(certInfo.IssuedOn, sessionLocale) : "",
            ExpiresOn = certInfo.IsLoaded ? DateTimeUtil.GetShortDateLongTimeString(certInfo.ExpiresOn, sessionLocale) : "",
            ProtocolName = certInfo.IsLoaded && !string.IsNullOrEmpty(certInfo.ProtocolName) ? certInfo.ProtocolName : "",
            KeySize = certInfo.IsLoaded && certInfo.KeySize != 0 ? certInfo.KeySize : 0,
            Fingerprint = string.IsNullOrEmpty(certInfo.Thumbprint) ? "" : certInfo.Thumbprint
          };
        }
       
        // Validation runs after the display fields are filled, so a failure here still leaves
        // those fields in the dialog.
        SignatureStatus status = WACertificateInfo.GetBriefcaseSignatureStatus(sig, currentRepo);
        dialogData.isValid = status.IsSignatureValid;
        dialogData.validationMessage = status.ValidationMessage;
      }
      catch(Exception ex)
      {
        Logger.LogImportantException(ex);
        // We can still short circuit the dialog in this case though if we can't get a list
        // of signatures or we can't get the signature we need, it would really be bad
      }

      // Runs whether or not the try succeeded, so the page always receives a data packet.
      this.Master.DialogData = dialogData;

      this.Master.TitleKey = "VALIDATE_BRIEFCASE_SIGNATURES";
    }

    /// <summary>
    /// Read from the repo query value on every access.
    /// </summary>
    protected string RepositoryName { get { return Request["repo"]; } }
    public AngularMasterDialog Master { get { return (AngularMasterDialog)this.Page.Master; } }
  }
}
