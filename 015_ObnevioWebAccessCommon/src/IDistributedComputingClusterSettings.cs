namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Interface for Distributed Computing Cluster Settings class.
    /// </summary>
    public interface IDistributedComputingClusterSettings
    {
        /// <summary>
        /// Getters and setters for Enabled.
        /// </summary>
        bool Enabled { get; set; }

        /// <summary>
        /// Getters and setters for SchedulerName.
        /// </summary>
        string SchedulerName { get; set; }

        /// <summary>
        /// Getters and setters for PortNumber.
        /// </summary>
        int PortNumber { get; set; }

        /// <summary>
        /// Getters and setters for StatusTimeoutInMinutes.
        /// </summary>
        int StatusTimeoutInMinutes { get; set; }
    }
}
