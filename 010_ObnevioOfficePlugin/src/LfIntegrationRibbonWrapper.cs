using Microsoft.Office.Core;

namespace Obnevio.OfficePlugin
{
    /// <summary>
    /// Every callback follows one pattern: look up the operation by the control's Id and delegate
    /// to it, or return a neutral default (empty string, false, null, or no action) when none is
    /// registered.
    /// </summary>
    class LfIntegrationRibbonWrapper : ILfIntegrationRibbon
    {
        private ILfRibbonOperationCollection _opCollection;

        /// <summary>
        /// A new instance of the <see cref="LfIntegrationRibbonWrapper"/> class.
        /// </summary>
        public LfIntegrationRibbonWrapper(ILfRibbonOperationCollection opCollection)
        {
            // A null collection is accepted here; GetOperation checks for it on each call.
            _opCollection = opCollection;
        }

        /// <summary>
        /// The XML text that specifies the ribbon based on the current control.
        /// </summary>
        /// <param name="RibbonControl">The current control.</param>
        /// <returns>The XML text that specifies the control's content.</returns>
        public string GetContent(object RibbonControl)
        {
            // The as-cast gives null for anything that is not an IRibbonControl, and reading Id on
            // the next line then throws; callers must pass the control object the ribbon hands in.
            var olRibbonControl = RibbonControl as IRibbonControl;

            var operation = GetOperation(olRibbonControl.Id);
            if (operation != null)
            {
                return operation.GetContent();
            }

            // A control with no registered operation gets empty content instead of an error, so
            // the ribbon still loads.
            return string.Empty;
        }


        /// <summary>
        /// The description of the current control.
        /// </summary>
        /// <param name="RibbonControl">The current control.</param>
        /// <returns>The text of the current toggle button.</returns>
        public string GetDescription(object RibbonControl)
        {

            var olRibbonControl = RibbonControl as IRibbonControl;

            var operation = GetOperation(olRibbonControl.Id);
            if (operation != null)
            {
                return operation.GetDescription();
            }

            return string.Empty;
        }

        /// <summary>
        /// Whether the current control is enabled.
        /// </summary>
        /// <param name="RibbonControl">The current control.</param>
        /// <returns>false indicates the control appears dimmed on the ribbon and cannot be activated. true indicates the
        /// control is active.</returns>
        public bool GetEnabled(object RibbonControl)
        {
            var olRibbonControl = RibbonControl as IRibbonControl;

            var operation = GetOperation(olRibbonControl.Id);
            // An unregistered control reports disabled; the short-circuit keeps GetEnabled from
            // being called on a null operation.
            return (operation != null) && operation.GetEnabled();
        }

        /// <summary>
        /// The label of the current control.
        /// </summary>
        /// <param name="RibbonControl">The current control.</param>
        /// <returns>The label of the current control</returns>
        public string GetLabel(object RibbonControl)
        {
            var olRibbonControl = RibbonControl as IRibbonControl;

            var operation = GetOperation(olRibbonControl.Id);
            if (operation != null)
            {
                return operation.GetLabel();
            }

            return string.Empty;
        }

        /// <summary>
        /// The image for the current control.
        /// </summary>
        /// <param name="RibbonControl">The current control.</param>
        /// <returns>The image for the current control.</returns>
        public object GetImage(object RibbonControl)
        {
            var olRibbonControl = RibbonControl as IRibbonControl;

            var operation = GetOperation(olRibbonControl.Id);
            if (operation != null)
            {
                return operation.GetImage();
            }

            // With no operation the image is null, leaving the control without a custom image.
            return null;
        }

        /// <summary>
        /// The text that displays when the user moves the mouse pointer the current control.
        /// </summary>
        /// <param name="RibbonControl">The current control.</param>
        /// <returns>The text that displays when the user moves the mouse pointer the current control.</returns>
        public string GetSupertip(object RibbonControl)
        {
            var olRibbonControl = RibbonControl as IRibbonControl;

            var operation = GetOperation(olRibbonControl.Id);
            if (operation != null)
            {
                return operation.GetSupertip();
            }

            return string.Empty;
        }

        /// <summary>
        /// Whether the current control is visible.
        /// </summary>
        /// <param name="RibbonControl">The current control.</param>
        /// <returns>false indicates the control doesn't show on the ribbon. true indicates the control is
        /// active.</returns>
        public bool GetVisible(object RibbonControl)
        {
            var olRibbonControl = RibbonControl as IRibbonControl;

            var operation = GetOperation(olRibbonControl.Id);
            // An unregistered control is hidden, so a button whose id has no operation does not
            // show on the ribbon.
            return operation != null && operation.GetVisible();
        }

        /// <summary>
        /// Perform an action when the user clicks the current control.
        /// </summary>
        /// <param name="RibbonControl">The current control.</param>
        public void Action(object RibbonControl)
        {
            //Handle the LfAction commands
            IRibbonControl olRibbonControl = RibbonControl as IRibbonControl;
            ILfRibbonOperation operation = GetOperation(olRibbonControl.Id);

            // Clicking a control that has no registered operation does nothing.
            if (operation != null)
            {
                operation.Action();
            }
        }

        /// <summary>
        /// Resolves a ribbon control id to its registered operation. Returns null when no
        /// collection was supplied, so every callback falls back to its default rather than
        /// failing.
        /// </summary>
        ILfRibbonOperation GetOperation(string controlId)
        {
            if (_opCollection != null)
            {
                return _opCollection.GetOperation(controlId);
            }

            return null;
        }
    }
}
