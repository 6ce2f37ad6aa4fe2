/*
 * Kinds of message a clipboard operation can report, valued 1, 2 and 4.
 */
namespace Obnevio.WebAccess.Common
{
	public enum ClipboardMsgType
	{
		ShowError = 1,
		ShowMsg = 2,
        ShowPagePicker = 4
	}
}
