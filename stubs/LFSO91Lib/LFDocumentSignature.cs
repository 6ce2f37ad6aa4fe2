// Stand-in for the repository's older COM API (LFSO91Lib): the LFDocumentSignature object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFDocumentSignature : ILFDocumentSignature
    {
        public int DocumentVersion { get; set; }
        public System.Array Image { get; set; }
        public string Comments { get; set; }
        public int SignatureID { get; set; }
        public string SignerSID { get; set; }
        public System.DateTime Timestamp { get; set; }
        public string SigningCertificateThumbprint { get; set; }
        public string SigningCertificateSubject { get; set; }
        public LFKeyPair GetSigningKeyPair()
        {
            throw new System.NotSupportedException("LFDocumentSignature.GetSigningKeyPair is not kept by the repository store stand-in.");
        }
        public LFDocumentSignatureCollection GetTargetSignatures(Document_Signature_Property p0)
        {
            throw new System.NotSupportedException("LFDocumentSignature.GetTargetSignatures is not kept by the repository store stand-in.");
        }
        public LFDocumentSignatureCollection GetCounterSignatures(Document_Signature_Property p0)
        {
            throw new System.NotSupportedException("LFDocumentSignature.GetCounterSignatures is not kept by the repository store stand-in.");
        }
        public Signature_Verification_Status Verify(int p0)
        {
            throw new System.NotSupportedException("LFDocumentSignature.Verify is not kept by the repository store stand-in.");
        }
        public Signature_Verification_Status VerifyEx(int p0, object[] p1)
        {
            throw new System.NotSupportedException("LFDocumentSignature.VerifyEx is not kept by the repository store stand-in.");
        }
        public object DocumentID { get; set; }
    }
}
