/*
 * Declares an empty user control class with no behavior of its own.
 */
using System.Web.UI;

namespace Obnevio.WebAccess.Controls91
{
    public class BizProcControl : UserControl
    {
    }
}
