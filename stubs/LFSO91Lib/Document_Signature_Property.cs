// Stand-in for the repository's older COM API (LFSO91Lib): the Document_Signature_Property constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    public enum Document_Signature_Property
    {
        Comments = 0,
        CustomReason = 1,
        DOCUMENT_SIGNATURE_PROP_ALL = 2,
        Document_Signature_Property_SignedState = 3,
        DocumentVersion = 4,
        DSP_Signature_Interleaved = 5,
        fldAll = 6,
        Image = 7,
        LF_SIGNATURE_PROPERTIES_ALL = 8,
        ReasonId = 9,
        SignatureId = 10,
        SignerSid = 11,
        SigningCertIssuer = 12,
        SigningCertSubject = 13,
        SigningCertThumbprint = 14,
        Timestamp = 15,
    }
}
