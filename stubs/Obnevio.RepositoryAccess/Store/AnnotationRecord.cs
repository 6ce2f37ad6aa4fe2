// Stand-in for the repository server's annotation table: one annotation of a page, with its appearance values.
using System;
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess.Store
{
    internal class AnnotationRecord
    {
        public int Id;
        public int EntryId;
        public int PageId;
        public AnnotationType Kind;
        public string CreatorSid;
        public DateTime Created;
        public DateTime Modified;
        public string Comment = "";
        public bool IsPrivate;
        public bool Protected;
        public int ZOrder;
        public int AccessType;
        /// <summary>The SIDs the access list names.</summary>
        public List<string> Trustees = new List<string>();
        /// <summary>The kind's values by name (colors, line style, opacity, text, stamp id, …), as invariant text.</summary>
        public Dictionary<string, string> Values = new Dictionary<string, string>();
        /// <summary>Rectangles as top, left, bottom, right in page image pixels.</summary>
        public List<int[]> Rectangles = new List<int[]>();
        /// <summary>Points as x, y; an empty array is a break between strokes.</summary>
        public List<int[]> Points = new List<int[]>();
        /// <summary>The image of a bitmap or stamp, or the attached file.</summary>
        public byte[] Data;
        public byte[] Icon;
        /// <summary>Earlier texts of a sticky note kept with history: user, UTC time (round-trip format), text.</summary>
        public List<string[]> History = new List<string[]>();
    }
}
