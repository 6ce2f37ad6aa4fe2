using System;
using System.Resources;
using System.Globalization;
using System.Reflection;
using ComponentArt.Web.UI;

namespace WebAuditConfig
{
    /// <summary>
    /// Static Local String Class.  Used to retrieve local application strings.
    /// </summary>
    public static class lString
    {
        /// <summary>
        /// The resource base name "Resources.Strings" must match the App_GlobalResources compiled
        /// assembly; both are resolved once, when the class is first used.
        /// </summary>
        static System.Resources.ResourceManager localizer = new ResourceManager("Resources.Strings", Assembly.Load("App_GlobalResources"));
        /// <summary>
         /// Given a key, returns localized string.
         /// </summary>
         /// <param name="key">Key to retrieve specified localized string.</param>
         /// <returns>Localized string.</returns>
        public static string localize(string key)
        {
            // Keys are looked up case-insensitively, so "ltr" and "LTR" find the same entry.
            localizer.IgnoreCase = true;
            return localizer.GetString(key);
        }

        #region GridAlignment

        /// <summary>
        /// Changes grid layout justification settings.
        /// If the culture is currently RTL, it logically switches the column alignment.
        /// </summary>
        public static void alignGrid(Grid grid)
        {
            // Only Left and Right columns are mirrored; any other alignment is left unchanged.
            foreach (GridLevel level in grid.Levels)
            {
                foreach (GridColumn column in level.Columns)
                {
                    if (column.Align == TextAlign.Left)
                    {
                        column.Align = gridLeftAlign;
                    }
                    else if (column.Align == TextAlign.Right)
                    {
                        column.Align = gridRightAlign;
                    }
                }
            }
        }


        #endregion

        #region Globalization

        /// <summary>
        /// Returns current culture name.
        /// </summary>
        public static string culture
        {
            get
            {
                return CultureInfo.CurrentCulture.Name;
            }
        }

        /// <summary>
        /// Returns "ltr" or "rtl" depending on the current culture.
        /// </summary>
        public static string htmlDir
        {
            // The direction comes from a localized resource keyed "ltr", so each culture's
            // resources decide whether the page is right-to-left.
            get
            {
                // Returns "ltr" or "rtl"
                return localizer.GetString("ltr");
            }
        }

        /// <summary>
        /// Returns "Right" if current culture is ltr, "Left" if rtl.
        /// </summary>
        public static string htmlRight
        {
            get
            {
                if (!isRTL)
                {
                    return "Right";
                }
                return "Left";
            }
        }

        /// <summary>
        /// Returns "Left" if current culture is ltr, "Right" if rtl.
        /// </summary>
        public static string htmlLeft
        {
            get
            {
                if (!isRTL)
                {
                    return "Left";
                }
                return "Right";
            }
        }

        /// <summary>
        /// Returns Left grid text align depending on culture.
        /// </summary>
        public static TextAlign gridLeftAlign
        {
            get
            {
                if (isRTL)
                {
                    return TextAlign.Right;
                }
                return TextAlign.Left;
            }
        }

        /// <summary>
        /// Returns Right grid text align depending on culture.
        /// </summary>
        public static TextAlign gridRightAlign
        {
            get
            {
                if (isRTL)
                {
                    return TextAlign.Left;
                }
                return TextAlign.Right;
            }
        }

        /// <summary>
        /// Returns "&lrm;" if current culture is ltr, "&rlm;" if rtl.
        /// </summary>
        public static string lrmOrRlm
        {
            get
            {
                if (!isRTL)
                {
                    // These are HTML entities, so callers must emit them unencoded into markup.
                    return "&lrm;";
                }
                return "&rlm;";
            }
        }

        /// <summary>
        /// Returns true if currently in an rtl culture, otherwise returns false.
        /// </summary>
        public static bool isRTL
        {
            get
            {
                // This comparison is exact and case-sensitive, so the resource value must be
                // lowercase "rtl" for mirroring to apply.
                return htmlDir == "rtl";
            }
        }


        #endregion
    }
}
