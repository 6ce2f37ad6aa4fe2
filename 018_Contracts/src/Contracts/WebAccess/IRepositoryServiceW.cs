namespace Contracts.WebAccess
{
    /// <summary>
    /// Log-out, keep-alive and connection information of the session.
    /// </summary>
    interface IRepositoryServiceW
    {
        string Logout(string repoName);
        string LogoutAll();
        int SessionKeepalive(string repoName);
        void SessionPing();
        RepositoryConnectionInfo GetConnectedRepositoryInfo();
    }
}
