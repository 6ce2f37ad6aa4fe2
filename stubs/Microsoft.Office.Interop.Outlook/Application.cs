// Stand-in for the Outlook object model (Microsoft.Office.Interop.Outlook): the Outlook application with one explorer window.
namespace Microsoft.Office.Interop.Outlook
{
    public class Application
    {
        private Inspector activeInspector;

        public Application()
        {
            Session = new NameSpace();
            Explorers = new Explorers();
            Explorers.Items.Add(new Explorer());
        }

        public NameSpace Session { get; private set; }
        public Explorers Explorers { get; private set; }

        public object CreateItem(OlItemType ItemType)
        {
            OutlookItem item;
            switch (ItemType)
            {
                case OlItemType.olAppointmentItem: item = new AppointmentItem(); break;
                case OlItemType.olContactItem: item = new ContactItem(); break;
                case OlItemType.olTaskItem: item = new TaskItem(); break;
                case OlItemType.olJournalItem: item = new JournalItem(); break;
                case OlItemType.olNoteItem: item = new NoteItem(); break;
                case OlItemType.olPostItem: item = new PostItem(); break;
                case OlItemType.olDistributionListItem: item = new DistListItem(); break;
                default: item = new MailItem(); break;
            }
            item.Application = this;
            return item;
        }

        public Explorer ActiveExplorer()
        {
            return Explorers.Items.Count > 0 ? Explorers.Items[0] : null;
        }

        public Inspector ActiveInspector()
        {
            return activeInspector;
        }

        /// <summary>
        /// The open inspector if there is one, else the explorer.
        /// </summary>
        public object ActiveWindow()
        {
            return (object)activeInspector ?? ActiveExplorer();
        }

        internal void Show(object item)
        {
            activeInspector = new Inspector(item);
        }

        internal void CloseInspector(Inspector inspector)
        {
            if (activeInspector == inspector)
                activeInspector = null;
        }
    }
}
