// Stand-in for the repository client SDK: columns of a recycle bin listing.
namespace Obnevio.RepositoryAccess
{
    public enum RecycleBinColumn
    {
        ID = 0,
        Id = ID,
        NAME = 1,
        Name = NAME,
        TYPE = 2,
        EntryType = TYPE,
        OBJECTTYPE = 3,
        PARENTPATH = 4,
        Location = PARENTPATH,
        DELETEDDATETIME = 5,
        DeletedWhen = DELETEDDATETIME,
        DeleteTime = DELETEDDATETIME,
        DELETERNAME = 6,
        DeletedBy = DELETERNAME,
        DELETERSID = 7,
        CREATEDDATETIME = 8,
        CreatedWhen = CREATEDDATETIME,
        PAGECOUNT = 9,
        PAGENUMBER = 10,
        FILESIZE = 11,
        EXTENSION = 12,
        EDOCMIMETYPE = 13,
        FILEID = 14,
        GUID = 15,
        INDEXID = 16,
        EntryId = 17,
        ParentId = 18,
        VolumeId = 19,
        Owner = 20,
        SqlId = 21,
    }
}
