namespace Obnevio.OfficePlugin
{
    /// <summary>
    /// The object of an add-in that saves its host's documents to the repository.
    /// </summary>
    public interface ILfDocumentSaver
    {
    }

    /// <summary>
    /// The ribbon callbacks, each given the control Office passes.
    /// </summary>
    public interface ILfIntegrationRibbon
    {
        string GetContent(object RibbonControl);
        string GetDescription(object RibbonControl);
        bool GetEnabled(object RibbonControl);
        string GetLabel(object RibbonControl);
        object GetImage(object RibbonControl);
        string GetSupertip(object RibbonControl);
        bool GetVisible(object RibbonControl);
        void Action(object RibbonControl);
    }

    /// <summary>
    /// What one ribbon or menu control shows and does.
    /// </summary>
    public interface ILfRibbonOperation
    {
        string GetContent();
        string GetDescription();
        bool GetEnabled();
        object GetImage();
        string GetLabel();
        string GetSupertip();
        bool GetVisible();
        void Action();
        void Action(ref bool cancelDefault);
    }

    public interface ILfRibbonOperationCollection
    {
        ILfRibbonOperation GetOperation(string uiID);
    }

    /// <summary>
    /// What a command bar (menu) entry shows and does, by its control id.
    /// </summary>
    public interface IMenuOperation
    {
        bool GetEnabled(string controlId);
        string GetLabel(string controlId);
        stdole.IPictureDisp GetImage(string controlId);
        string GetTooltip(string controlId);
        bool GetVisible(string controlId);
        void Action(string controlId);
    }

    public interface IUIMonitorHost
    {
        void UpdateUI();
    }
}
