/*
 * Parses WOPI file ids of two shapes: read-only ids "r_<repository>_<docId>_<version>" and
 * read-write ids "u_<repository>_<token>", URL-decoding the text parts. Each overload sets every
 * out parameter whether or not it matches, and the handler tries the read-only shape first.
 */
using System.Text.RegularExpressions;
using System.Web;

namespace Obnevio.Integration.Wopi
{
  public class WopiFileIdExtractor
  {
    /// <summary>
    /// Tries to extract the Read-only WOPI file id into its file components
    /// </summary>
    public virtual bool TryExtractWopiUniqueFileId(HttpContext context, string fileId, out string repository, out int docId, out int version)
    {
      // The greedy first group keeps every underscore except the two before the trailing numbers,
      // so "r_my_repo_42_3" gives repository "my_repo", docId 42 and version 3; IgnoreCase also
      // accepts "R_".
      string pattern = "^r_(.+)_([0-9]+)_([0-9]+)$";
      MatchCollection matches = Regex.Matches(fileId, pattern, RegexOptions.IgnoreCase);

      if (matches.Count > 0 && matches[0].Success)
      {
        Match match = matches[0];
        repository = HttpUtility.UrlDecode(match.Groups[1].Value);
        // A digit run too long for int makes int.Parse throw OverflowException instead of
        // returning false.
        docId = int.Parse(match.Groups[2].Value);
        version = int.Parse(match.Groups[3].Value);

        return true;
      }

      repository = null;
      // -1 marks no match; the handler takes the read-only path only when docId > 0.
      docId = -1;
      version = -1;

      return false;
    }

    /// <summary>
    /// Tries to extract the Read-write WOPI file id into its file components
    /// </summary>
    public virtual bool TryExtractWopiUniqueFileId(HttpContext context, string fileId, out string repository, out string fileToken)
    {
      // Because the first group is greedy, the token is the text after the last underscore and
      // holds no '?': "u_a_b_c" gives repository "a_b" and token "c".
      string pattern = @"^u_(.+)_([^\?]+)$";
      MatchCollection matches = Regex.Matches(fileId, pattern, RegexOptions.IgnoreCase);

      if (matches.Count > 0 && matches[0].Success)
      {
        Match match = matches[0];
        repository = HttpUtility.UrlDecode(match.Groups[1].Value);
        fileToken = HttpUtility.UrlDecode(match.Groups[2].Value);

        return true;
      }

      repository = null;
      fileToken = null;

      return false;
    }
  }
}
