namespace WebAuditReport
{
    /// <summary>
    /// How a column's values are shown (the disp_filter of webaudit.xml; see DisplayFilter.GetFilter).
    /// </summary>
    public enum DisplayFilterType
    {
        NULL,
        EVENT_TYPE,
        HEX,
        STRING,
        LSFO_ERROR,
        SID,
        SECDESC,
        BIN,
        SEC_MASK,
        PATH,
        ANNOTATION_TYPE,
        FIELD_TYPE,
        UTC_TIME,
        DATE,
        CUSTOM_DATA,
        AUTH_EVENT_SUBTYPE,
        PAGE_PART,
        BIG_INT,
        DIRECTION,
        ACCESS_TYPE,
        WATERMARK,
    }
}
