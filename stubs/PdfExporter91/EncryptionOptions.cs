// Stand-in for the older document engine (PdfExporter91): the passwords and permissions of an encrypted PDF export.
namespace PdfExporter91
{
    public partial class EncryptionOptions
    {
        public EncryptionOptions(PdfPermissions permissions, string userPassword, string ownerPassword)
        {
            Permissions = permissions;
            UserPassword = userPassword;
            OwnerPassword = ownerPassword;
        }

        public PdfPermissions Permissions { get; private set; }

        public string UserPassword { get; private set; }

        public string OwnerPassword { get; private set; }
    }
}
