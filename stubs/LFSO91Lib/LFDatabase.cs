// Stand-in for the repository's older COM API (LFSO91Lib): the LFDatabase object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFDatabase : ILFDatabase
    {
        readonly LFConnection m_connection;

        internal LFDatabase(LFConnection connection)
        {
            m_connection = connection;
        }

        internal Obnevio.RepositoryAccess.Session Session
        {
            get { return m_connection.Session; }
        }


        public LFConnection CurrentConnection
        {
            get { return m_connection; }
        }
        public LFEntry GetEntryByID(object p0)
        {
            return LFEntry.Open(this, System.Convert.ToInt32(p0));
        }
        public LFTemplate GetTemplateByName(object p0)
        {
            return LFTemplate.From(Obnevio.RepositoryAccess.Template.GetInfo(System.Convert.ToString(p0), Session), this);
        }
        public LFTag GetTagByName(string p0)
        {
            throw new System.NotSupportedException("LFDatabase.GetTagByName is not kept by the repository store stand-in.");
        }
        public ILFBriefcaseExporter GetBriefcaseExporter()
        {
            throw new System.NotSupportedException("LFDatabase.GetBriefcaseExporter is not kept by the repository store stand-in.");
        }
        public LFServer Server
        {
            get { return new LFServer(this); }
        }
        public LFQuery CreateQuery()
        {
            return new LFQuery { m_database = this };
        }
        public LFCollection GetAllTemplates()
        {
            var all = new LFCollection();
            foreach (Obnevio.RepositoryAccess.TemplateInfo t in Obnevio.RepositoryAccess.Template.EnumAll(Session))
                all.Items.Add(LFTemplate.From(t, this));
            return all;
        }
        public LFSingleEntryListing GetSingleEntryListingByID(int p0, LFSingleListingParams p1)
        {
            return LFSingleEntryListing.Of(this, p0, p1);
        }
        public LFRecycleBin GetRecycleBin(bool p0)
        {
            return new LFRecycleBin(this);
        }
        public LFRecycleBin GetRecycleBinByParentID(object p0, bool p1)
        {
            throw new System.NotSupportedException("LFDatabase.GetRecycleBinByParentID is not kept by the repository store stand-in.");
        }
        public LFTemplateField GetTemplateFieldByName(string p0)
        {
            return LFTemplateField.From(Obnevio.RepositoryAccess.Field.GetInfo(p0, Session));
        }
        /// <summary>The repository's options as the store keeps them.</summary>
        public LFDatabaseOptions DatabaseOptions
        {
            get
            {
                var options = new Obnevio.RepositoryAccess.RepositoryOptions(Session);
                return new LFDatabaseOptions { UseRecycleBin = options.UseRecycleBin, VersionTrackingDisabled = options.VersionTrackingDisabled };
            }
        }
        public void DeleteEntryByID(int p0)
        {
            Obnevio.RepositoryAccess.Entry.Delete(p0, Session);
        }
        public LFLinkType GetLinkTypeByID(object p0)
        {
            throw new System.NotSupportedException("LFDatabase.GetLinkTypeByID is not kept by the repository store stand-in.");
        }
        public LFTemplateField GetTemplateFieldByID(object p0)
        {
            return LFTemplateField.From(Obnevio.RepositoryAccess.Field.GetInfo(System.Convert.ToInt32(p0), Session));
        }
        public LFCollection GetAllTemplateFields()
        {
            var all = new LFCollection();
            foreach (Obnevio.RepositoryAccess.FieldInfo f in Obnevio.RepositoryAccess.Field.EnumAll(Session))
                all.Items.Add(LFTemplateField.From(f));
            return all;
        }
        public LFFolder RootFolder
        {
            get { return (LFFolder)GetEntryByID(Obnevio.RepositoryAccess.Store.RepositoryStore.RootFolderId); }
        }
        public LFTemplate GetTemplateByID(int p0)
        {
            return LFTemplate.From(Obnevio.RepositoryAccess.Template.GetInfo(p0, Session), this);
        }
        public LFTag GetTagByID(object p0)
        {
            Obnevio.RepositoryAccess.TagInfo t = Obnevio.RepositoryAccess.Tag.GetInfo(System.Convert.ToInt32(p0), Session);
            return new LFTag { ID = t.Id, Name = t.Name, Description = t.Description, WatermarkText = t.WatermarkText, IsSecure = t.IsSecure };
        }
        /// <summary>The entry at a path such as "\Folder\Document"; an empty path or "\" is the root folder.</summary>
        public ILFEntry GetEntryByPath(string p0)
        {
            return LFEntry.Open(this, Obnevio.RepositoryAccess.Entry.GetEntryInfo(string.IsNullOrEmpty(p0) ? "\\" : p0, Session).Id);
        }
        public ILFEntry GetEntryByNameAndParent(string p0, LFFolder p1)
        {
            string parentPath = p1.FullPath;
            return GetEntryByPath((parentPath.EndsWith("\\") ? parentPath : parentPath + "\\") + p0);
        }
        public LFNotificationManager GetNotificationManager()
        {
            throw new System.NotSupportedException("LFDatabase.GetNotificationManager is not kept by the repository store stand-in.");
        }
        public LFLDAPServerProfile GetLDAPServerProfileByName(string p0)
        {
            throw new System.NotSupportedException("LFDatabase.GetLDAPServerProfileByName is not kept by the repository store stand-in.");
        }
        public LFCollection GetAllLDAPServerProfiles()
        {
            throw new System.NotSupportedException("LFDatabase.GetAllLDAPServerProfiles is not kept by the repository store stand-in.");
        }
        public string Name
        {
            get { return Session.Repository.Name; }
        }
        /// <summary>The volume with that id (the store keeps one, DEFAULT); ObjectNotFoundException for any other.</summary>
        public LFVolume GetVolumeByID(int p0)
        {
            Obnevio.RepositoryAccess.VolumeInfo info = Obnevio.RepositoryAccess.Volume.GetInfo(p0, Session);
            Obnevio.RepositoryAccess.VolumeRights rights = info.GetEffectiveRights();
            Access_Right granted = 0;
            if ((rights & Obnevio.RepositoryAccess.VolumeRights.Read) != 0)
                granted |= Access_Right.ACCESS_READ_CONTENT;
            if ((rights & Obnevio.RepositoryAccess.VolumeRights.Write) != 0)
                granted |= Access_Right.ACCESS_WRITE_CONTENT;
            if ((rights & Obnevio.RepositoryAccess.VolumeRights.Add) != 0)
                granted |= Access_Right.Add_Files_To_Repository_Right;
            return new LFVolume { ID = info.Id, Name = info.Name, IsMounted = true, EffectiveRights = new LFEffectiveRights(granted) };
        }
        /// <summary>The account or group with that SID (Everyone: S-1-1-0).</summary>
        /// <summary>The account (user or group) with this SID, as the store keeps it.</summary>
        public ILFSecurableTrustee GetTrusteeBySID(string p0)
        {
            return LFTrustee.Of(Session, p0);
        }
        public LFCommonStamp GetPersonalStampByID(object p0)
        {
            throw new System.NotSupportedException("LFDatabase.GetPersonalStampByID is not kept by the repository store stand-in.");
        }
        public LFCommonStamp GetPublicStampByID(object p0)
        {
            throw new System.NotSupportedException("LFDatabase.GetPublicStampByID is not kept by the repository store stand-in.");
        }
        public LFBusinessProcessDatabase GetBusinessProcessDatabase()
        {
            return new LFBusinessProcessDatabase(Session);
        }
        public ILFCertificateStore CertificateStore { get; set; }
        public LFCollection GetAllVolumesEx2(Volume_Listing_Type p0, Volume_Property p1)
        {
            throw new System.NotSupportedException("LFDatabase.GetAllVolumesEx2 is not kept by the repository store stand-in.");
        }
        public LFCollection GetAllTags()
        {
            var all = new LFCollection();
            foreach (Obnevio.RepositoryAccess.TagInfo t in Obnevio.RepositoryAccess.Tag.EnumAll(Session))
                all.Items.Add(new LFTag { ID = t.Id, Name = t.Name, Description = t.Description, WatermarkText = t.WatermarkText, IsSecure = t.IsSecure });
            return all;
        }
        public LFSearch CreateSearch()
        {
            return new LFSearch(this);
        }
        /// <summary>The attributes of the trustee with SID p0 whose names start with p1 ("[SECTION]"; "" for all); p2, a cache time, is not used.</summary>
        public LFTrusteeAttributes GetTrusteeAttributesBySidEx(object p0, string p1, int p2)
        {
            return new LFTrusteeAttributes(Session, (string)p0, p1);
        }
        public LFVolume GetVolumeByName(string p0)
        {
            throw new System.NotSupportedException("LFDatabase.GetVolumeByName is not kept by the repository store stand-in.");
        }
        public LFCollection GetAllVolumesEx(Volume_Listing_Type p0)
        {
            throw new System.NotSupportedException("LFDatabase.GetAllVolumesEx is not kept by the repository store stand-in.");
        }
        public object LookupDomainAccount(string p0)
        {
            throw new System.NotSupportedException("LFDatabase.LookupDomainAccount is not kept by the repository store stand-in.");
        }
        /// <summary>The account or group with that name.</summary>
        public object GetTrusteeByName(string p0)
        {
            string sid = Session.Store.Read(data => System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.Select(System.Linq.Enumerable.Where(data.Accounts, a => string.Equals(a.Name, p0, System.StringComparison.OrdinalIgnoreCase)), a => a.Sid)));
            if (sid == null)
                throw new Obnevio.RepositoryAccess.ObjectNotFoundException("Trustee " + p0 + " not found.");
            return LFTrustee.Of(Session, sid);
        }
        /// <summary>The repository's classification levels, as the store keeps them.</summary>
        public LFCollection GetAllClassificationLevels()
        {
            LFCollection levels = new LFCollection();
            using (Obnevio.RepositoryAccess.ClassificationLevelInfoReader reader = Obnevio.RepositoryAccess.ClassificationLevel.Enum(Session))
            {
                foreach (Obnevio.RepositoryAccess.ClassificationLevelInfo level in reader)
                    levels.Items.Add(new LFClassificationLevel { Name = level.Name, LevelNumber = level.LevelNumber });
            }
            return levels;
        }
        public LFCollection GetAllLinkTypes()
        {
            throw new System.NotSupportedException("LFDatabase.GetAllLinkTypes is not kept by the repository store stand-in.");
        }
    }
}
