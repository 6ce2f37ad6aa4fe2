// Stand-in for the Outlook object model (Microsoft.Office.Interop.Outlook): an appointment.
namespace Microsoft.Office.Interop.Outlook
{
    public class AppointmentItem : OutlookItem
    {
    }
}
