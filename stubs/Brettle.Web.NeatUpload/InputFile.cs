// Stand-in for the NeatUpload upload controls: a file input whose posted file (ASP.NET request files) can be moved to a path.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Brettle.Web.NeatUpload
{
    public class InputFile : WebControl
    {
        public InputFile()
        {
            StorageConfig = new NameValueCollection();
        }

        /// <summary>Settings of the upload storage, such as "tempDirectory".</summary>
        public NameValueCollection StorageConfig { get; private set; }

        private HttpPostedFile Posted
        {
            get
            {
                HttpContext context = HttpContext.Current;
                return context == null ? null : context.Request.Files[UniqueID];
            }
        }

        public bool HasFile
        {
            get
            {
                HttpPostedFile file = Posted;
                return file != null && file.ContentLength > 0;
            }
        }

        /// <summary>The posted file's name without its client path.</summary>
        public string FileName
        {
            get
            {
                HttpPostedFile file = Posted;
                return file == null ? null : Path.GetFileName(file.FileName.Replace('\\', '/'));
            }
        }

        public string ContentType
        {
            get
            {
                HttpPostedFile file = Posted;
                return file == null ? null : file.ContentType;
            }
        }

        /// <summary>Saves the posted file at path; an existing file is replaced only with Overwrite.</summary>
        public void MoveTo(string path, MoveToOptions options)
        {
            HttpPostedFile file = Posted;
            if (file == null)
                throw new InvalidOperationException("No file was posted.");
            if (File.Exists(path))
            {
                if (options != MoveToOptions.Overwrite)
                    throw new IOException("The file " + path + " exists.");
                File.Delete(path);
            }
            file.SaveAs(path);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "file");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            AddAttributesToRender(writer);
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
        }
    }
}
