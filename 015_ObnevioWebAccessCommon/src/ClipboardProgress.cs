/*
 * Groups three storage cells that hold a clipboard operation's state, error message and percent.
 */
using Obnevio.WebAccess.WebStorage;

namespace Obnevio.WebAccess.Common {
    public class ClipboardProgress {
        public IStorageCell<ClipboardState> statusCell;
        public IStorageCell<string> errorMsgCell;
        public IStorageCell<int> percentCell;
    }
}
