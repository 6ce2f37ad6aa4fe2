/*
 * Bit values, combinable with |, selecting text, field, entry-name and annotation searching.
 */
namespace Obnevio.WebAccess.Common.Searching;

public enum SearchTypeFlags
{
    None = 0x0,
    SearchTypeText = 0x0001,
    SearchTypeFields = 0x0002,
    SearchTypeEntryName = 0x0004,
    SearchTypeAnnotations = 0x0008,
}
