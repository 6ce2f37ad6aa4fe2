/*
 * Serves the color picker dialog. When the "allowCustom" query value is true, it reads up to 16
 * custom annotation colors from the user's settings for repository "repo" and passes them to the
 * client along with the attribute prefix. Otherwise it sets neither a title nor dialog data.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;

using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Resources;


namespace Obnevio.WebAccess.Dialogs
{
    /// <summary>
    /// One swatch as sent to the client: the color string and its tooltip text.
    /// </summary>
    public class CustomColor
    {
        public string rgbString;
        public string title;
    }

    public partial class ColorPicker : AngularDialog
    {
        private const int MAX_COLORS = 16;

        /// <summary>
        /// The override returns false; when allowCustom is off, this page reads no repository at
        /// all.
        /// </summary>
        protected override bool RequiresRepoValidation { get { return false; } }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);

                // false is passed as the default used for this flag.
                bool allowCustom = StringUtil.GetBooleanValue(Request.QueryString["allowCustom"], false);

                if (allowCustom)
                {
                    string repository = Request.QueryString["repo"];
                    string attributePrefix = @"[Colors]AnnotationCustom";
                    WAUserSettings repoSettings = ConnectionManager.GetSettingsHelper(WASession, repository);

                    //get custom colors from user or server settings
                    List<CustomColor> lstCustomColors = new List<CustomColor>();

                    // Slots are numbered 1 to MAX_COLORS, so the keys run from
                    // [Colors]AnnotationCustom1 to [Colors]AnnotationCustom16, and the list always
                    // has 16 entries.
                    for (int i = 1; i <= MAX_COLORS; i++)
                    {
                        string colorvalue = repoSettings.GetUserAttribute(attributePrefix + i, false);

                        if (string.IsNullOrEmpty(colorvalue))
                        {
                            // An unset slot becomes a transparent swatch titled with the localized
                            // "none" text, which keeps every slot in its position.
                            lstCustomColors.Add(new CustomColor() { rgbString = @"transparent", title = StringTable.GetString("NONE_PARENTHESES") });
                        }
                        else
                        {
                            // A set slot uses its stored value as both the color and the tooltip.
                            lstCustomColors.Add(new CustomColor() { rgbString = colorvalue, title = colorvalue });
                        }
                    }

                    Dictionary<string, object> data = new Dictionary<string, object>();
                    data["customColors"] = lstCustomColors;
                    // The prefix is sent with the list so the client has the same key the slots
                    // were read from.
                    data["attributePrefix"] = attributePrefix;
                    Master.DialogData = data;
                    Master.TitleKey = "SELECT_A_COLOR_PROMPT";
                }
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }

        public AngularMasterDialog Master
        {
            get { return (AngularMasterDialog)base.Master; }
        }
    }
}
