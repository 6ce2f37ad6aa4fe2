namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// ISecuritySettings interface
    /// </summary>
    public interface ISecuritySettings
    {
        /// <summary>
        /// Gets and sets the AllowRemoteAccess boolean.
        /// </summary>
        bool AllowRemoteAccess { get; set; }

        /// <summary>
        /// Gets and sets the ExposeObnevioServer boolean.
        /// </summary>
        bool ExposeObnevioServer { get; set; }

        /// <summary>
        /// Gets and sets the UseRepositoryIdleDisconnect boolean.
        /// </summary>
        bool UseRepositoryIdleDisconnect { get; set; }

        /// <summary>
        /// Gets and sets the ShowRepositoryPicker boolean.
        /// </summary>
        bool ShowRepositoryPicker { get; set; }
    }
}
