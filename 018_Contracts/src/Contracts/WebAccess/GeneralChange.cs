/*
 * Pairs a property name with a value, both kept as strings.
 */
namespace Contracts.WebAccess
{
    public class GeneralChange
    {
        public string Property;
        public string Value;
    }
}
