// Stand-in for the Outlook object model (Microsoft.Office.Interop.Outlook): a window showing one item.
namespace Microsoft.Office.Interop.Outlook
{
    public class Inspector
    {
        internal Inspector(object item)
        {
            CurrentItem = item;
        }

        public object CurrentItem { get; private set; }

        public void Close(object SaveMode = null)
        {
            ((OutlookItem)CurrentItem).Application.CloseInspector(this);
        }
    }
}
