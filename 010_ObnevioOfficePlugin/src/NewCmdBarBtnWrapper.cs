using Microsoft.Office.Core;
using System;
using Task = System.Threading.Tasks.Task;
using System.Runtime.InteropServices;

namespace Obnevio.OfficePlugin
{
    // This wrapper class can be used when every activity bar has the same context menu structure.
    // If different activity bars use exact same id for different operation, caption string and state, you need to add
    // new wrappers for them.
    [CLSCompliant(false)]
    public sealed partial class NewCmdBarBtnWrapper : IDisposable
    {
        string controlId = String.Empty;
        CommandBarControl cmdBarCtrl = null;
        _CommandBarButtonEvents_ClickEventHandler clickEventHandler = null;
        IMenuOperation operation = null;

        public string ControlId
        {
            get { return controlId; }
        }

        public string Caption
        {
            get { return operation.GetLabel(controlId); }
        }

        public bool Enable
        {
            get { return operation.GetEnabled(controlId); }
        }

        public bool Visible
        {
            get { return operation.GetVisible(controlId); }
        }

        public NewCmdBarBtnWrapper(IMenuOperation operation, string controlId)
        {
            this.operation = operation;
            this.controlId = controlId;
        }

        /// <summary>
        /// Runs the operation only if an earlier handler has not already cancelled the default
        /// action. It then sets cancelDefault so Office does not also run its built-in command for
        /// this control.
        /// </summary>
        void CmdBtnClick(CommandBarButton ctrl, ref bool cancelDefault)
        {
            if (cancelDefault)
            {
                return;
            }

            operation.Action(controlId);
            cancelDefault = true;
        }

        /// <summary>
        /// Uses the icon-only button style as the default.
        /// </summary>
        public void Attach(CommandBarControls cmdBarCtrls, int id, object param, object idBefore)
        {
            Attach(cmdBarCtrls, id, param, idBefore, MsoButtonStyle.msoButtonIcon);
        }

        public void Dispose()
        {
            if (cmdBarCtrl != null)
            {
                CommandBarButton btn = cmdBarCtrl as CommandBarButton;
                if (btn != null)
                {
                    // Office buttons raise events through COM connection points, so the handler
                    // has to be removed through ComAwareEventInfo rather than a plain event
                    // unsubscribe.
                    var eventInfo = new ComAwareEventInfo(typeof(_CommandBarButtonEvents_Event), "Click");
                    eventInfo.RemoveEventHandler(btn, clickEventHandler);
                }

                cmdBarCtrl = null;
                clickEventHandler = null;
            }

            // After Dispose, Caption, Enable and Visible would throw because operation is null, so
            // the wrapper must not be reused.
            operation = null;

            // This object will be cleaned up by the Dispose method.
            // Therefore, you should call GC.SuppressFinalize to
            // take this object off the finalization queue
            // and prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }
    }
}
