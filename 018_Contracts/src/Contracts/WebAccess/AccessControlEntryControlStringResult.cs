/*
 * Display-ready access control entry results. Each item carries a right's number and display name,
 * allow and deny flags, its category, and enabled and merged flags. The result bundles the items
 * with category descriptions, a success flag and error message, an edit flag, a skip flag for
 * discussions and the trustee name.
 */
using System.Text;
using Obnevio.WebAccess.Resources;

namespace Contracts.WebAccess
{
    public class AccessControlEntryControlStringResult
    {
        public bool success { get; set; }
        public string errorMessage { get; set; }

        public bool skipDiscussions { get; set; }

        public AccessControlEntryStringItem[] aceList { get; set; }
        public bool allowEdit { get; set; }
        public AccessControlCategoryInfo[] aceCategories { get; set; }

        public string trusteeName { get; set; }
    }

    public class AccessControlEntryStringItem
    {
        public string AccessRightDisplayName;
        public int AccessRight;
        public bool Allow;
        public bool Deny;

        public int CategoryNum;
        public string CategoryName;
        public string CategoryDisplayName;

        public bool AccessRightEnabled;
        public bool AccessRightMerged;

        public AccessControlEntryStringItem(string accessRightString, int accessRight, bool allow, bool deny, int categoryNum, string categoryName, bool enabledRight, bool mergedRight)
        {
            this.AccessRightDisplayName = accessRightString;
            this.AccessRight = accessRight;
            this.Allow = allow;
            this.Deny = deny;
            this.CategoryNum = categoryNum;
            this.CategoryName = categoryName;
            // Only the category name is localized here, using it as the string table key; the
            // right's display name is stored exactly as passed in.
            this.CategoryDisplayName = StringTable.GetString(categoryName);
            this.AccessRightEnabled = enabledRight;
            this.AccessRightMerged = mergedRight;
        }
    }

    public class AccessControlCategoryInfo
    {
        public int CategoryNum;
        public string CategoryName;
        public string CategoryDisplayName;
    }

}
