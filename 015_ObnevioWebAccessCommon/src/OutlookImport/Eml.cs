using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Obnevio.WebAccess.Common.OutlookImport
{
    sealed class Eml : IEmail, IDisposable
    {
        public int AttachmentCount
        {
            get { return Attachments.Count(); }
        }

        public List<IGenericAttachment> Attachments
        {
            // Builds a new list on every access; the indexes match the order attachments are
            // counted in Save.
            get { return ( Parts.Where( att => att.IsAttachment ).Cast<IGenericAttachment>().ToList() ); }
        }

        public string Subject { get; set; }

        public IEnumerable<string> To
        {
            // To yields display names, while the CC and BCC arrays yield e-mail addresses.
            get { return ( Recipients.Where( recip => recip.Type == RecipientType.To ).Select( addr => addr.DisplayName ) ); }
        }

        public string[] BCCEmailAddress
        {
            get { return( Recipients.Where( recip => ( recip.Type == RecipientType.BCC ) ).Select( recip => recip.Email ).ToArray() ); }
        }

        public string[] CCEmailAddress
        {
            get { return ( Recipients.Where( recip => ( recip.Type == RecipientType.CC ) ).Select( recip => recip.Email ).ToArray() ); }
        }

        public string From { get; set; }

        public string FromEmail { get; set; }

        public string ReceivedByEmail { get; set; }

        public IEnumerable<IRecipient> Recipients { get; set; }

        public string RecipientsBCC { get { return ( string.Join( ", ", BCCEmailAddress ) ); } }

        public string RecipientsCC { get { return ( string.Join( ", ", CCEmailAddress ) ); } }

        public DateTime TimeReceived { get; set; }

        public DateTime TimeSent { get; set; }

        public string XPriority { get; set; }

        internal readonly List<EmailHeader> Headers = new List<EmailHeader>();
        public readonly List<MailPart> Parts = new List<MailPart>();

        public Eml()
        {
            Recipients = new List<IRecipient>();
        }

        /// <summary>
        /// Saves eml to a file named path.
        /// </summary>
        /// <param name="path"> Output file name</param>
        public void Save( string path )
        {
            using( FileStream output = File.Create( path ) )
            {
                Save( output, false, null );
            }
        }

        /// <summary>
        /// Saves the contents of Eml to an output stream. The output will be written in mail format, as expected
        /// by mail clients.
        /// </summary>
        /// <param name="fs">Output destination</param>
        /// <param name="bNeedsAttachDelete">Need to handle attachments</param>
        /// <param name="bLeaveInMessageArr">Which attachments to leave and which to delete</param>
        public void Save( Stream fs, bool bNeedsAttachDelete, bool[] bLeaveInMessageArr )
        {
            // Disposing the writer also closes the caller's stream.
            using( StreamWriter output = new StreamWriter( fs ) )
            {
                // Headers are written from their original source lines, so edits to Name or values
                // are not saved.
                foreach( EmailHeader header in Headers )
                {
                    foreach( string line in header.SourceLines )
                    {
                        output.WriteLine( line );
                    }
                }

                // The blank line separates the header block from the body, as the mail format
                // requires.
                output.WriteLine( "" );

                // Counts attachments only, so array index n refers to the n-th attachment, not the
                // n-th part.
                int numAttace = 0;
                foreach( MailPart part in Parts )
                {
                    bool bWriteAttacment = true; // not an attachment
                    if( part.IsAttachment ) //if it is an Attachment
                    {
                        // Attachments beyond the array's length, or all attachments when deletion
                        // is off or the array is null, are kept.
                        if( bNeedsAttachDelete && bLeaveInMessageArr != null && numAttace < bLeaveInMessageArr.Length ) //if this is not "delete" class
                        {
                            bWriteAttacment = bLeaveInMessageArr[numAttace];
                        }
                        numAttace++;
                    }

                    if( bWriteAttacment ) //only write what is necessary
                    {
                        foreach( string line in part.SourceLines )
                        {
                            output.WriteLine( line );
                        }
                    }
                }
            }
        }

        public void Dispose() { }

        /// <summary>The first plain text part that is no attachment; the whole body of a mail of one part.</summary>
        public string BodyText
        {
            get
            {
                if( Parts.Count == 1 && Parts[0].Headers.Count == 0 )
                {
                    return string.Join( "\r\n", Parts[0].SourceLines ).TrimEnd();
                }
                foreach( MailPart part in Parts )
                {
                    if( part.Headers.Count > 0 && !part.IsAttachment && part.ContentType.StartsWith( "text/plain", StringComparison.OrdinalIgnoreCase ) )
                    {
                        return Encoding.UTF8.GetString( part.GetContent() );
                    }
                }
                return "";
            }
        }
    }
}
