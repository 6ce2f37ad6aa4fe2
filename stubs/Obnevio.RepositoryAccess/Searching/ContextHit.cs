// Stand-in for the repository client SDK: one hit of a search in an entry, with the line around it.
namespace Obnevio.RepositoryAccess
{
    public partial class ContextHit
    {
        public HitType HitType { get; internal set; }
        /// <summary>The line the hit is on.</summary>
        public string Context { get; internal set; }
        public int Highlight1Offset { get; internal set; }
        public int Highlight1Length { get; internal set; }
        public int Highlight2Offset { get; internal set; }
        public int Highlight2Length { get; internal set; }
        /// <summary>The 1-based page of a text hit (0 otherwise).</summary>
        public int PageNumber { get; internal set; }
        /// <summary>The line's character offset on its page.</summary>
        public int PageOffset { get; internal set; }
        public int AnnotationId { get; internal set; }
        /// <summary>The field of a field hit.</summary>
        public string FieldName { get; internal set; }
        public int EdocHitCount { get; internal set; }
        public double? HitStartTimeInSeconds { get; internal set; }
        public double? ContextStartTimeInSeconds { get; internal set; }
    }
}
