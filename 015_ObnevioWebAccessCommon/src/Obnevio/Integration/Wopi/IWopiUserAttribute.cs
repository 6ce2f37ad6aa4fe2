/*
 * Contract for a user's named string attributes, which can be set, read and removed, with a
 * separate Update call and one read-only flag.
 */
namespace Obnevio.Integration.Wopi
{
    public interface IWopiUserAttribute
    {
        void SetUserAttribute(string name, string value);
        string GetUserAttribute(string name);
        void RemoveAttribute(string name);
        void Update();
        bool RetainEdocFileExtensions { get; }
    }
}
