namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// Marks the accounts whose password the server holds, and so is subject to the database's
    /// password policy (see DatabaseSettings).
    /// </summary>
    public interface IHasPasswordPolicy
    {
    }
}
