// Stand-in for the repository's page parts as the audit service records them.
namespace AuditRemoting
{
    public enum PageComponent
    {
        PAGECOMPONENT_IMAGE = 1,
        PAGECOMPONENT_TEXT = 2,
        PAGECOMPONENT_SELECTION = 4,
        PAGECOMPONENT_THUMBNAIL = 8,
        PAGECOMPONENT_ANNOTATIONS = 16,
    }
}
