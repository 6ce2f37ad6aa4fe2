/*
 * Auto-detect is 0, so an unset value means auto-detect, and UTF8 is 4.
 */
namespace DocumentProcessor102
{
	public enum Text_Encoding
	{
		TEXT_ENCODING_AUTO_DETECT,
		TEXT_ENCODING_ANSI,
		TEXT_ENCODING_UNICODE,
		TEXT_ENCODING_UTF16BE,
		TEXT_ENCODING_UTF8
	}
}
