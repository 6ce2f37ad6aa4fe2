/*
 * Choice of e-mail file format, Msg or Eml, where Msg is the default 0.
 */
namespace Obnevio.WebAccess.Common.UserSettings;

public enum EmailFileFormat
{
    Msg,
    Eml,
}
