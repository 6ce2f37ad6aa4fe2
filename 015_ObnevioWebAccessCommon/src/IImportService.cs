/*
 * Declares an internal contract that exposes only a read-only Token.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;

using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common
{
    interface IImportService
    {
        /// <summary>
        /// Token
        /// </summary>
        Token Token { get; }
    }
}
