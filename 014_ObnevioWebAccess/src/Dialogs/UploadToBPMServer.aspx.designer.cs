namespace Obnevio.WebAccess.Dialogs
{
    public partial class UploadToBPMServer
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
