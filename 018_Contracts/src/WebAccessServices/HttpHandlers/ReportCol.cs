/*
 * Serializable report column with a code and boolean aggregate flags.
 */
using System;
using System.Collections.Generic;

namespace WebAccessServices.HttpHandlers
{
    [Serializable]
    public class ReportCol
    {
        public string Code;
        public Dictionary<string, bool> aggregate;
    };
}
