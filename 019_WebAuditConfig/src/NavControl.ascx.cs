/*
 * Navigation tab strip user control that mirrors its tab edge icons for right-to-left languages.
 * OnPreRender runs the base pre-render first and then FixRtlImages. The swap therefore happens on
 * every request, just before the control renders.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace WebAuditConfig
{
    public class NavControl : System.Web.UI.UserControl
    {
        protected ComponentArt.Web.UI.TabStrip TabStrip1;
        protected ComponentArt.Web.UI.TabStripTab Modes;
        protected ComponentArt.Web.UI.TabStripTab Configuration;
        protected ComponentArt.Web.UI.TabStripTab ConfigureDatabase;
        protected ComponentArt.Web.UI.TabStripTab Data;
        protected ComponentArt.Web.UI.TabStripTab Permissions;
        protected ComponentArt.Web.UI.TabStripTab LFDS;

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            FixRtlImages();
        }

        private void FixRtlImages()
        {
            // Only right-to-left requests change the looks. Otherwise the icon URLs stay exactly
            // as configured.
            if (lString.isRTL == true)
            {
                foreach (ComponentArt.Web.UI.ItemLook look in TabStrip1.ItemLooks)
                {
                    // String.Replace changes every occurrence in the URL. For example,
                    // "tab_left.gif" becomes "tab_right.gif" and "tab_right.gif" becomes
                    // "tab_left.gif".
                    look.LeftIconUrl = look.LeftIconUrl.Replace("left", "right");
                    look.RightIconUrl = look.RightIconUrl.Replace("right", "left");

                    // Hover icons may be unset, so they are only rewritten when a URL is present.
                    if (look.HoverLeftIconUrl != null)
                    {
                        look.HoverLeftIconUrl = look.HoverLeftIconUrl.Replace("left", "right");
                    }

                    if (look.HoverRightIconUrl != null)
                    {
                        look.HoverRightIconUrl = look.HoverRightIconUrl.Replace("right", "left");
                    }
                }
            }
        }
    }
}
