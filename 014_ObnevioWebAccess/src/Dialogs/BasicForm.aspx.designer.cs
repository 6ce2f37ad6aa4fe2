namespace Obnevio.WebAccess.Dialogs
{
    public partial class BasicForm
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
