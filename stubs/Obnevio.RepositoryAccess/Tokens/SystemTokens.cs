// Stand-in for the repository client SDK: the names of the tokens TokenSubstituter.RegisterSystemTokens knows.
namespace Obnevio.RepositoryAccess.Tokens
{
    public static partial class SystemTokens
    {
        public const string EntryName = "Entry Name";
        public const string EntryId = "Entry ID";
        public const string EntryPath = "Entry Path";
        public const string UserName = "User Name";
        public const string Date = "Date";
        public const string Time = "Time";
        public const string TemplateName = "Template Name";
    }
}
