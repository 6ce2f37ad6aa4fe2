/*
 * Wraps repository volumes as id/name pairs, so callers can hold them without keeping COM objects.
 * Pairs can be built from a COM volume, from a document's volume or a folder's default volume, or
 * from a stored id and name checked against the repository. CreateVolumeCollection lists the
 * volumes the current connection may create entries in. The entry-based factory and the collection
 * method release the COM volumes they read once id and name are copied.
 */
using LFSO91Lib;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Obnevio.WebAccess.Common.Scanning
{
    /// <summary>
    /// Provides a safe way to capture volume information since accessing the 
    /// volumes directly is expensive and often fails (item not found).
    /// 
    /// The robustness lies in the use of the id and name paired with the 
    /// constructors that turn names into ids and ids into names.  However, 
    /// this is primarily necessary when a volume has been modified since 
    /// it was retrieved.  
    /// </summary>
    public class ScanningVolume : IEquatable<ScanningVolume>, IComparable<ScanningVolume> , ICloneable
    {
        /// <summary>
        /// CreateVolume with this id skips the id lookup and goes straight to the name lookup,
        /// while the default id -1 still tries the id first.
        /// </summary>
        public const int FolderVolumeId = -2;

        /// <summary>
        /// A null volume gives a fresh instance with id -1 and an empty name.
        /// </summary>
        public static ScanningVolume CreateVolume(LFVolume volume)
        {
            if (volume == null)
                return new ScanningVolume();
            else
                return new ScanningVolume(volume.ID, volume.Name);
        }

        /// <summary>
        /// Returns null for entries that are neither documents nor folders, or whose volume is
        /// null. The COM volume is released in the finally block after the pair is copied, even
        /// when reading it throws.
        /// </summary>
        public static ScanningVolume CreateVolume(ILFEntry entry)
        {
            LFVolume volume = null;
            try
            {
                if (entry.EntryType == Entry_Type.ENTRY_TYPE_DOCUMENT)
                {
                    LFDocument doc = entry as LFDocument;
                    using (ScanningDebug.StartStopWatchContext("lfso_document::Volume")) {
                        volume = doc.Volume;
                    }
                }
                else if (entry.EntryType == Entry_Type.ENTRY_TYPE_FOLDER)
                {
                    LFFolder folder = entry as LFFolder;

                    volume = folder.DefaultVolume;
                }
                if (volume != null)
                {
                    return CreateVolume(volume);
                }

                return null;
            }
            finally
            {
                if (volume != null)
                {
                    Marshal.ReleaseComObject(volume);
                }
            }
        }

        /// <summary>
        /// Resolves the same way as ScanningTemplate.CreateTemplateDef. The id lookup wins and
        /// takes the current name; the name lookup takes the current id. An exception from the id
        /// lookup is kept over a later COMException. Null is returned only when the stored failure
        /// is a COMException with ErrorCode 9006; others are rethrown.
        /// </summary>
        public static ScanningVolume CreateVolume(LFDatabase repository, string volumeName, int volumeId)
        {
            Exception exception = null;
            // First try the id
            if (volumeId != FolderVolumeId)
            {
                try
                {
                    LFVolume volume = null;

                    using (ScanningDebug.StartStopWatchContext("lfso_GetVolumeByID"))
                    {
                        volume = repository.GetVolumeByID(volumeId);
                    }

                    if (volume.Name == volumeName)
                        return new ScanningVolume(volumeId, volumeName);
                    else
                        return new ScanningVolume(volumeId, volume.Name);
                }
                catch (Exception err)
                {
                    exception = err;
                }
            }

            // Next try the name
            try
            {
                LFVolume volume = null;
                using (ScanningDebug.StartStopWatchContext("lfso_GetVolumeByName")) {
                    volume = repository.GetVolumeByName(volumeName);
                }
                if (volume.ID == volumeId)
                    return new ScanningVolume(volumeId, volumeName);
                else
                    return new ScanningVolume(volume.ID, volumeName);
            }
            catch (COMException exc)
            {
                if (exception == null) exception = exc;
            }

            COMException comException = exception as COMException;
            if (comException != null && comException.ErrorCode == 9006)
            {
                return null;
            }

            throw exception;

        }

        /// <summary>
        /// Starts from the scanning-writable volume listing and keeps only volumes whose effective
        /// rights include EntryCreate. Each COM volume is released, then the collection is disposed
        /// and released. The result is sorted by name.
        /// </summary>
        public static List<ScanningVolume> CreateVolumeCollection(Repository repo)
        {
            LFDatabase repository = repo.DB;
            var connection = repo.Conn;
            ILFCollection volumes = null;

            // Get Volume with add entry capability
            using (ScanningDebug.StartStopWatchContext("lfso_GetWritableVolumes"))
            {
                volumes = repository.GetAllVolumesEx(Volume_Listing_Type.Volume_Listing_ScanningWritable);
            }

            List<ScanningVolume> volumeDefCollection = new List<ScanningVolume>(volumes.Count);


            LFTrustee trustee = connection.Trustee;

            foreach (LFVolume volume in volumes)
            {
                var effialbleRights = volume.EffectiveRights;

                if (effialbleRights.get_HasRight( Access_Right.Access_Right_EntryCreate))
                {
                    volumeDefCollection.Add(CreateVolume(volume));
                }
                Marshal.ReleaseComObject(volume);
            }

            volumes.Dispose();
            Marshal.ReleaseComObject(volumes);

            volumeDefCollection.Sort();
            return volumeDefCollection;
        }

        /// <summary>
        /// These defaults, id -1 and an empty name, are what the parameterless constructor and
        /// CreateVolume with a null volume produce.
        /// </summary>
        private int id = -1;
        private string name = string.Empty;

        public ScanningVolume()
        {}

        public ScanningVolume(int volumeId, string volumeName)
        {
            id = volumeId;
            name = volumeName;
        }

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public string Name
        {
            get { return name; }
            set { this.name = value; }
        }

        public override string ToString()
        {
            return string.Format("{0} ({1})", name , id);
        }

        /// <summary>
        /// Compares ids only and ignores names, while CompareTo uses names only.
        /// </summary>
        public bool Equals(ScanningVolume other)
        {
            return other.id.Equals(id);
        }

        public object Clone()
        {
            return new ScanningVolume(id, name);
        }

        public int CompareTo(ScanningVolume other)
        {
            return name.CompareTo(other.name);
        }
    }
}
