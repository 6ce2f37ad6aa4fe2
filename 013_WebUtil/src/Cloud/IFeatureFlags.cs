namespace Web.Util.Cloud
{
    /// <summary>
    /// The optional features turned on for a cloud account.
    /// </summary>
    public interface IFeatureFlags
    {
        bool EnableElasticSearch { get; }
        bool EnableACSGlobalizationSettings { get; }
        bool EnableMediaTranscription { get; }
        bool EnableFileShare { get; }
    }
}
