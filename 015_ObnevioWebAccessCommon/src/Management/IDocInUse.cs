/*
 * Declares listing locked documents, counting locked and checked-out documents, and releasing
 * locks or undoing checkouts by entry id.
 */
using System;

using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common.Management
{
    public interface IDocInUse
    {
        LockedDoc[] GetLockedDocListing();

        Int32 GetCheckedOutDocCount();

        Int32 GetLockedDocCount();

        void ReleaseLocks(Int32[] entryID);

        void UndoCheckout(Int32[] entryID);
    }
}
