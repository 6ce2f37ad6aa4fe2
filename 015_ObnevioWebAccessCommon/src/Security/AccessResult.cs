/*
 * Three-way access outcome: allow, deny, or no decision reached.
 */
namespace Obnevio.WebAccess.Common.Security;

public enum AccessResult
{
    Allow,
    Deny,
    Inconclusive,
}
