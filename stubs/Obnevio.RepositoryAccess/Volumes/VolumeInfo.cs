// Stand-in for the repository client SDK: a volume (where document contents are kept), its settings, written back with Save. Volume rights are not kept: a connected session has all of them.
using System;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public class VolumeInfo : ObnevioObject
    {
        internal const string DefaultName = "DEFAULT";
        internal const int DefaultId = 1;
        readonly VolumeRecord m_record;

        /// <summary>A new volume: Save creates it in the repository of Session.</summary>
        public VolumeInfo()
        {
            m_record = new VolumeRecord();
        }

        internal VolumeInfo(VolumeRecord record, Session session)
        {
            m_record = record;
            Session = session;
        }

        public Session Session { get; set; }
        public int Id { get { return m_record.Id; } }
        public string Name { get { return m_record.Name; } set { m_record.Name = value; } }
        public string FixedPath { get { return m_record.FixedPath; } set { m_record.FixedPath = value ?? ""; } }
        public string RemovablePath { get { return m_record.RemovablePath; } set { m_record.RemovablePath = value ?? ""; } }
        public bool IsImageFixed { get { return m_record.IsImageFixed; } set { m_record.IsImageFixed = value; } }
        public bool IsTextFixed { get { return m_record.IsTextFixed; } set { m_record.IsTextFixed = value; } }
        public bool IsEDocFixed { get { return m_record.IsEDocFixed; } set { m_record.IsEDocFixed = value; } }
        public long MaximumSize { get { return m_record.MaximumSize; } set { m_record.MaximumSize = value; } }
        public VolumeType VolumeType { get { return (VolumeType)m_record.VolumeType; } set { m_record.VolumeType = (int)value; } }
        public VolumeRolloverUnit RolloverUnit { get { return (VolumeRolloverUnit)m_record.RolloverUnit; } set { m_record.RolloverUnit = (int)value; } }
        public int RolloverPeriod { get { return m_record.RolloverPeriod; } set { m_record.RolloverPeriod = value; } }
        public DateTime RolloverBaseDate { get { return m_record.RolloverBaseDate; } set { m_record.RolloverBaseDate = value; } }
        public bool IsReadOnly { get { return m_record.IsReadOnly; } set { m_record.IsReadOnly = value; } }
        public bool IsOffline { get { return m_record.IsOffline; } set { m_record.IsOffline = value; } }
        public bool IsWriteOnce { get { return m_record.IsWriteOnce; } set { m_record.IsWriteOnce = value; } }
        public bool IsDataChecksummed { get { return m_record.IsDataChecksummed; } set { m_record.IsDataChecksummed = value; } }
        public bool IsCompressed { get { return m_record.IsCompressed; } set { m_record.IsCompressed = value; } }
        public bool IsEncrypted { get { return m_record.IsEncrypted; } }
        public bool IsLocked { get { return m_record.IsLocked; } }
        /// <summary>The physical volume a logical one rolls over from; the store keeps none (0).</summary>
        public int SourceVolumeId { get { return 0; } }

        /// <summary>The store keeps no volume rights: a connected session has all of them.</summary>
        public VolumeRights GetEffectiveRights()
        {
            return Session.IsConnected ? VolumeRights.Read | VolumeRights.Write | VolumeRights.Add | VolumeRights.CreateElectronicDocuments | VolumeRights.EdrsContent : VolumeRights.None;
        }

        /// <summary>Locks the volume again; its contents can be read only after Unlock with its password.</summary>
        public void Relock()
        {
            m_record.IsLocked = true;
        }

        public void Unlock(string password)
        {
            if (!string.Equals(password ?? "", m_record.Password))
                throw new AccessDeniedException("The password does not unlock the volume " + Name + ".");
            m_record.IsLocked = false;
        }

        /// <summary>Creates the volume (a new one) or writes its settings back; needs the volume management privilege.</summary>
        public override void Save()
        {
            CheckManage(Session);
            if (string.IsNullOrEmpty(Name))
                throw new ArgumentException("A volume needs a name.");
            Session.Store.Write(data =>
            {
                var volumes = data.AllVolumes();
                if (volumes.Any(v => v.Id != m_record.Id && string.Equals(v.Name, m_record.Name, StringComparison.OrdinalIgnoreCase)))
                    throw new ObjectExistsException("A volume named " + m_record.Name + " exists.");
                if (m_record.Id == 0)
                {
                    m_record.Id = RecordRules.NextId(volumes, v => v.Id);
                    volumes.Add(m_record.Copy());
                }
                else
                {
                    volumes[volumes.FindIndex(v => v.Id == m_record.Id)] = m_record.Copy();
                }
            });
        }

        internal static void CheckManage(Session session)
        {
            if (!session.HasAnyPrivileges(Privileges.ManageVolumes))
                throw new AccessDeniedException("Managing volumes needs the volume management privilege.");
        }
    }
}
