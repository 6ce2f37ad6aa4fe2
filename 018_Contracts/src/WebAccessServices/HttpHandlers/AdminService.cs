/*
 * Exposes web methods for administering a repository's custom tabs, tab order and custom actions.
 * Every method follows the same path: record the call with the call tracer, resolve a repository
 * helper from the current session and the repository name, delegate the work to WACustomTabs,
 * WATabs or WACustomActions, and return fresh state from the same helper. Each change is followed
 * by a read, so callers get the updated tab list or action configuration in one round trip. Any
 * exception is passed through ErrorHandler.Standardize and the result is thrown in its place.
 */
using System;
using System.Linq;
using System.Web.SessionState;
using Contracts;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;

namespace WebAccessServices.HttpHandlers
{
    /// <summary>
    /// The two session marker interfaces give the handler access to the ASP.NET session.
    /// ConnectionManager reads the session to find the repository connection, and
    /// IReadOnlySessionState makes that access read-only for the request.
    /// </summary>
    public class AdminService: BaseWAIHttpHandler, IReadOnlySessionState, IRequiresSessionState, Contracts.WebAccess.IAdminService
    {
        /// <summary>
        /// After the tab is added, returns the whole refreshed tab list from WATabs.GetTabs rather
        /// than only the new tab.
        /// </summary>
        [WAWebMethod]
        public WADisplayTab[] AddCustomTab(string repository, WACustomTab customTab)
        {
            // Tracing runs before the try block, so a failure inside the tracer is not passed
            // through ErrorHandler.Standardize.
            CallTracer.GetCallTracer().TraceMethod(null, /*NPER*/"AddCustomTab", /*NPER*/@"c:\agent\15338\s\Source\WebAccessServices\HttpHandlers\AdminService.cs", 18);
            try
            {
                // The repository helper is resolved per call from the session. Both the change and
                // the read below use this same helper.
                var repo = ConnectionManager.GetRepositoryHelper(this.context.Session, repository);
                WACustomTabs.AddCustomTab(repo, customTab);
                // Rereading after the change means the client sees the tab list as stored,
                // including any changes made by the add.
                return WATabs.GetTabs(repo, true);
            }
            catch (Exception ex)
            {
                // Standardize returns an exception, which is thrown here. The original exception
                // is not rethrown directly.
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(ex);
            }
        }
        /// <summary>
        /// Mirrors AddCustomTab but calls EditCustomTab, then returns the same full tab list.
        /// </summary>
        [WAWebMethod]
        public WADisplayTab[] EditCustomTab(string repository, WACustomTab customTab)
        {
            CallTracer.GetCallTracer().TraceMethod(null, /*NPER*/"EditCustomTab", /*NPER*/@"c:\agent\15338\s\Source\WebAccessServices\HttpHandlers\AdminService.cs", 36);
            try
            {
                var repo = ConnectionManager.GetRepositoryHelper(this.context.Session, repository);
                WACustomTabs.EditCustomTab(repo, customTab);
                return WATabs.GetTabs(repo, true);

            }
            catch (Exception ex)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(ex);
            }
        }
        /// <summary>
        /// The guids array goes straight to WACustomTabs.RemoveCustomTabs, and the remaining tabs
        /// are returned afterwards.
        /// </summary>
        [WAWebMethod]
        public WADisplayTab[] RemoveCustomTabs(string repository, string[] guids)
        {
            CallTracer.GetCallTracer().TraceMethod(null, /*NPER*/"RemoveCustomTabs", /*NPER*/@"c:\agent\15338\s\Source\WebAccessServices\HttpHandlers\AdminService.cs", 54);
            try
            {
                var repo = ConnectionManager.GetRepositoryHelper(this.context.Session, repository);
                WACustomTabs.RemoveCustomTabs(repo, guids);
                return WATabs.GetTabs(repo, true);
            }
            catch (Exception ex)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(ex);
            }
        }
        /// <summary>
        /// Saves the new order for all given tabs, but returns only the tabs whose location matches
        /// locationFlag.
        /// </summary>
        [WAWebMethod]
        public WADisplayTab[] SaveTabOrder(string repository, CustomTabLocation locationFlag, WATabOrder[] tabOrders)
        {
            CallTracer.GetCallTracer().TraceMethod(null, /*NPER*/"SaveTabOrder", /*NPER*/@"c:\agent\15338\s\Source\WebAccessServices\HttpHandlers\AdminService.cs", 90);
            try
            {
                var repo = ConnectionManager.GetRepositoryHelper(this.context.Session, repository);
                var updatedTabOrder = WATabs.SaveTabOrder(repo, tabOrders);
                // Only return filtered tab orders (consumers only save one location at a time)
                return updatedTabOrder.Where(t => locationFlag == CustomTabLocation.Unspecified || ((int)locationFlag & t.Location) > 0).ToArray();
            }
            catch (Exception e)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(e);
            }
        }
        /// <summary>
        /// Unlike SaveTabOrder, the result of WATabs.ResetTabOrder is returned unfiltered and
        /// without a separate GetTabs call.
        /// </summary>
        [WAWebMethod]
        public WADisplayTab[] ResetTabOrder(string repository)
        {
            CallTracer.GetCallTracer().TraceMethod(null, /*NPER*/"ResetTabOrder", /*NPER*/@"c:\agent\15338\s\Source\WebAccessServices\HttpHandlers\AdminService.cs", 110);
            try
            {
                var repo = ConnectionManager.GetRepositoryHelper(this.context.Session, repository);
                return WATabs.ResetTabOrder(repo);
            }
            catch (Exception ex)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(ex);
            }
        }
        /// <summary>
        /// showAllToAdmin is passed to WATabs.GetDefaultTabOrder unchanged. Nothing is modified.
        /// </summary>
        [WAWebMethod]
        public WADisplayTab[] GetDefaultTabs(string repository, bool showAllToAdmin)
        {
            CallTracer.GetCallTracer().TraceMethod(null, /*NPER*/"GetDefaultTabs", /*NPER*/@"c:\agent\15338\s\Source\WebAccessServices\HttpHandlers\AdminService.cs", 126);
            try
            {
                var repo = ConnectionManager.GetRepositoryHelper(this.context.Session, repository);
                return WATabs.GetDefaultTabOrder(repo, showAllToAdmin);
            }
            catch (Exception ex)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(ex);
            }
        }
        /// <summary>
        /// Takes tool types as raw integers and converts them before adding the action. Returns the
        /// full action configuration afterwards.
        /// </summary>
        [WAWebMethod]
        public CustomActionConfiguration AddCustomAction(string repository, CustomAction customAction, int[] types)
        {
            CallTracer.GetCallTracer().TraceMethod(null, /*NPER*/"AddCustomAction", /*NPER*/@"c:\agent\15338\s\Source\WebAccessServices\HttpHandlers\AdminService.cs", 143);
            try
            {
                var repo = ConnectionManager.GetRepositoryHelper(this.context.Session, repository);
                WACustomActions.AddCustomAction(
                    repo,
                    customAction,
                    types == null ? null : types.Where(t => Enum.IsDefined(typeof(CustomToolType), t)).Select(t => (CustomToolType)t).ToArray());
                return WACustomActions.GetCustomActionConfiguration(repo);
            }
            catch (Exception ex)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(ex);
            }
        }
        [WAWebMethod]
        public CustomActionConfiguration EditCustomAction(string repository, CustomAction customAction, int[] types)
        {
            CallTracer.GetCallTracer().TraceMethod(null, /*NPER*/"EditCustomAction", /*NPER*/@"c:\agent\15338\s\Source\WebAccessServices\HttpHandlers\AdminService.cs", 160);
            try
            {
                var repo = ConnectionManager.GetRepositoryHelper(this.context.Session, repository);
                // Same conversion as in AddCustomAction, stored in a local first. A null array
                // still reaches EditCustomAction as null.
                CustomToolType[] toolTypes = types == null ? null : types.Where(t => Enum.IsDefined(typeof(CustomToolType), t)).Select(t => (CustomToolType)t).ToArray();
                WACustomActions.EditCustomAction(
                    repo,
                    customAction,
                    toolTypes);
                return WACustomActions.GetCustomActionConfiguration(repo);
            }
            catch (Exception ex)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(ex);
            }
        }
        /// <summary>
        /// The action is identified by the id string alone. The configuration left after the
        /// deletion is returned.
        /// </summary>
        [WAWebMethod]
        public CustomActionConfiguration DeleteCustomAction(string repository, string id)
        {
            CallTracer.GetCallTracer().TraceMethod(null, /*NPER*/"DeleteCustomAction", /*NPER*/@"c:\agent\15338\s\Source\WebAccessServices\HttpHandlers\AdminService.cs", 178);
            try
            {
                var repo = ConnectionManager.GetRepositoryHelper(this.context.Session, repository);
                WACustomActions.DeleteCustomAction(repo, id);
                return WACustomActions.GetCustomActionConfiguration(repo);
            }
            catch (Exception ex)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(ex);
            }
        }
        /// <summary>
        /// newLocation is passed to WACustomActions.ReorderCustomAction without any range check
        /// here.
        /// </summary>
        [WAWebMethod]
        public CustomActionConfiguration ReorderCustomAction(string repository, string id, int newLocation)
        {
            CallTracer.GetCallTracer().TraceMethod(null, /*NPER*/"ReorderCustomAction", /*NPER*/@"c:\agent\15338\s\Source\WebAccessServices\HttpHandlers\AdminService.cs", 195);
            try
            {
                var repo = ConnectionManager.GetRepositoryHelper(this.context.Session, repository);
                WACustomActions.ReorderCustomAction(repo, id, newLocation);
                return WACustomActions.GetCustomActionConfiguration(repo);
            }
            catch (Exception ex)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(ex);
            }
        }
        /// <summary>
        /// Read-only entry point. It returns the same configuration the mutating action methods
        /// return after their changes.
        /// </summary>
        [WAWebMethod]
        public CustomActionConfiguration GetCustomActionConfiguration(string repository)
        {
            CallTracer.GetCallTracer().TraceMethod(null, /*NPER*/"GetCustomActionConfiguration", /*NPER*/@"c:\agent\15338\s\Source\WebAccessServices\HttpHandlers\AdminService.cs", 212);
            try
            {
                var repo = ConnectionManager.GetRepositoryHelper(this.context.Session, repository);
                return WACustomActions.GetCustomActionConfiguration(repo);
            }
            catch (Exception ex)
            {
                throw Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(ex);
            }
        }
    }
}
