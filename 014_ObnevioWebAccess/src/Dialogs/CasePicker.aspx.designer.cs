namespace Obnevio.WebAccess.Dialogs
{
    public partial class CasePicker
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
