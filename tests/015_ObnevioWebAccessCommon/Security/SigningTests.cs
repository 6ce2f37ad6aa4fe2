using Obnevio.WebAccess.Resources;
using Xunit;

namespace Obnevio.Tests.Security
{
    public partial class SecurityTests
    {
        [Fact]
        public void ADocumentSignedThroughTheSigningServiceValidatesUntilItChanges()
        {
            using (var site = SignedInSite())
            {
                int doc = site.Site.CreatePagedDocument("Contract", "The parties agree.");
                // the certificate is self-signed: the signature holds, its chain reaches no trusted root
                Assert.Equal("False", site.Site.SignDocument(doc, SignerPfx, "test", "approved"));
                // status 3: the signing certificate's root was not found
                Assert.Equal("Signer Test approved valid=True certificate=False 3: " + StringTable.GetString("UNTRUSTED_CERT_CHAIN_MSG"), site.Site.Signatures(doc));

                // the certificate is in the repository's store now: signing another document with it keeps it there
                int other = site.Site.CreatePagedDocument("Annex", "Schedule A.");
                // the signed document search of the root folder tells the signed document from the unsigned one
                Assert.Equal("Annex unsigned, Contract signed", site.Site.SignedDocumentSearch(1));
                Assert.Equal("False", site.Site.SignDocument(other, SignerPfx, "test", "seen"));
                Assert.Equal("Signer Test seen valid=True certificate=False 3: " + StringTable.GetString("UNTRUSTED_CERT_CHAIN_MSG"), site.Site.Signatures(other));

                site.Site.ChangePageText(doc, "The parties disagree.");
                Assert.Equal("Signer Test approved valid=False certificate=False Failure: " + StringTable.GetString("DOCUMENT_MODIFIED_MSG"), site.Site.Signatures(doc));
            }
        }

        /// <summary>A self-signed RSA certificate with its key (CN=Signer Test, O=Obnevio Tests), password "test".</summary>
        internal const string SignerPfx = "MIIGMQIBAzCCBfcGCSqGSIb3DQEHAaCCBegEggXkMIIF4DCCAt8GCSqGSIb3DQEHBqCCAtAwggLMAgEAMIICxQYJKoZIhvcNAQcBMBwGCiqGSIb3DQEMAQMwDgQI210F+XMh93wCAggAgIICmOsMWyva9rEzi4FdvCW2+qDzYrY7AVjEeu8zpu9V45SKJPUIGOm0dIYPqzsUxwpxIm5dqMBmW3WK+mdbAkeiek8SvMDXkSECuQ9qIVRoT0Bhd2G+5LD6bLCGsin6yxSfrMX+yQi3ko3p+El//2PJpz1ZMzXcxi6cXYFp2fm+ZsIynOmBWU/OoTCymsuYgEpgCw7/1jVSCUp17CKkok5GC0cfr7a7L1KIBm9hqz0XYKAl9vhhKJWeJNtedSW2kqvXHxkDtiCV2XoDTtwV42vo7VY1ymWbAGPU+m78YJxgsVrTA5+uCsv89gE4eWJiQczzGxtsva46lZCmd1khg+cJ9ILtS4eVQuAmBHXCetsP2/9THAa6je7R9Pp2JF5S/W76jZ6oO3MjMFXaDXaclj/wDMWUC5VkcKU6AwH61jFfkJYzF2UVT9P25hRn8h7QmAZSmr7tjFzX1ePjwMs/azjeRJr1bzGxKJsr7pfyXnV/D4bz9OFo9bYnh/TT/0h0IlhK/mG7aaFU1PQBzZo02x+9PdUMT25Hh4H+mpyVUGM8IupWIjQRHHhJT1H7+pCeaQfqYwlXojbEAaiJ/NEEj2VQ+RaS82X6LZAP2yWutzajgD8vDQODk3IqKIQ6nlVhuyZVfCGZSXI1S2jIO6oNtlWCXXOOYn+s02Xo8xOpm4Ye9Fi1kV9eXplYdkdazbVud4XChMgghpjDV7s3UoCep7VSTixEU2w8iDIRPpiPhcdI1WjimY3Y+luRnL5B/HfPSsgPBvqVmi2LDEoSA7+c02vMSlmZn7iY6LwaMI0a6EBz7m+ZR8z4JFITXG8nLNnsaHrrnmZgw8zo6zItss4MuIXM2rQSyzg4ahUnBGXQ4gcUQ/i0Kkek+USizV4wggL5BgkqhkiG9w0BBwGgggLqBIIC5jCCAuIwggLeBgsqhkiG9w0BDAoBAqCCAqYwggKiMBwGCiqGSIb3DQEMAQMwDgQIN2ebx2UvmOgCAggABIICgDDf66I4jsZ18V856z+EKHqv+jWr2qCaMiADPselAbqFqcZ8ZlOiZNWJFVnD0yM6NZQvmyH4H7dAvLvmr8hTUd/Tu0iGb5s662aEgNn4F/l76QUQ/3tVPe53ZLB14vqfZ3grMSeWcjn9VcTSFj0A2Eeyc9iFwejGYB/XTxSez/ljbg3DQt2HYw6VPwuEyxaO4tiRN/RO7Ilqnm0GfbzD24tqwwYM+21WSrNdCLyHV6NUT7aFUIuerNchmY2kwq3KCA/sA14/UYgIH24LRtop13X8/YLydO/duoj/Suu9j+mJypqv7+9w8hSPuki6ENhMq7KxUB1u+2G89tKtE/RbGDDwP9XvHhSXUCq6ixhodeXFfyH4tqQpo7WW2b0a1B0MyFy/ZA4osrT/azhswfADJu+Ekr0yg+jyYkyh+IEuyMzApfN3WijAMMq7eCz8GZmlrPHZlOFwtpqEwDrTVA7Ropr4gD2Va7c+gndZohoSJb06XWS29Q/gRfSdLgh8n7YxXJFZdoApnDwa6zfV+dcMcx/OOeYtx55ehrtxGVSRW+LGP+CuGgMGkJNANJtpW7WEmQWtOiD7jJLeoayTpFgwS/sKXYsuynhHGSRIUpzC41NJx8/8gVzhSqiRoT5KmtP4RaQbf5o3IgFAuSjsR8VFLUFKAjuIP0V18Vx2TxDYoBCrtHp8yq6iyRHD14L+dA9nmwhOmDZXpm0/JgAVYKkxncLCZrj6WgsmR/EOagijQpKTwtetJfpbqB7T67T8IPEiFOmLLbfR+qqkl7HIm/dTkwerYIAtM6sHwploG/P9UsbbAaKuTUs6daY2u02hqLWE23PODCvjpiNslt2EqFf2oH8xJTAjBgkqhkiG9w0BCRUxFgQU7ZpubhwKogCeTIZx8FJNhXEqEqkwMTAhMAkGBSsOAwIaBQAEFN1gd1qY0UWklymUxiD8qEQAx5brBAhRPe79vnvmDwICCAA=";
    }
}
