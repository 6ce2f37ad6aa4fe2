/*
 * An empty public class whose only constructor takes no arguments and does nothing.
 */
namespace Obnevio.WebAccess.Resources
{
    public class Placeholder
    {
        public Placeholder()
        {
            
        }
    }
}
