/*
 * Serializable location record with id, name, description, a ContactInformation flag, two sets of
 * contact, phone and email, fax and address.
 */
using System;

namespace Obnevio.WebAccess.Common.Management
{
    [Serializable()]
    public class WebLocation
    {
        public int ID;
        public string Name;
        public string Description;
        public bool ContactInformation;
        public string Contact1;
        public string Phone1;
        public string Email1;
        public string Contact2;
        public string Phone2;
        public string Email2;
        public string Fax;
        public string Address;
    }
}
