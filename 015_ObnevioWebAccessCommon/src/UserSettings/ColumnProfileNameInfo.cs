namespace Obnevio.WebAccess.Common.UserSettings
{
    /// <summary>The name and id of one stored column profile, with its stored form (RawValue).</summary>
    public class ColumnProfileNameInfo
    {
        public string Name { get; set; }

        public string Id { get; set; }

        public string RawValue { get; set; }
    }
}
