// Stand-in for the workflow client SDK: what a starting rule checks of an entry.
namespace Obnevio.Workflow.BusinessProcess.Filters
{
    public class EntryFilterData
    {
        public string EntryFullPath { get; set; }
        public string EntryTemplateName { get; set; }
        public EntryTypeChoices EntryType { get; set; }
        public string Extension { get; set; }
        public string Mimetype { get; set; }
        public int PageCount { get; set; }
        public string User { get; set; }
    }
}
