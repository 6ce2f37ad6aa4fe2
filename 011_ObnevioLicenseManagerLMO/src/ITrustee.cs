namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// A user or group of a license database.
    /// </summary>
    public interface ITrustee
    {
        int ID { get; }
        string Name { get; }
        string SIDString { get; }
        int ContainerID { get; }
        Database Database { get; }
        Container GetContainer();
        TrusteeClaims GetClaims();
        TrusteeAttributes GetTrusteeAttributes();
    }
}
