// Stand-in for the add-in interface (Extensibility.dll): why Office unloads the add-in.
namespace Extensibility
{
    public enum ext_DisconnectMode
    {
        ext_dm_HostShutdown = 0,
        ext_dm_UserClosed = 1,
    }
}
