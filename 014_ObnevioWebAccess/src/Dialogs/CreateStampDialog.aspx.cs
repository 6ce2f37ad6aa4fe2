/*
 * Supplies the initial data for a stamp-creation dialog: the server's installed font names,
 * default field values, and localized validation messages. OnLoad runs the base load first, builds
 * a DialogData whose constructor fills fonts, messages and two defaults, then adds the values from
 * GetDefaultValues and hands the object to the master page with a fixed title and help link.
 * GetDefaultValues proposes a stamp name that does not clash with an existing public stamp by
 * appending a counter through GetAvailableStampName. The out-of-range messages are pre-formatted
 * with the numeric limits the dialog enforces.
 */
using Contracts.WebAccess;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UtilControls;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Obnevio.WebAccess.Dialogs
{
    public partial class CreateStampDialog2 : AngularDialog
    {
        /// <summary>
        /// Raises the <see cref="E:Load"/> event.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                // Localize is called only on the first request, never on callbacks or postbacks.
                if (!Page.IsCallback && !Page.IsPostBack)
                {
                    Localize();
                }
                var dialogData = new DialogData();
                // The constructor sets font and stampType and GetDefaultValues supplies six other
                // keys, so nothing is overwritten and defaultValues ends up with eight entries.
                foreach (var kvp in GetDefaultValues())
                {
                    dialogData.defaultValues[kvp.Key] = kvp.Value;
                }
                Master.DialogData = dialogData;
                Master.TitleKey = "ADD_CREATE_STAMP_TITLE";
                Master.HelpFile = WAConfigHelper.GetHelpUrl("#Image%20Annotations.htm");
            }
            catch (Exception oEx)
            {
                Logger.LogImportantException(oEx);
                throw;
            }
        }

        private void Localize()
        {
        }

        /// <summary>
        /// Payload serialized for the client: defaultValues keyed by form field, the sorted font
        /// family names, and message texts keyed by their resource name.
        /// </summary>
        [Serializable]
        class DialogData
        {
            public Dictionary<string, object> defaultValues { get; private set; }
            public Dictionary<string, string> messages { get; private set; }
            public string[] fonts { get; private set; }

            public DialogData()
            {
                defaultValues = new Dictionary<string, object>();
                // The list is built from the font families installed on the web server and sorted
                // with the default string comparison.
                fonts = System.Drawing.FontFamily.Families.Select(font => font.Name).OrderBy(name => name).ToArray();
                // Open Sans is preferred when installed; otherwise the alphabetically first font
                // is used. With no installed fonts at all, fonts[0] throws.
                defaultValues["font"] = fonts.Contains("Open Sans") ? "Open Sans" : fonts[0];
                defaultValues["stampType"] = "public";
                messages = new Dictionary<string, string>();
                var msgKeys = new string[]
                {
                    "ERROR_STAMP_NAME_EMPTY", "ERROR_STAMP_TEXT_EMPTY",
                    "ERROR_FONT_SIZE_NOT_NUMBER", "ERROR_VERT_PADDING_NOT_NUMBER", "ERROR_HORIZONTAL_PADDING_NOT_NUMBER", "ERROR_BORDER_WIDTH_NOT_NUMBER",
                    "CREATE_STAMP_ERR_PROMPT", "NO_VALID_IMAGE_UPLOAD_ERROR", "FILE_PROMPT"
                };
                foreach (var key in msgKeys)
                {
                    messages[key] = StringTable.GetString(key);
                }
                // Each range message receives the lower bound as {0} and the upper bound as {1}: 0
                // to 999 for font size, 0 to 99 for both paddings and border width.
                messages["ERROR_FONT_SIZE_OUT_OF_RANGE_FORMATTER"] = string.Format(StringTable.GetString("ERROR_FONT_SIZE_OUT_OF_RANGE_FORMATTER"), 0, 999);
                messages["ERROR_VERT_PADDING_OUT_OF_RANGE_FORMATTER"] = string.Format(StringTable.GetString("ERROR_VERT_PADDING_OUT_OF_RANGE_FORMATTER"), 0, 99);
                messages["ERROR_HORIZONTAL_PADDING_OUT_OF_RANGE_FORMATTER"] = string.Format(StringTable.GetString("ERROR_HORIZONTAL_PADDING_OUT_OF_RANGE_FORMATTER"), 0, 99);
                messages["ERROR_BORDER_WIDTH_OUT_OF_RANGE_FORMATTER"] = string.Format(StringTable.GetString("ERROR_BORDER_WIDTH_OUT_OF_RANGE_FORMATTER"), 0, 99);
                // The C# literal yields a backslash and the letter n followed by "-- ", not a
                // newline character.
                messages["ERR_SEP"] = "\\n-- ";
            }
        }

        private Dictionary<string, object> GetDefaultValues()
        {
            var values = new Dictionary<string, object>();
            var repoName = Request.QueryString["r"];
            var repo = ConnectionManager.GetRepositoryHelper(WASession, repoName);
            var stampTextKey = "DEFAULT_CREATE_STAMP_NAME";
            var myDefaultStampNameBase = StringTable.GetString(stampTextKey);
            var myDefaultStampText = myDefaultStampNameBase;
            // The localized default name serves as both the base and the first candidate, and it
            // is checked against public stamps because isPublic is true.
            values["stampName"] = GetAvailableStampName(repo, myDefaultStampText, myDefaultStampText, true);
            values["stampText"] = StringTable.GetString("DEFAULT_CREATE_STAMP_TEXT");
            values["textSize"] = 64;
            values["borderWidth"] = 3;
            values["horizontalPadding"] = 0;
            values["verticalPadding"] = 0;
            return values;
        }

        private string GetAvailableStampName(WARepository repo, string myDefaultStampNameBase, string myDefaultStampText, bool isPublic)
        {
            // The first clash produces "Name (2)", and each further clash raises the number by
            // one.
            int sampleNumber = 2; /** This is the number we will use first with this stamp name **/
            // ToDictionary throws ArgumentException if two existing stamps share a name.
            var existingStampNames = (isPublic ? Stamp.EnumPublicStamps(repo.Session) : repo.SessionAdapter.EnumPersonalStamps()).ToDictionary(s => s.Name);
            StampInfo temp = null;

            // Trace: with "Stamp" and "Stamp (2)" already present, "Stamp" is found and becomes
            // "Stamp (2)", which is found and becomes "Stamp (3)", and "Stamp (3)" is returned.
            // The lookup uses the dictionary's default case-sensitive comparison.
            while (existingStampNames.TryGetValue(myDefaultStampText, out temp))
            {
                myDefaultStampText = string.Format("{0} ({1})", myDefaultStampNameBase, sampleNumber);
                ++sampleNumber;
            }
            return myDefaultStampText;
        }

        /// <summary>
        /// Returns true only when the name contains nothing but ASCII letters and digits. An empty
        /// string returns true, and a null string makes Regex.IsMatch throw.
        /// </summary>
        protected bool IsSafeFunctionName(string testname)
        {
            Regex whitelistregex = new Regex(@"[^a-zA-Z0-9]");
            return !whitelistregex.IsMatch(testname);
        }
        public new AngularMasterDialog Master { get { return (AngularMasterDialog)base.Master; } }
    }
}
