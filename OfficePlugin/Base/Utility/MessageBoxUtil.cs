using System.Windows.Forms;
using Obnevio.OfficePlugin.Common;

namespace Obnevio.OfficePlugin.Base.Utility
{
    /// <summary>
    /// Tells the user: every message is logged, and shown in a message box when the add-in runs
    /// with its user interface.
    /// </summary>
    public static class MessageBoxUtil
    {
        public static void ShowMessage(string message, string caption)
        {
            EventLogger.LogInformation("{0}: {1}", caption, message);
            if (App.Instance.StartedInUI)
                MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static void ShowWarning(string message, string caption)
        {
            EventLogger.LogWarning(caption + ": " + message);
            if (App.Instance.StartedInUI)
                MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }
}
