// Stand-in for the repository's older COM API (LFSO91Lib): the Recycle_Bin_Column constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    public enum Recycle_Bin_Column
    {
        Col_CreationTime = 0,
        Col_Creator = 1,
        Col_DeletedBy = 2,
        Col_DeletionTime = 3,
        Col_Group = 4,
        Col_Icon = 5,
        Col_Name = 6,
        Col_OnDisk = 7,
        Col_Original_M = 8,
        Col_Path = 9,
        Col_PathIcon = 10,
        Col_PurgedTime = 11,
        Col_Remote = 12,
        Col_Restored = 13,
        Col_RestoredTime = 14,
        Col_RestoreStatus = 15,
        Col_Volume = 16,
        RBC_DocExt = 17,
        RBC_DocID = 18,
        RBC_DocType = 19,
        RBC_MimeType = 20,
        RBC_Name = 21,
        RBC_OrigPath = 22,
        RBC_OrigType = 23,
        RBC_PageNum = 24,
        RBC_RecycleGuid = 25,
        RBC_SID = 26,
        Recycle_Bin_Column_DateDeleted = 27,
        Recycle_Bin_Column_Name = 28,
        Recycle_Bin_Column_Path = 29,
        Recycle_Bin_Column_Size = 30,
        Recycle_Bin_Column_User = 31,
    }
}
