namespace Obnevio.WebAccess.Dialogs
{
    public partial class FilterCase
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
