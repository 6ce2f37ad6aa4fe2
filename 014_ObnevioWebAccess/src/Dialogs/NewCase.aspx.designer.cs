namespace Obnevio.WebAccess.Dialogs
{
    public partial class NewCase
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
