// Stand-in for the repository client SDK: entry access rights (flags), with their short and long names.
using System;

namespace Obnevio.RepositoryAccess
{
    [Flags]
    public enum EntryRights
    {
        None = 0,
        Browse = 1,
        Rea = 2,
        READ = Rea,
        MCn = 4,
        Modify = MCn,
        ADa = 8,
        Del = 16,
        Delete = Del,
        Ren = 32,
        Rename = Ren,
        DPg = 64,
        SAn = 128,
        Ann = 256,
        Red = 512,
        SeeThroughRedaction = Red,
        WMe = 1024,
        ModifyMetadata = WMe,
        WriteFieldValues = WMe,
        CrD = 2048,
        CrF = 4096,
        RAc = 8192,
        WAc = 16384,
        ModifySecurity = WAc,
        COw = 32768,
        SRD = 65536,
        Frz = 131072,
        EvT = 262144,
        Cls = 524288,
        AllAccessRights = 1048575,
        // the names of the rights as the access rights pages group them
        ListChildren = Browse,
        RemoveWrite = MCn,
        CheckIn = MCn,
        CheckOut = MCn,
        ModifyStartPoints = MCn,
        WriteTemplate = WMe,
        ModifyVersionAttributes = WMe,
        ModifyAuditTrail = WMe,
        Destroy = Del,
        ChangeSecurity = WAc,
        // the names of the rights as the Office add-in service reports them
        AddDocument = CrD,
        AssignTemplate = WMe,
        Copy = Rea,
        Create = CrF,
        Extract = Rea,
        ExtractWithLinks = Rea,
        ModifyPages = MCn,
        Move = Del,
        Open = Rea,
        PerformChecks = MCn,
        Publish = Rea,
        Search = Browse,
        Audit = RAc,
        // the names the electronic file dialog uses
        CreateElectronicDocuments = MCn,
        DeleteEntries = Del,
        // the names the check-in dialogs use
        Write = MCn,
        Edit = MCn,
        EditVersionControlInfo = WMe,
        CreateChildDocument = CrD,
        // the name the import's name conflict check uses (making page text changes the pages)
        PerformOCR = MCn,
    }
}
