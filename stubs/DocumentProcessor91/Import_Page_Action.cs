// Stand-in for the older document engine (DocumentProcessor91): the Import_Page_Action constants that 015 names; values are the stand-in's own
namespace DocumentProcessor91
{
    public enum Import_Page_Action
    {
        Import_Page_Replace = 0,
        ipaReplaceDBPage = 1,
    }
}
