/*
 * Page generation types, with NotSet as the default 0 ahead of the three page types.
 */
namespace Obnevio.WebAccess.Common.UserSettings;

public enum GeneratePageTypeEnum
{
    NotSet,
    BlackAndWhite,
    ColorDocument,
    ColorPhoto,
}
