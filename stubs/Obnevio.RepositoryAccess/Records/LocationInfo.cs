// Stand-in for the repository client SDK: a location records are transferred or accessioned to, with its contacts.
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess.Records
{
    public class LocationInfo : ILocationInfo
    {
        private Session m_session;
        private bool m_deleted;

        public LocationInfo()
        {
            Description = Address = Contact1 = Phone1 = Email1 = Contact2 = Phone2 = Email2 = Fax = "";
        }

        public LocationInfo(ISession session) : this()
        {
            m_session = Entries.Of(session);
        }

        internal LocationInfo(RmLocationRecord r, Session session)
        {
            m_session = session;
            Load(r);
        }

        private void Load(RmLocationRecord r)
        {
            Id = r.Id;
            Name = r.Name;
            Description = r.Description;
            Address = r.Address;
            Contact1 = r.Contact1;
            Phone1 = r.Phone1;
            Email1 = r.Email1;
            Contact2 = r.Contact2;
            Phone2 = r.Phone2;
            Email2 = r.Email2;
            Fax = r.Fax;
        }

        public int Id { get; private set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Address { get; set; }
        public string Contact1 { get; set; }
        public string Phone1 { get; set; }
        public string Email1 { get; set; }
        public string Contact2 { get; set; }
        public string Phone2 { get; set; }
        public string Email2 { get; set; }
        public string Fax { get; set; }
        public bool IsComplete { get { return true; } }

        public void Refresh(bool requeryForErrors)
        {
            if (Id > 0)
                m_session.Store.Read(data => { Load(RecordRules.Find(RecordRules.Locations(data), r => r.Id == Id, "Location " + Id)); return 0; });
        }

        /// <summary>Marks the location for deletion at Save.</summary>
        public void Delete()
        {
            m_deleted = true;
        }

        public void Save()
        {
            Id = Save(m_session);
        }

        internal int Save(Session session)
        {
            m_session = session;
            return session.Store.Write(data =>
            {
                RecordRules.DemandManage(data, session);
                var locations = RecordRules.Locations(data);
                if (m_deleted)
                {
                    if (Id == RecordRules.HomeLocationId || data.RmEntries.Values.Any(p => p.LocationId == Id)
                        || data.RmSchedules.Any(s => s.FinalLocationId == Id || s.Transfers.Any(t => t.LocationId == Id)) || data.RmCutoffs.Any(c => c.TriggerLocationId == Id))
                        throw new ObnevioRepositoryException("Location " + Name + " is in use.", 9044);
                    locations.RemoveAll(r => r.Id == Id);
                    return Id;
                }
                if (string.IsNullOrWhiteSpace(Name))
                    throw new ObnevioRepositoryException("A location needs a name.", 11);
                if (locations.Any(r => r.Id != Id && string.Equals(r.Name, Name, System.StringComparison.OrdinalIgnoreCase)))
                    throw new ObjectExistsException("A location named " + Name + " already exists.");
                RmLocationRecord rec = locations.FirstOrDefault(r => r.Id == Id && Id > 0);
                if (rec == null)
                    locations.Add(rec = new RmLocationRecord { Id = RecordRules.NextId(locations, r => r.Id) });
                rec.Name = Name;
                rec.Description = Description ?? "";
                rec.Address = Address ?? "";
                rec.Contact1 = Contact1 ?? "";
                rec.Phone1 = Phone1 ?? "";
                rec.Email1 = Email1 ?? "";
                rec.Contact2 = Contact2 ?? "";
                rec.Phone2 = Phone2 ?? "";
                rec.Email2 = Email2 ?? "";
                rec.Fax = Fax ?? "";
                return rec.Id;
            });
        }
    }
}
