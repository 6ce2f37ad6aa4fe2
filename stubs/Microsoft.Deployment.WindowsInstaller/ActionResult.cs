// Stand-in for Windows Installer's managed API: the result a custom action hands back to the installer.
namespace Microsoft.Deployment.WindowsInstaller
{
    public enum ActionResult
    {
        Success,
        Failure,
    }
}
