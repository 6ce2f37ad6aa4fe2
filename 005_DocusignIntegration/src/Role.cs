/*
 * Plain fields describing one envelope recipient; EnvelopeHelper.ConstructRecipients turns arrays
 * of them into recipients.
 */
namespace DocusignIntegration
{
    public class Role
    {
        public string Order;
        public string UserName;
        public string Email;
        public string Note;
        public string RoleName;
        public string SignerName;
    }   
}
