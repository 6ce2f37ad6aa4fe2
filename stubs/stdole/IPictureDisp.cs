// Stand-in for OLE Automation (stdole.dll): the picture type Office menus take as an icon.
namespace stdole
{
    public interface IPictureDisp
    {
    }
}
