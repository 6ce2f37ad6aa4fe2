namespace Obnevio.WebAccess.Dialogs.Pickers
{
    public partial class CasePlanPicker
    {
        public new AngularMasterDialog Master
        {
            get
            {
                return (AngularMasterDialog)base.Master;
            }
        }
    }
}
