/*
 * Shapes a folder listing: ListingResponse pairs the current folder and its contents, both
 * EntryPickerEntry objects, with a BreadcrumbResult holding a CrumbItem array and an IsComplete
 * flag.
 */
using System;
using Obnevio.WebAccess.Common;

namespace Contracts.WebAccess
{
    /// <summary>
    /// One listed entry: name, integer ID and case ID, an integer link target, integer Type and
    /// LinkType codes, and display fields for extension, icon and template color and ID.
    /// </summary>
    public class EntryPickerEntry
    {
        public string Name { get; set; }
        public int Id { get; set; }
        public string CaseId { get; set; }
        public int LinkTo { get; set; }

        public int Type { get; set; }

        public int LinkType { get; set; }

        public string Extension { get; set; }
        public string IconClass { get; set; }
        public string IconUrl { get; set; }
        public string TemplateColor { get; set; }
        public string TemplateId { get; set; }       
    }

    public class ListingResponse
    {
        public BreadcrumbResult BreadCrumb { get; set; }

        public EntryPickerEntry[] Contents { get; set; }

        public EntryPickerEntry CurrentFolder { get; set; }
    }

    public class BreadcrumbResult
    {
        public CrumbItem[] Crumbs { get; set; }
        public bool IsComplete { get; set; }
    }
}
