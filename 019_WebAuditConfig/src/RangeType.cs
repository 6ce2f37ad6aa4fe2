/*
 * Two range kinds, absolute or by age, with the values 0 and 1.
 */
namespace WebAuditConfig
{
    public enum RangeType
    {
        ABSOLUTE = 0,
        BYAGE = 1,
    }
}
