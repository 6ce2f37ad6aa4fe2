// Stand-in for the repository authentication COM library: its service interface, which the web app only names.
namespace LfAuthenticationLib
{
    public interface ILfAuthenticationService
    {
    }
}
