/*
 * Classifies an Outlook item by the interop interface it implements and builds a file name for it.
 * IsSupportedItem accepts fourteen item types. IsAttachmentSupportedItem accepts the same list
 * except NoteItem. GetObjectName names any of the fourteen.
 */
using Microsoft.Office.Interop.Outlook;
using Task = System.Threading.Tasks.Task;

namespace Obnevio.OfficePlugin
{
	public class OutlookUtil
	{
		public static bool IsSupportedItem(object item)
		{
			// A null item or any other type fails every is test and yields false. Each test only
			// checks interface support, so the order of the tests does not change the result.
			return item is MailItem
				|| item is ReportItem
				|| item is MeetingItem
				|| item is AppointmentItem
				|| item is TaskItem
				|| item is ContactItem
				|| item is DistListItem
				|| item is TaskRequestAcceptItem
				|| item is TaskRequestDeclineItem
				|| item is TaskRequestItem
				|| item is TaskRequestUpdateItem
				|| item is JournalItem
				|| item is NoteItem
				|| item is PostItem;
		}

		public static bool IsAttachmentSupportedItem(object item)
		{
			return item is MailItem
				|| item is ReportItem
				|| item is MeetingItem
				|| item is AppointmentItem
				|| item is TaskItem
				|| item is ContactItem
				|| item is DistListItem
				|| item is TaskRequestAcceptItem
				|| item is TaskRequestDeclineItem
				|| item is TaskRequestItem
				|| item is TaskRequestUpdateItem
				|| item is JournalItem
				|| item is PostItem;
		}

		public static string GetObjectName(object item)
		{
			const string extension = ".msg";

			// The first matching type returns its Subject plus .msg; for example, a mail item with
			// subject Q3 plan gives Q3 plan.msg. A null Subject concatenates as empty and gives
			// just .msg.
			if (item is MailItem mailItem) return mailItem.Subject + extension;
			if (item is ReportItem reportItem) return reportItem.Subject + extension;
			if (item is MeetingItem meetingItem) return meetingItem.Subject + extension;
			if (item is AppointmentItem appointmentItem) return appointmentItem.Subject + extension;
			if (item is TaskItem taskItem) return taskItem.Subject + extension;
			if (item is ContactItem contactItem) return contactItem.Subject + extension;
			if (item is DistListItem distListItem) return distListItem.Subject + extension;
			if (item is TaskRequestAcceptItem acceptItem) return acceptItem.Subject + extension;
			if (item is TaskRequestDeclineItem declineItem) return declineItem.Subject + extension;
			if (item is TaskRequestItem requestItem) return requestItem.Subject + extension;
			if (item is TaskRequestUpdateItem updateItem) return updateItem.Subject + extension;
			if (item is JournalItem journalItem) return journalItem.Subject + extension;
			if (item is NoteItem noteItem) return noteItem.Subject + extension;
			if (item is PostItem postItem) return postItem.Subject + extension;

			// Unsupported or null items get this name, with no .msg extension.
			return "Untitled";
		}
	}
}
