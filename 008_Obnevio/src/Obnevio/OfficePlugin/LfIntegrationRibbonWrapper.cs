/*
 * Adapts the Office ribbon's callbacks, which receive the control as a plain object, to the
 * plug-in's ILfRibbonOperation interface. Each callback casts the argument to IRibbonControl, asks
 * the operation collection for the operation bound to that control's id, and forwards the call.
 * When no collection or operation is available, string callbacks return an empty string, GetImage
 * returns null and Boolean callbacks return false.
 */
using Microsoft.Office.Core;

namespace Obnevio.OfficePlugin
{
    internal class LfIntegrationRibbonWrapper : ILfIntegrationRibbon
    {
        /// <summary>
        /// May be null. GetOperation then yields null and every callback takes its fallback value.
        /// </summary>
        private ILfRibbonOperationCollection _opCollection;

        public LfIntegrationRibbonWrapper(ILfRibbonOperationCollection opCollection)
        {
            _opCollection = opCollection;
        }

        public string GetContent(object RibbonControl)
        {
            var ctl = RibbonControl as IRibbonControl;
            // The collection can hand back a shared object keyed to this id, so the operation is
            // used at once within the same callback.
            var op = GetOperation(ctl.Id);
            if (op != null)
                return op.GetContent();
            // Null from the operation is passed through as null; only a missing operation becomes
            // an empty string.
            return string.Empty;
        }

        public string GetDescription(object RibbonControl)
        {
            var ctl = RibbonControl as IRibbonControl;
            var op = GetOperation(ctl.Id);
            if (op != null)
                return op.GetDescription();
            return string.Empty;
        }

        public bool GetEnabled(object RibbonControl)
        {
            var ctl = RibbonControl as IRibbonControl;
            var op = GetOperation(ctl.Id);
            // Short-circuits, so a missing operation gives false without calling GetEnabled.
            return op != null && op.GetEnabled();
        }

        public string GetLabel(object RibbonControl)
        {
            var ctl = RibbonControl as IRibbonControl;
            var op = GetOperation(ctl.Id);
            if (op != null)
                return op.GetLabel();
            return string.Empty;
        }

        public object GetImage(object RibbonControl)
        {
            var ctl = RibbonControl as IRibbonControl;
            var op = GetOperation(ctl.Id);
            if (op != null)
                return op.GetImage();
            return null;
        }

        public string GetSupertip(object RibbonControl)
        {
            var ctl = RibbonControl as IRibbonControl;
            var op = GetOperation(ctl.Id);
            if (op != null)
                return op.GetSupertip();
            return string.Empty;
        }

        public bool GetVisible(object RibbonControl)
        {
            var ctl = RibbonControl as IRibbonControl;
            var op = GetOperation(ctl.Id);
            // A missing operation hides the control.
            return op != null && op.GetVisible();
        }

        public void Action(object RibbonControl)
        {
            var ctl = RibbonControl as IRibbonControl;
            var op = GetOperation(ctl.Id);
            // With no operation, the click is silently ignored.
            if (op != null)
                op.Action();
        }

        private ILfRibbonOperation GetOperation(string controlId)
        {
            if (_opCollection != null)
                return _opCollection.GetOperation(controlId);
            return null;
        }
    }
}
