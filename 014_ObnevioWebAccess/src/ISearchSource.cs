/*
 * Declares the SearchExecuted delegate and an interface that exposes an event of that type.
 */
namespace Obnevio.WebAccess
{
    public delegate void SearchExecuted(object sender, System.EventArgs ea);

    public interface ISearchSource
    {
        event SearchExecuted OnSearchExecuted;
    }
}
