/*
 * Checks that a distributed processing scheduler can take OCR work before any is sent to it.
 * CheckIfDpsAvailableAndCanDoOcr opens a client to the stored scheduler address and runs four
 * checks in order: the node answers, its version is at least 9.1.0, it is a scheduler, and its OCR
 * module reports available. The first check that fails throws its own exception type with a
 * localized message. MeetsMinimumDPSVersion and CompareVersion compare the version part by part,
 * and a later part decides only when every earlier part ties.
 */
using System;
using System.Text;
using Obnevio.WebAccess.Resources;
using System.Data;
using Obnevio.DistributedProcessing.Common;
using Obnevio.DistributedProcessing.Modules;
using DpsAndOcr = Obnevio.WebAccess.Common.DccAndOcr;
using OcrLfEntryModuleInterface = Obnevio.DistributedProcessing.Modules.OcrLfEntryModuleInterface;

namespace Obnevio.WebAccess.Common
{
    public class DpsAndOcrHelper
    {
        /// <summary>
        /// Scheduler host and port given to the constructor; they are only set there, so every
        /// check by one helper targets the same node.
        /// </summary>
        private string SchedulerName;
        private int Port;


        readonly int MIN_REQUIRED_MAJOR = 9;
        readonly int MIN_REQUIRED_MINOR = 1;
        /// <summary>
        /// MIN_REQUIRED_BUILD is not assigned anywhere, so it holds the int default of 0 and any
        /// build number passes once major and minor tie.
        /// </summary>
        readonly int MIN_REQUIRED_BUILD;
        readonly int MIN_REQUIRED_PRIVATE;

        /// <summary>
        /// Contructor
        /// </summary>
        /// <param name="schedulerName"></param>
        /// <param name="port"></param>
        public DpsAndOcrHelper(string schedulerName, int port)
        {
            SchedulerName = schedulerName;
            Port = port;
        }

        /// <summary>
        /// Does the being queried node meet the minimum version 9.1.0. If not raase a exception
        /// </summary>
        public void CheckIfDpsAvailableAndCanDoOcr()
        {
            BasicNodeAddress address = new BasicNodeAddress(SchedulerName, Port);
            IDpsClient client = DpsClientFactory.CreateClient(address);
            DpsClientNodeInfo info = null;
            try
            {
                // Any failure to reach the node is logged with its message and replaced by
                // UnableToContactNode, so callers see one exception type for an unreachable
                // scheduler.
                info = client.GetNodeInfo();
            }
            catch (Exception ex)
            {
                Logger.LogMessage(Logger.LogLevel.Important, "{0}", ex.Message);
                throw new DpsAndOcr.UnableToContactNode(StringTable.GetString("DISTRIBUTED_PROCESSING_SERVER_NOT_LOCATED_ERROR_MSG"));
            }

            // check if the scheduler is valid 
            NodeVersion version = info.NodeVersion;
            if (!MeetsMinimumDPSVersion(version))
            {
                // The message shows the required major, minor and build next to all four parts the
                // node reports, including the private part that the comparison itself does not
                // use.
                string errorMsg = string.Format(StringTable.GetString("DPS_SCHEDULER_DOES_NOT_MEET_MIN_ERROR_FORMATTER"),
                    MIN_REQUIRED_MAJOR, MIN_REQUIRED_MINOR, MIN_REQUIRED_BUILD, version.ProductMajorPart, version.ProductMinorPart, version.ProductBuildPart, version.ProductPrivatePart);
                throw new DpsAndOcr.MinimumDCCSVersionException(errorMsg);                
            }
            string OcrModuleUnAvaliableErrorMsg = StringTable.GetString("OCR_MODULE_NOT_AVALIABLE_ERROR_MSG");
            // A reachable node with a recent enough version is still rejected when it is not a
            // scheduler, with the configured name in the message.
            if (!info.IsScheduler)
            {
                string err = string.Format(StringTable.GetString("NOT_VALID_DP_SCHEDULER_ERROR_MSG"), SchedulerName);
                throw new DpsAndOcr.NotSchedulerException(err);
            }

            ModuleAvailability availability = null;
            try
            {
                // An error while asking about the OCR module, a null answer and an answer marked
                // unavailable all end in the same OcrModuleUnavilableException.
                availability = client.CheckWhetherModuleIsAvailable(OcrLfEntryModuleInterface.ModuleTypes.OcrModule);
            }
            catch (Exception)
            {
                throw new DpsAndOcr.OcrModuleUnavilableException(OcrModuleUnAvaliableErrorMsg);
            }

            if (availability == null)
            {
                throw new DpsAndOcr.OcrModuleUnavilableException(OcrModuleUnAvaliableErrorMsg);
            }
            else if(!availability.Available)
            {
                throw new DpsAndOcr.OcrModuleUnavilableException(OcrModuleUnAvaliableErrorMsg);
            }

            client.Close();
        }

        /// <summary>
        /// Compares major, then minor, then build against the minimum, stopping at the first part
        /// that differs; the private part is not compared. Examples: 10.0.0 returns true at the
        /// major part, 9.0.5 returns false at the minor part, and 9.1.0 ties on all three parts and
        /// returns true.
        /// </summary>
        public bool MeetsMinimumDPSVersion(NodeVersion nv)
        {
            bool? meetsMinVersion = CompareVersion(nv.ProductMajorPart, MIN_REQUIRED_MAJOR); 
            if(meetsMinVersion == null)
            {
                meetsMinVersion = CompareVersion(nv.ProductMinorPart, MIN_REQUIRED_MINOR);
                if (meetsMinVersion == null)
                {
                    meetsMinVersion = CompareVersion(nv.ProductBuildPart, MIN_REQUIRED_BUILD);
                    if (meetsMinVersion == null)
                    {
                        // All compared parts equal the minimum, which counts as meeting it.
                        return true;
                    }
                    return (bool)meetsMinVersion;
                }
                return (bool)meetsMinVersion;
            }
            return (bool)meetsMinVersion;
        }

        /// <summary>
        /// if availableVersion >= minRequiredVersion, return true
        /// if availableVersion < minRequiredVersion, return false
        /// if availableVersion == minRequiredVersion, return null, and continue the comparison
        /// </summary>
        /// <param name="availableVersion"></param>
        /// <param name="minRequiredVersion"></param>
        /// <returns></returns>
        public bool? CompareVersion(int availableVersion, int minRequiredVersion)
        {
            // Three-way result: true when the node's part is higher, false when lower, and null on
            // a tie so the caller moves on to the next part; for example (9, 9) gives null.
            if (availableVersion > minRequiredVersion)
            {
                //if the current schedduler is newer, return true
                return true;
            }
            else if (availableVersion < minRequiredVersion)
            {
                //if the current schedduler is older, return false
                return false;
            }
            // return null to indicate this is the same version, to continue the comparison
            return null;
        }
    }
}
