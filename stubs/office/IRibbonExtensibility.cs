// Stand-in for the Office object library (office.dll): the interface Office asks for the ribbon markup.
namespace Microsoft.Office.Core
{
    public interface IRibbonExtensibility
    {
        string GetCustomUI(string RibbonID);
    }
}
