using System;

namespace Web.Util
{
    /// <summary>
    /// Token is an XML token encapsulation class
    /// </summary>
    internal enum TokenType
    {
        /// <summary>
        /// Explicit values keep each token kind's number fixed if members are reordered.
        /// </summary>
        Text = 0,
        StartTag = 1,
        EndTag = 2,
        CloseTag = 3,
        SelfCloseTag = 4,
        Attribute = 5,
    }

}
