using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Provides wrapper around built-in image button control.
    /// </summary>
    /// <remarks>
    /// This user control is to work around the known FireFox border issue that occurs when trying to
    /// remove the border from anchor tags.
    /// </remarks>
    internal class LfImageButton : ImageButton
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public LfImageButton() : base()
        {
            // The border of the rendering of LfImageButton never was sent properly, so we just make the
            // border width 0.
            this.Style[HtmlTextWriterStyle.BorderWidth] = "0px";
        }

        #endregion
        #region Properties
        
        /// <summary>
        /// Gets the style string based on the Style passed.
        /// The built in ImageButton will ignore the height and width properties when there are styles however, this
        /// LfImageButton wants the height and width still to be applied.  So we are appending the height and width of the button
        /// properties only in this case when styles are present.
        /// </summary>
        private string StyleString
        {
            get
            {
                // Height and Width go first, so if Style also holds a height or width key, that
                // later declaration wins in the browser. For example, Height 16px with a Style
                // width of 20px gives "height: 16px; width: 16px;...width: 20px;".
                StringBuilder builder = new StringBuilder(string.Format("height: {0}; width: {1};", Height, Width));
                // Style always holds at least the zero border width set in the constructor, so the
                // border rule is always written.
                foreach (string style in this.Style.Keys)
                {
                    builder.AppendFormat("{0}: {1};", style, Style[style]);
                }

                return builder.ToString();
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Outputs an input element as the root.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            // the asp:ImageButton control produces erroneous results, so we write our own.
            writer.WriteBeginTag("input");
            // Only id, name, type, style, alt and src are written, because base rendering is never
            // called; CssClass and other attributes are not output.
            writer.WriteAttribute("id", this.ClientID);
            writer.WriteAttribute("name", this.UniqueID);
            writer.WriteAttribute("type", "image");

            // the built in asp:ImageButton only accepts a height and width if no Style properties are present.
            // In this wrapper case we would like to have both, so we are writing a custom style attribute here
            writer.WriteAttribute("style", StyleString);
            writer.WriteAttribute("alt", this.AlternateText);
            writer.WriteAttribute("src", this.ImageUrl);
            // WriteBeginTag leaves the tag open, so this character must follow the last attribute.
            writer.Write(HtmlTextWriter.TagRightChar);
            writer.WriteEndTag("input");
        }

        #endregion
    }
}
