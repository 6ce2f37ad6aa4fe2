using Obnevio.RepositoryAccess;

namespace Contracts.WebAccess
{
    /// <summary>
    /// Number and date formatting in the user's locale.
    /// </summary>
    interface ILocaleService
    {
        string FormatNumber(string repoName, object val, FieldFormat format, string pattern, string currencyFormat);
        string FormatDateTime(string repoName, object val, FieldFormat format, string pattern);
    }
}
