/*
 * Wraps a service-side SAML contact record. Each property reads or writes the record directly, and
 * Contact returns that same record so IdentityProvider.SetSamlContacts can send an array of them.
 */
namespace Obnevio.LicenseManager.LMO
{
    public class SamlContact
    {
        protected LicenseManagerService.SamlContact m_SamlContact;

        public string GivenName
        {
            get { return m_SamlContact.GivenName; }
            set { m_SamlContact.GivenName = value; }
        }

        public string Surname
        {
            get { return m_SamlContact.SurName; }
            set { m_SamlContact.SurName = value; }
        }

        public string EmailAddress
        {
            get { return m_SamlContact.EmailAddress; }
            set { m_SamlContact.EmailAddress = value; }
        }

        public string TelephoneNumber
        {
            get { return m_SamlContact.TelephoneNumber; }
            set { m_SamlContact.TelephoneNumber = value; }
        }

        public string Company
        {
            get { return m_SamlContact.Company; }
            set { m_SamlContact.Company = value; }
        }

        /// <summary>
        /// The value is cast between the public enum and the service enum, so the two must keep the
        /// same underlying values for a cast to mean the same member.
        /// </summary>
        public SamlContactType ContactType
        {
            get { return (SamlContactType)m_SamlContact.ContactType; }
            set { m_SamlContact.ContactType = (LicenseManagerService.SamlContactType)value; }
        }

        internal SamlContact(LicenseManagerService.SamlContact contact)
        {
            m_SamlContact = contact;
        }

        /// <summary>
        /// Starts from a new record, and every field keeps its initial value until a setter runs.
        /// </summary>
        public SamlContact()
        {
            m_SamlContact = new LicenseManagerService.SamlContact();
        }

        internal LicenseManagerService.SamlContact Contact
        {
            get { return m_SamlContact; }
        }
    }
}
