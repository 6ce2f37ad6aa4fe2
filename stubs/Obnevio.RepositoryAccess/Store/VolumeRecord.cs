// Stand-in for the repository server's database: a volume (where document contents are kept) and its settings.
using System;

namespace Obnevio.RepositoryAccess.Store
{
    internal class VolumeRecord
    {
        public int Id;
        public string Name;
        public string FixedPath = "";
        public string RemovablePath = "";
        public bool IsImageFixed = true, IsTextFixed = true, IsEDocFixed = true;
        public long MaximumSize;
        public int VolumeType;
        public int RolloverUnit;
        public int RolloverPeriod;
        public DateTime RolloverBaseDate;
        public bool IsReadOnly, IsOffline, IsWriteOnce, IsDataChecksummed, IsLocked, IsCompressed, IsEncrypted;
        /// <summary>The password that unlocks an encrypted volume ("" for none).</summary>
        public string Password = "";

        public VolumeRecord Copy()
        {
            return (VolumeRecord)MemberwiseClone();
        }
    }
}
