/*
 * Declares one internal call that returns context menu items as a single string and takes no
 * repository argument.
 */
using Obnevio.WebAccess.Common;

namespace Contracts.WebAccess
{
    interface IContextMenuService
    {
        string GetContextMenuItems();
    }
}
