/*
 * Describes a context-menu entry by string-table name, name, action and menu or spacer flags;
 * MenuChildren lets entries nest into a tree.
 */
using System;

namespace Contracts.WebAccess
{
    public class ContextItem
    {
        public string StringTableName;
        public string Name;
        public string Action;
        public bool IsMenu;
        public bool IsSpacer;
        public ContextItem[] MenuChildren;
    }
}
