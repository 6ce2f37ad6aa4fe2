// Stand-in for the Outlook object model (Microsoft.Office.Interop.Outlook): the attachments of an item, indexed from 1.
namespace Microsoft.Office.Interop.Outlook
{
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;

    public class Attachments : IEnumerable
    {
        private readonly List<Attachment> attachments = new List<Attachment>();

        public int Count { get { return attachments.Count; } }

        public Attachment this[object Index]
        {
            get { return attachments[(int)Index - 1]; }
        }

        /// <summary>
        /// Copies the file in (by value); DisplayName defaults to the file's name.
        /// </summary>
        public Attachment Add(object Source, object Type = null, object Position = null, object DisplayName = null)
        {
            var path = (string)Source;
            var name = DisplayName as string;
            var attachment = new Attachment(string.IsNullOrEmpty(name) ? Path.GetFileName(path) : name, File.ReadAllBytes(path));
            attachments.Add(attachment);
            return attachment;
        }

        public IEnumerator GetEnumerator()
        {
            return attachments.GetEnumerator();
        }
    }
}
