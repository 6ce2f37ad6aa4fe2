// Stand-in for the Outlook object model (Microsoft.Office.Interop.Outlook): the mail session.
namespace Microsoft.Office.Interop.Outlook
{
    public class NameSpace
    {
        /// <summary>
        /// Outlook asks the user for a folder; with no one to ask, the choice is cancelled.
        /// </summary>
        public MAPIFolder PickFolder()
        {
            return null;
        }
    }
}
