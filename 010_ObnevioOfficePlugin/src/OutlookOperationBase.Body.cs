using System.Linq;
using System.Security;
using Microsoft.CSharp.RuntimeBinder;
using Obnevio.OfficePlugin.Base.Utility;
using Obnevio.OfficePlugin.Operation.ComponentModel.Outlook;

namespace Obnevio.OfficePlugin
{
    internal abstract partial class OutlookOperationBase
    {
        /// <summary>
        /// Adds the links to the end of the item's body: as anchors in an HTML body, else as
        /// "name: address" lines. Every supported item type has these body properties, so they are
        /// reached late-bound.
        /// </summary>
        private void InsertTextToEmailBody(object item, AttachmentHyperlinkItem[] links)
        {
            dynamic outlookItem = item;
            try
            {
                string html = outlookItem.HTMLBody;
                if (!string.IsNullOrEmpty(html))
                {
                    string anchors = string.Concat(links.Select(link => string.Format("<p><a href=\"{0}\">{1}</a></p>", SecurityElement.Escape(link.Address), SecurityElement.Escape(link.Name))));
                    int end = html.LastIndexOf("</body>", System.StringComparison.OrdinalIgnoreCase);
                    outlookItem.HTMLBody = end >= 0 ? html.Insert(end, anchors) : html + anchors;
                    return;
                }
                string body = outlookItem.Body;
                outlookItem.Body = (body ?? string.Empty) + string.Concat(links.Select(link => "\r\n" + link.Name + ": " + link.Address));
            }
            catch (RuntimeBinderException ex)
            {
                EventLogger.LogException(ex);
            }
        }
    }
}
