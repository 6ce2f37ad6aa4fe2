namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Compare type for search template
    /// </summary>
    public enum CompareType
    {
        /// <summary>
        /// Indicates that the two values should be the same
        /// </summary>
        Equals,
        /// <summary>
        /// Indicates that the two values should not be the same
        /// </summary>
        DoesNotEqual,
        /// <summary>
        /// Indicates that a string value should match all the search criteria
        /// </summary>
        StringMatches,
        /// <summary>
        /// Indicates that a string value should not match all the search criteria
        /// </summary>
        StringDoesNotMatch,
        /// <summary>
        /// Indicates that a string value should contain some of the search criteria
        /// </summary>
        StringContains,
        /// <summary>
        /// Indicates that a string value should not contain any of the search criteria
        /// </summary>
        StringDoesNotContain,
        /// <summary>
        /// Indicates that a number value should be less than the search criteria
        /// </summary>
        LessThan,
        /// <summary>
        /// Indicates that a number value should be greater than the search criteria
        /// </summary>
        GreaterThan,
        /// <summary>
        /// Indicates that a date value should be before the search criteria
        /// </summary>
        Before,
        /// <summary>
        /// Indicates that a date value should be after the search criteria
        /// </summary>
        After,
        /// <summary>
        /// Indicates that a guid value should completely match the search criteria
        /// </summary>
        GuidMatches
    }
}
