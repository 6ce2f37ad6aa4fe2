// Stand-in for the BPM server client SDK: an item that names its business entity model.
using System;

namespace Obnevio.BPM.CaseManagement
{
    public interface IHasEntityModel
    {
        Guid ModelId { get; }
    }
}
