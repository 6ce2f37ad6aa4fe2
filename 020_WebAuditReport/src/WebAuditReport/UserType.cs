namespace WebAuditReport
{
    /// <summary>
    /// The kind of a trustee picked for a report filter (the trustee picker's letters u, g, U, G and x).
    /// </summary>
    public enum UserType
    {
        OBNEVIO_USER,
        OBNEVIO_GROUP,
        DOMAIN_USER,
        DOMAIN_GROUP,
        UNKNOWN,
    }
}
