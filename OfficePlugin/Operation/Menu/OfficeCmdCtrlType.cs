namespace Obnevio.OfficePlugin.Operation.Menu
{
    /// <summary>Built-in Office bars and menu entries the add-ins place their menus by.</summary>
    public enum OfficeCmdCtrlType
    {
        STANDARD_BAR,
        FILE_MENU,
        SAVEAS,
        PROPERTIES,
        SAVEAS_WEB,
        SAVE,
    }
}
