/*
 * Describes one share: its id, files, recipient, sender and sender SID, creation and expiration
 * times, and a numeric status code.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Obnevio.WebAccess.Common.FileShare.DataObjects
{
    internal class TokenDisplayInfo
    {
        public string ShareId;
        public List<ShareFileData> Files;
        public string Recipient;
        public DateTimeOffset CreationTime;
        public string Sender;
        public string SenderSid;
        public DateTimeOffset Expiration;
        public int Status;
    }
}
