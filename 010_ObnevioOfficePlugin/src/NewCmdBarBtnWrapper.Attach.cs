using Microsoft.Office.Core;

namespace Obnevio.OfficePlugin
{
    /// <summary>
    /// Puts the wrapper's entry on a command bar: a button whose click runs the operation, or a
    /// popup whose controls are returned for the entries under it.
    /// </summary>
    public sealed partial class NewCmdBarBtnWrapper
    {
        public void Attach(CommandBarControls cmdBarCtrls, int id, object param, object idBefore, MsoButtonStyle style)
        {
            var button = (CommandBarButton)cmdBarCtrls.Add(MsoControlType.msoControlButton, id, param, idBefore, true);
            button.Tag = controlId;
            button.Caption = Caption;
            button.Style = style;
            button.Enabled = Enable;
            button.Visible = Visible;
            clickEventHandler = new _CommandBarButtonEvents_ClickEventHandler(CmdBtnClick);
            button.Click += clickEventHandler;
            cmdBarCtrl = button;
        }

        public void AttachBeginGroup(CommandBarControls cmdBarCtrls, int id, object param, object idBefore, MsoButtonStyle style)
        {
            Attach(cmdBarCtrls, id, param, idBefore, style);
            cmdBarCtrl.BeginGroup = true;
        }

        public CommandBarControls AttachPopup(CommandBarControls cmdBarCtrls, int id, object param, object idBefore)
        {
            var popup = cmdBarCtrls.Add(MsoControlType.msoControlPopup, id, param, idBefore, true) as CommandBarPopup;
            if (popup == null)
            {
                return null;
            }
            popup.Tag = controlId;
            popup.Caption = Caption;
            popup.Visible = Visible;
            cmdBarCtrl = popup;
            return popup.Controls;
        }

        public CommandBarControls AttachPopupBeginGroup(CommandBarControls cmdBarCtrls, int id, object param, object idBefore)
        {
            var controls = AttachPopup(cmdBarCtrls, id, param, idBefore);
            if (cmdBarCtrl != null)
            {
                cmdBarCtrl.BeginGroup = true;
            }
            return controls;
        }
    }
}
