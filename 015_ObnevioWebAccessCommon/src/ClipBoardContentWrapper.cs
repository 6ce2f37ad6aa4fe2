/*
 * Copies a ClipboardContents' command, item array and type into public fields; items refers to the
 * same array as the source.
 */
using Newtonsoft.Json;
using System.Web.Script.Serialization;

namespace Obnevio.WebAccess.Common
{
    public class ClipBoardContentWrapper
    {
        public ClipBoardContentWrapper(ClipboardContents cc)
        {
            this.command = cc.command;
            this.items = cc.items;
            this.type = cc.type;
        }
        public ClipboardCommand command;
        public object[] items;
        public ClipboardItemType type;
    }
}
