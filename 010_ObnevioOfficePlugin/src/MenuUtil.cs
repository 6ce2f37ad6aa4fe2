using System;
using Microsoft.Office.Core;
using Obnevio.OfficePlugin.Operation.Menu;

namespace Obnevio.OfficePlugin
{
    /// <summary>
    /// Maps logical control types to built-in Office CommandBar ids, and looks up a bar or
    /// control's position (Index) by that id.
    /// </summary>
    [CLSCompliant(false)]
    public static class MenuUtil
    {
        // Standard toolbar id.
        const int STANDARD_BAR_ID = 9;
        // PowerPoint Menu Bar is 37.
        public const int POWERPOINT_MENU_BAR_ID = 37;
        // Excel Worksheet Menu Bar is 265.
        public const int EXCEL_WORKSHEET_MENU_BAR_ID = 265;
        // Word Menu Bar is 37.
        public const int WORD_MENU_BAR_ID = 37;
        // Outlook Stand toolbar is 9.
        public const int OUTLOOK_STANDARD_ID = STANDARD_BAR_ID;
        // Outlook Menu Bar is 37.
        public const int OUTLOOK_MENU_BAR_ID = 37;
        // Outlook Inspector Menu Bar is 37.
        public const int OUTLOOK_INSPECTOR_MENU_BAR_ID = 37;

        // The ID of File Menu is 30002.
        const int FILE_ID = 30002;

        // The ID of Save As... Menu is 748.
        const int SAVEAS_ID = 748;

        // The ID of Properites Menu is 750.
        const int PROPERTIES_ID = 750;

        // The ID of Save as web page Menu is 3823.
        const int SAVEWEBPAGE_ID = 3823;

        // The ID of Save Menu is 3.
        const int SAVE_ID = 3;

        /// <summary>
        /// Returns 0 for any type without a mapping. FindCommandControl and FindCommandBar then
        /// search for id 0, which normally matches nothing and gives -1.
        /// </summary>
        public static int GetOfficeCommandControlID(OfficeCmdCtrlType control)
        {
            switch (control)
            {
                case OfficeCmdCtrlType.STANDARD_BAR:
                    return STANDARD_BAR_ID;
                case OfficeCmdCtrlType.FILE_MENU:
                    return FILE_ID;
                case OfficeCmdCtrlType.SAVEAS:
                    return SAVEAS_ID;
                case OfficeCmdCtrlType.PROPERTIES:
                    return PROPERTIES_ID;
                case OfficeCmdCtrlType.SAVEAS_WEB:
                    return SAVEWEBPAGE_ID;
                case OfficeCmdCtrlType.SAVE:
                    return SAVE_ID;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Returns the control's 1-based Index within the bar, not its id, so the result can be
        /// passed as a "before" position. Returns -1 if no control has that id.
        /// </summary>
        public static int FindCommandControl(CommandBar commandBar, OfficeCmdCtrlType control)
        {
            int id = GetOfficeCommandControlID(control);
            // Returns on the first match, so if a bar holds duplicate ids the earliest control
            // wins.
            foreach (CommandBarControl cmdBarCtrl in commandBar.Controls)
            {
                if (cmdBarCtrl.Id == id)
                {
                    return cmdBarCtrl.Index;
                }
            }

            return -1;
        }

        public static int FindCommandBar(CommandBars commandBars, int id)
        {
            foreach (CommandBar bar in commandBars)
            {
                if (bar.Id == id)
                {
                    return bar.Index;
                }
            }
            return -1;
        }

        /// <summary>
        /// Converts a control type to an id before searching bars, so it is only useful for types
        /// that map to a bar id, such as STANDARD_BAR giving 9.
        /// </summary>
        public static int FindCommandBar(CommandBars commandBars, OfficeCmdCtrlType control)
        {
            int id = GetOfficeCommandControlID(control);
            return FindCommandBar(commandBars, id);
        }
    }
}
