namespace WebAuditReport
{
    /// <summary>
    /// The comparisons a report filter can make on a column (see WholeCriteria for their SQL).
    /// </summary>
    public enum CriterionType
    {
        LESS_THAN,
        GREATER_THAN,
        EQUALS,
        NOT_EQUAL_TO,
        GREATER_EQUAL,
        LESS_EQUAL,
        LIKE,
        UNLIKE,
        EQUAL_TO_STRING,
        NOT_EQUAL_TO_STRING,
        ALL_ON,
        SOME_ON,
        ALL_OFF,
        IN_DATE_RANGE,
        LIKE_TRUSTEE,
        UNLIKE_TRUSTEE,
        LIKE_NAME,
        UNLIKE_NAME,
        EQUAL_TO_TRUSTEE,
        NOT_EQUAL_TO_TRUSTEE,
        IN,
        NOT_IN,
    }
}
