/*
 * Renders a stored security descriptor as text, either as an HTML link that opens ShowDescDlg in
 * the report or as a brace-delimited record for CSV. Each public method sets shared fields (the
 * raw bytes, the output mode and the owner and ACE format strings) and then calls Format. Format
 * picks a parser by the first byte, appends one entry per ACE to m_aceSb, and then fills in owner,
 * inheritance flag and ACE count. Because this state lives in fields, calls on one instance must
 * not overlap. Access masks become pipe-separated localized right names chosen by object kind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using WebAuditReport;
using AuditRemoting;
using LocalizeStrings = Resources.LocalizeStrings;
using System.Security.AccessControl;

namespace WebAuditReport
{
    public class SecurityDescriptorDisplayFilter: DisplayFilter
    {
        public SecurityDescriptorDisplayFilter(DisplayFilterType type)
            : base(type)
        {
            // The right-name maps are built once per filter and only read afterwards.
            CreateAccessRightStringMaps();
        }

        #region DisplayFilter

        public override object FormatForReport(OverallReportParams param, object data)
        {
            if (!(data is DBNull))
            {
                try
                {
                    m_data = (Byte[])data;
                    m_forReport = true;

                    // The first pass fills in the labels. The doubled braces survive as
                    // placeholders 0 to 3 for owner, inheritance, ACE count and ACE text, which
                    // FormatSd fills.
                    m_aclFormat = String.Format(m_aclReportFormat,
                        LocalizeStrings.DISPLAYFILTER_OWNER,
                        LocalizeStrings.DISPLAYFILTER_INHERITS,
                        LocalizeStrings.DISPLAYFILTER_ACES_COUNT,
                        LocalizeStrings.DISPLAYFILTER_CLICK_TO_VIEW);
                    m_firstAceFormat = String.Format(m_aceReportFormat,
                        LocalizeStrings.DISPLAYFILTER_TYPE,
                        LocalizeStrings.DISPLAYFILTER_SCOPE,
                        LocalizeStrings.DISPLAYFILTER_PERMISSIONS);
                    // In the report each ACE starts with its own blank-line prefix, so the first
                    // and later ACEs share one format.
                    m_restAceFormat = m_firstAceFormat;

                    return Format();
                }
                catch (System.Exception)
                {
                }
            }

            return "";
        }

        public override String FormatForCSV(OverallReportParams param, object data)
        {
            if (!(data is DBNull))
            {
                try
                {
                    m_data = (Byte[])data;
                    m_forReport = false;

                    m_aclFormat = String.Format(m_aclCsvFormat,
                        LocalizeStrings.DISPLAYFILTER_OWNER,
                        LocalizeStrings.DISPLAYFILTER_INHERITS,
                        LocalizeStrings.DISPLAYFILTER_ACES_COUNT,
                        LocalizeStrings.DISPLAYFILTER_ACE_LIST);
                    m_firstAceFormat = String.Format(m_aceCsvFormat,
                        LocalizeStrings.DISPLAYFILTER_TRUSTEE,
                        LocalizeStrings.DISPLAYFILTER_TYPE,
                        LocalizeStrings.DISPLAYFILTER_SCOPE,
                        LocalizeStrings.DISPLAYFILTER_PERMISSIONS);
                    // Later CSV ACEs are prefixed with a comma and space, so the list inside the
                    // square brackets is comma-separated.
                    m_restAceFormat = ", " + m_firstAceFormat;

                    return Format();
                }
                catch (System.Exception)
                {
                }
            }
            return "";
        }

        #endregion

        #region Private

        /// <summary>
        /// Object kinds read from AuditSecurityDescriptor.Type; they choose which right-name map
        /// applies.
        /// </summary>
        enum LfSecDescObjectType
        {
            Entry = 0,
            Field = 1,
            Template = 2,
            Volume = 3
        }

        /// <summary>
        /// Bit values of the access mask. All covers the low 16 bits and has no name in any map, so
        /// MaskToString never prints it.
        /// </summary>
        [Flags]
        enum AccessRight{
            Browse = 0x00000001,
            Read = 0x00000002,
            Write = 0x00000004,
            Append = 0x00000008,
            DeleteChild = 0x00000010,
            MovePages = 0x00000020,
            Freeze = 0x00000040,
            Annotate = 0x00000080,
            DelteAnn = 0x00000100,
            SeeAnn = 0x00000200,
            SetReview = 0x00000400,
            WriteProp = 0x00000800,
            CreateFol = 0x00001000,
            CreateDoc = 0x00002000,
            SetEvent = 0x00004000,
            Close = 0x00008000,
            Delete = 0x00010000,
            ViewPermission = 0x00020000,
            SetPermission = 0x00040000,
            TakeOwnership = 0x00080000,
            All = 0xFFFF,
        }

        private Byte[] m_data;
        private String m_aclFormat;
        private String m_firstAceFormat;
        private String m_restAceFormat;
        /// <summary>
        /// Collects the ACE text for one call; Format recreates it so ACEs from an earlier
        /// descriptor are not carried over.
        /// </summary>
        private StringBuilder m_aceSb;
        private Boolean m_forReport;
        /// <summary>
        /// In the report formats, backslash-n stays literal text that the script string reads as a
        /// newline; the link text is the click-to-view label.
        /// </summary>
        private const String m_aclReportFormat       = "<a href='#' onclick=\"return ShowDescDlg('{0}: {{0}}\\n{1}: {{1}}\\n{2}: {{2}}{{3}}');\">{3}</a>";
        private const String m_aceReportFormat       = "\\n\\n{{0}}: \\n * {0}: {{1}}\\n * {1}: {{2}}\\n * {2}: {{3}}";
        /// <summary>
        /// Quadruple braces survive both format passes as single braces, so the ACL record ends up
        /// as {label: owner,label: inherits,label: count,label: [ACE list]}.
        /// </summary>
        private const String m_aclCsvFormat          = "{{{{{0}: {{0}},{1}: {{1}},{2}: {{2}},{3}: [{{3}}]}}}}";
        private const String m_aceCsvFormat          = "{{{{{0}: {{0}},{1}: {{1}},{2}: {{2}},{3}: {{3}}}}}}";

        /// <summary>
        /// Maps from AccessRight names to localized text; the entry map also serves as the fallback
        /// for the other kinds.
        /// </summary>
        private Dictionary<String, String> m_entryAccessStrings;
        private Dictionary<String, String> m_fieldAccessStrings;
        private Dictionary<String, String> m_templateAccessStrings;
        private Dictionary<String, String> m_volumeAccessStrings;

        private void CreateAccessRightStringMaps()
        {
            m_entryAccessStrings = new Dictionary<String, String>();
            m_fieldAccessStrings = new Dictionary<String, String>();
            m_templateAccessStrings = new Dictionary<String, String>();
            m_volumeAccessStrings = new Dictionary<String, String>();

            m_entryAccessStrings.Add(Enum.GetName(typeof(AccessRight), AccessRight.Browse), LocalizeStrings.DISPLAYFILTER_BROWSE);
            m_entryAccessStrings.Add(Enum.GetName(typeof(AccessRight), AccessRight.Read), LocalizeStrings.DISPLAYFILTER_READ);
            m_entryAccessStrings.Add(Enum.GetName(typeof(AccessRight), AccessRight.Write), LocalizeStrings.DISPLAYFILTER_WRITE_CONTENT);
            m_entryAccessStrings.Add(Enum.GetName(typeof(AccessRight), AccessRight.Append), LocalizeStrings.DISPLAYFILTER_APPEND_PAGES);
            m_entryAccessStrings.Add(Enum.GetName(typeof(AccessRight), AccessRight.DeleteChild), LocalizeStrings.DISPLAYFILTER_DELETE_CHILD);
            m_entryAccessStrings.Add(Enum.GetName(typeof(AccessRight), AccessRight.MovePages), LocalizeStrings.DISPLAYFILTER_MOVE_DELETE_PAGES);
            m_entryAccessStrings.Add(Enum.GetName(typeof(AccessRight), AccessRight.Freeze), LocalizeStrings.DISPLAYFILTER_FREEZE_UNFREEZE);
            m_entryAccessStrings.Add(Enum.GetName(typeof(AccessRight), AccessRight.Annotate), LocalizeStrings.DISPLAYFILTER_ANNOTATE);
            m_entryAccessStrings.Add(Enum.GetName(typeof(AccessRight), AccessRight.DelteAnn), LocalizeStrings.DISPLAYFILTER_DELETE_ANNOTATIONS);
            m_entryAccessStrings.Add(Enum.GetName(typeof(AccessRight), AccessRight.SeeAnn), LocalizeStrings.DISPLAYFILTER_SEE_ANNOTATIONS);
            m_entryAccessStrings.Add(Enum.GetName(typeof(AccessRight), AccessRight.SetReview), LocalizeStrings.DISPLAYFILTER_SET_REVIEW_DATE);
            m_entryAccessStrings.Add(Enum.GetName(typeof(AccessRight), AccessRight.WriteProp), LocalizeStrings.DISPLAYFILTER_WRITE_METADATA);
            m_entryAccessStrings.Add(Enum.GetName(typeof(AccessRight), AccessRight.CreateFol), LocalizeStrings.DISPLAYFILTER_CREATE_FOLDER);
            m_entryAccessStrings.Add(Enum.GetName(typeof(AccessRight), AccessRight.CreateDoc), LocalizeStrings.DISPLAYFILTER_CREATE_DOCUMENT);
            m_entryAccessStrings.Add(Enum.GetName(typeof(AccessRight), AccessRight.SetEvent), LocalizeStrings.DISPLAYFILTER_SET_EVENT);
            m_entryAccessStrings.Add(Enum.GetName(typeof(AccessRight), AccessRight.Close), LocalizeStrings.DISPLAYFILTER_CLOSE);
            m_entryAccessStrings.Add(Enum.GetName(typeof(AccessRight), AccessRight.Delete), LocalizeStrings.DISPLAYFILTER_DELETE);
            m_entryAccessStrings.Add(Enum.GetName(typeof(AccessRight), AccessRight.ViewPermission), LocalizeStrings.DISPLAYFILTER_VIEW_ACCESS_CONTROLS);
            m_entryAccessStrings.Add(Enum.GetName(typeof(AccessRight), AccessRight.SetPermission), LocalizeStrings.DISPLAYFILTER_SET_PERMISSIONS);
            m_entryAccessStrings.Add(Enum.GetName(typeof(AccessRight), AccessRight.TakeOwnership), LocalizeStrings.DISPLAYFILTER_TAKE_OWNERSHIP);

            // The same bits carry different meanings per kind; for a field, Browse shows as read
            // and Read shows as write.
            m_fieldAccessStrings.Add(Enum.GetName(typeof(AccessRight), AccessRight.Browse), LocalizeStrings.DISPLAYFILTER_READ);
            m_fieldAccessStrings.Add(Enum.GetName(typeof(AccessRight), AccessRight.Read), LocalizeStrings.DISPLAYFILTER_FIELD_WRITE);
            m_fieldAccessStrings.Add(Enum.GetName(typeof(AccessRight), AccessRight.Write), LocalizeStrings.DISPLAYFILTER_FIELD_WRITE_ONCE);
            m_fieldAccessStrings.Add(Enum.GetName(typeof(AccessRight), AccessRight.Append), LocalizeStrings.DISPLAYFILTER_MODIFY_FIELD);
            m_fieldAccessStrings.Add(Enum.GetName(typeof(AccessRight), AccessRight.Delete), LocalizeStrings.DISPLAYFILTER_DELETE_FIELD);

            m_templateAccessStrings.Add(Enum.GetName(typeof(AccessRight), AccessRight.Browse), LocalizeStrings.DISPLAYFILTER_READ);
            m_templateAccessStrings.Add(Enum.GetName(typeof(AccessRight), AccessRight.Read), LocalizeStrings.DISPLAYFILTER_MODIFY_TEMPLATE);
            m_templateAccessStrings.Add(Enum.GetName(typeof(AccessRight), AccessRight.Delete), LocalizeStrings.DISPLAYFILTER_DELETE_TEMPLATE);

            m_volumeAccessStrings.Add(Enum.GetName(typeof(AccessRight), AccessRight.Browse), LocalizeStrings.DISPLAYFILTER_READ);
            m_volumeAccessStrings.Add(Enum.GetName(typeof(AccessRight), AccessRight.Read), LocalizeStrings.DISPLAYFILTER_VOL_MODIFY_DELETE_FILES);
            m_volumeAccessStrings.Add(Enum.GetName(typeof(AccessRight), AccessRight.Write), LocalizeStrings.DISPLAYFILTER_VOL_ADD_FILES);
            m_volumeAccessStrings.Add(Enum.GetName(typeof(AccessRight), AccessRight.Append), LocalizeStrings.DISPLAYFILTER_VOL_CREATE_DOCUMENTS);
            m_volumeAccessStrings.Add(Enum.GetName(typeof(AccessRight), AccessRight.Delete), LocalizeStrings.DISPLAYFILTER_DELETE_VOLUME);
        }

        /// <summary>
        /// Only single quotes are escaped, for use inside the script's single-quoted string; this
        /// is applied to CSV output as well.
        /// </summary>
        private String Sanitize(String localizedAccessRightString)
        {
            return localizedAccessRightString.Replace("'", "\\'");
        }

        private String EncodeForReport(String text)
        {
            // Backslashes are doubled first so the ones added for quotes are not doubled again,
            // and the ampersand is replaced before the other entities.
            return text.Replace("\\", "\\\\").Replace("'", "\\'").Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;");
        }

        /// <summary>
        /// Builds A|B|C from the rights whose bits are all set in the mask, in ascending bit order
        /// as Enum.GetValues lists them. For a field with mask 0x3 this gives the field texts for
        /// Browse and Read. A bit with no field text, such as 0x10, falls back to the entry text.
        /// </summary>
        private String MaskToString(Int32 mask, LfSecDescObjectType objType)
        {
            Dictionary<String, String> objAccessStrings;

            switch (objType)
            {
                case LfSecDescObjectType.Volume: objAccessStrings = m_volumeAccessStrings; break;
                case LfSecDescObjectType.Template: objAccessStrings = m_templateAccessStrings; break;
                case LfSecDescObjectType.Field: objAccessStrings = m_fieldAccessStrings; break;
                // The entry kind, and any value outside the four known kinds, uses the entry map.
                default: objAccessStrings = m_entryAccessStrings; break;
            }

            StringBuilder sb = new StringBuilder();
            foreach (AccessRight ar in Enum.GetValues(typeof(AccessRight)))
            {
                if ((mask & (Int32)ar) == (Int32)ar)
                {
                    // We look for the localized string first in the object specific dictionary, and then in the entry dictionary
                    // The latter is consired default.
                    String localizedString = null;
                    String name = Enum.GetName(typeof(AccessRight), ar);
                    if (objAccessStrings.TryGetValue(name, out localizedString) || m_entryAccessStrings.TryGetValue(name, out localizedString))
                    {
                        sb.AppendFormat("|{0}", Sanitize(localizedString));
                    }
                }
            }

            // Removes the leading pipe of the first name; a mask that matches no named right gives
            // an empty string.
            if (sb.Length > 0)
                sb.Remove(0, 1);

            return sb.ToString();
        }

        private String Format()
        {
            m_aceSb = new StringBuilder();

            // A non-zero first byte is parsed as a Windows binary security descriptor, and a zero
            // first byte goes to AuditSecurityDescriptor. An empty array throws here, and the
            // public method then returns an empty string.
            if (m_data[0] != 0)
            {
                return FormatSd(new RawSecurityDescriptor(m_data, 0));
            }
            else
            {
                return FormatSd(new AuditSecurityDescriptor(m_data, 0));
            }
        }

        private String FormatSd(AuditSecurityDescriptor secdesc)
        {
            AuditAcl acl = secdesc.DiscretionaryAcl;
            Int32 aceCount = acl.Aces.Length;

            // The object kind comes from the descriptor itself, unlike the Windows path, which
            // always uses Entry.
            LfSecDescObjectType objType = (LfSecDescObjectType)secdesc.Type;

            if (aceCount > 0)
            {
                AuditAce firstAce = acl.Aces[0];
                FormatAce(m_firstAceFormat, firstAce, objType);

                for (Int32 i = 1; i < aceCount; i++)
                {
                    AuditAce ace = acl.Aces[i];
                    FormatAce(m_restAceFormat, ace, objType);
                }
            }

            // A protected DACL does not inherit, so the flag is reported inverted: protected
            // prints False, otherwise True.
            Boolean aclProtected = (((Int32)secdesc.ControlFlags) & (Int32)AuditAclFlags.SEP_PROTECTED) > 0;

            // Only the report path encodes the owner name; CSV output uses it unchanged.
            return String.Format(m_aclFormat, m_forReport ? EncodeForReport(secdesc.Name) : secdesc.Name,
                aclProtected ? LocalizeStrings.DISPLAYFILTER_FALSE : LocalizeStrings.DISPLAYFILTER_TRUE,
                aceCount, m_aceSb.ToString());
        }

        private String FormatSd(RawSecurityDescriptor secdesc)
        {
            RawAcl acl = secdesc.DiscretionaryAcl;
            Int32 aceCount = acl.Count;

            LfSecDescObjectType objType = LfSecDescObjectType.Entry; // RawSecurityDescriptor is only for entries.

            if (aceCount > 0)
            {
                // The RawAcl is walked with its enumerator so the first ACE can use the first-ACE
                // format. An entry that is not a CommonAce fails the cast, and the public method
                // then returns an empty string.
                AceEnumerator ace_enum = acl.GetEnumerator();
                ace_enum.MoveNext();
                CommonAce firstAce = (CommonAce)ace_enum.Current;
                FormatAce(m_firstAceFormat, firstAce, objType);

                while (ace_enum.MoveNext())
                {
                    CommonAce ace = (CommonAce)ace_enum.Current;
                    FormatAce(m_restAceFormat, ace, objType);
                }
            }

            Boolean aclProtected = (((Int32)secdesc.ControlFlags) & (Int32)ControlFlags.DiscretionaryAclProtected) > 0;

            // The owner is printed as its SID string in S-1-... form.
            return String.Format(m_aclFormat, secdesc.Owner.ToString(),
                aclProtected ? LocalizeStrings.DISPLAYFILTER_FALSE : LocalizeStrings.DISPLAYFILTER_TRUE,
                aceCount, m_aceSb.ToString());
        }

        private void FormatAce(String format, AuditAce ace, LfSecDescObjectType objType)
        {
            // Report output encodes the trustee name for script and HTML, while CSV output only
            // doubles backslashes. The placeholders are, in order, trustee, ACE type, ACE flags
            // and right names.
            m_aceSb.AppendFormat(format, m_forReport ? EncodeForReport(ace.Name) : ace.Name.Replace("\\", "\\\\"), ace.AceType, ace.AceFlags, MaskToString(ace.AccessMask, objType));
        }

        private void FormatAce(String format, CommonAce ace, LfSecDescObjectType objType)
        {
            // The trustee is the SID string, and the type and flags print as their enum names.
            m_aceSb.AppendFormat(format, ace.SecurityIdentifier.ToString(), ace.AceType, ace.AceFlags, MaskToString(ace.AccessMask, objType));
        }

        #endregion // Private
    }
}
