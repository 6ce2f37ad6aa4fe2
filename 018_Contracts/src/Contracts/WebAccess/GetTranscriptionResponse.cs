/*
 * Models a transcription: a Transcript holds Word entries, each with text, start and end times and
 * confidence kept as strings, plus the full text, user, modified and version.
 */
using System.Runtime.CompilerServices;

namespace Contracts.WebAccess
{
    public class Word
    {
        public string word;
        public string start_time; 
        public string end_time; 
        public string confidence; 
    }

    public class Transcript
    {   
        public Word[] words;
        public string transcription; 
        public string user;
        public string modified;
        public string version;  
    }

    public class TrimmedTranscript
    {
        public string transcription;

        /// <summary>
        /// Copies only the transcription text; a null transcript throws NullReferenceException when
        /// its field is read.
        /// </summary>
        public TrimmedTranscript(Transcript transcript)
        {
            this.transcription = transcript.transcription;
        }
    }
}
