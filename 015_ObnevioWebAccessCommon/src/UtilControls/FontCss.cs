namespace Obnevio.WebAccess.Common.UtilControls
{
    /// <summary>
    /// The link to the stylesheet of the web app's fonts (assets/fonts.min.css, from the content
    /// network when one is set up), with the repository parameter in cloud mode.
    /// </summary>
    public class FontCss : CssIncluder
    {
        public FontCss()
        {
            CompFile = "fonts";
        }
    }
}
