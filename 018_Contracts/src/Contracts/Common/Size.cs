namespace Contracts.Common
{
    /// <summary>A size in the services' contracts; BriefcaseSignatureImage names it (its alias Size) and uses no member of it.</summary>
    public struct Size
    {
    }
}
