namespace Obnevio.WebAccess.Common.UtilControls
{
    /// <summary>
    /// The link to the stylesheet of the web app's mouse cursors (assets/cursors.min.css, from the
    /// content network when one is set up), with the repository parameter in cloud mode.
    /// </summary>
    public class CursorCss : CssIncluder
    {
        public CursorCss()
        {
            CompFile = "cursors";
        }
    }
}
