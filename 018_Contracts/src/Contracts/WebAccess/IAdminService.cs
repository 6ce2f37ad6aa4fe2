/*
 * Declares internal administration calls for a repository's custom tabs and custom actions. Every
 * tab call returns a WADisplayTab array, the same type GetDefaultTabs returns. Every custom-action
 * call returns a CustomActionConfiguration, the same type GetCustomActionConfiguration returns.
 */
using Obnevio.WebAccess.Common;

namespace Contracts.WebAccess
{
    interface IAdminService
    {
        WADisplayTab[] AddCustomTab(string repository, WACustomTab customTab);

        WADisplayTab[] EditCustomTab(string repository, WACustomTab customTab);

        WADisplayTab[] RemoveCustomTabs(string repository, string[] names);
    
        WADisplayTab[] ResetTabOrder(string repository);

        WADisplayTab[] SaveTabOrder(string repository, CustomTabLocation locationFlag, WATabOrder[] tabOrders);

        WADisplayTab[] GetDefaultTabs(string repository, bool showAllToAdmin);

        /// <summary>
        /// The int array of types goes with an action on add and edit only. Delete and reorder
        /// identify the action by its string id alone.
        /// </summary>
        CustomActionConfiguration AddCustomAction(string repository, CustomAction customAction, int[] types);

        CustomActionConfiguration EditCustomAction(string repository, CustomAction customAction, int[] types);

        CustomActionConfiguration DeleteCustomAction(string repository, string id);

        CustomActionConfiguration ReorderCustomAction(string repository, string id, int newLocation);

        CustomActionConfiguration GetCustomActionConfiguration(string repository);
    }
}
