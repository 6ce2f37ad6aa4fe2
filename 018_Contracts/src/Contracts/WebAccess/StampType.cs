namespace Contracts.WebAccess
{
    /// <summary>What a stamp made in the stamp dialog is drawn from: its text, or an uploaded image.</summary>
    public enum StampType
    {
        Text,
        Image,
    }
}
