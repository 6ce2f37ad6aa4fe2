using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace Obnevio.WebAccess.Common.Scanning
{
    /// <summary>
    /// Listener for scanning services to allow logging to another location.
    /// </summary>
    internal class ScanningTraceListener : TextWriterTraceListener
    {
        #region Protected/Private Members
        /// <summary>
        /// The Number of Roughly how many events are written before rolling by default.
        /// </summary>
        private const Int32 DefaultEventCount = 1000;

        /// <summary>
        /// Realistic count of approximate writes to insure that roll progress isn't thrown off if exceptions occur.
        /// </summary>
        private Int32 approximateWrites = 0;
        #endregion

        #region public methods/members

        /// <summary>
        /// Default Constructor for ScanningTraceListner.
        /// </summary>
        public ScanningTraceListener() : base()
        {
        }

        /// <summary>
        /// Constructor for ScanningTraceListener.
        /// </summary>
        /// <param name="name">The filename to be rolled over to.</param>
        public ScanningTraceListener(String name) : base(name)
        {
            //Get Name of File
            String fileName = Path.GetFullPath(name);

            //if file is there, roll it.
            if (File.Exists(fileName))
            {
                
                // An existing log from an earlier run is archived first, so each new listener
                // starts an empty file.
                RollFile(fileName);
            }

            String pathName = Path.GetDirectoryName(fileName);
            String baseName = Path.GetFileName(fileName);
           
            //Check that Directory for the file exists.
            try
            {
                // Directory creation failures are ignored here; the base listener opens the file
                // lazily on its first write.
                if (!Directory.Exists(pathName))
                {
                    Directory.CreateDirectory(pathName);
                }
            }
            catch (System.IO.IOException) {}
        }
        
        /// <summary>
        /// Overidden To Include additional attributes to support rolling of log files.
        /// </summary>
        /// <returns>The list of attributes available for this trace listener.</returns>
        protected override String[] GetSupportedAttributes()
        {
            // The listener accepts these attributes from its trace configuration; without this
            // list the configuration system rejects them.
            return new String[]{"shouldRoll", "rollEvents", "archiveFolder", "filePattern"};
        }

        /// <summary>
        /// Tracedata write override to check if it should roll the file.
        /// </summary>
        /// <param name="eventCache">given event cache.</param>
        /// <param name="source">source causing the trace.</param>
        /// <param name="eventType">message type.</param>
        /// <param name="id">Inteder id.</param>
        /// <param name="data">object data.</param>
        public override void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, object data)
        {
            CheckAndPerformRoll();
            base.TraceData(eventCache, source, eventType, id, data);
            // The count rises only after a successful base write, so a write that throws does not
            // move the roll closer.
            approximateWrites++;
        }

        /// <summary>
        /// overriben write method to check if it should roll the file.
        /// </summary>
        /// <param name="o">object data.</param>
        public override void Write(object o)
        {
            CheckAndPerformRoll();
            base.Write(o);
            approximateWrites++;
        }

        /// <summary>
        /// Overriden write line to check if it should roll the file.
        /// </summary>
        /// <param name="message">message to be written.</param>
        public override void WriteLine(string message)
        {
            CheckAndPerformRoll();
            base.WriteLine(message);
            approximateWrites++;
        }

        /// <summary>
        /// Method that checks if it should roll and then sees if it should roll and then does it.
        /// </summary>
        protected  virtual void CheckAndPerformRoll()
        {
            // Rolling happens only when shouldRoll is exactly "1"; "true" does not enable it.
            if(Attributes.ContainsKey("shouldRoll")  && Attributes["shouldRoll"] == "1")
            {
                Int32 rollEvents = DefaultEventCount;
                if(Attributes.ContainsKey("rollEvents"))
                {
                    // A rollEvents value that does not parse, such as "many", falls back to 1000
                    // events.
                    if(!Int32.TryParse(Attributes["rollEvents"], out rollEvents))
                    {
                        rollEvents = DefaultEventCount;
                    }
                }

                if(ShouldRoll(rollEvents))
                {
                    RollFile();
                }
            }
        }

        /// <summary>
        /// Breaks current connection to the file, renames the file and opens a new file at the current file location.
        /// </summary>
        private void RollFile()
        {
            //Get Name of file
            #pragma warning disable 168, 219
            StreamWriter writer = (StreamWriter)Writer;
            // Assumes the writer is a StreamWriter over a FileStream, which holds once the base
            // listener has opened the file by name.
            String roll_file = ((FileStream)writer.BaseStream).Name;
            #pragma warning restore 168, 219
            //Close the File
            Writer.Close();

            // The writer must be closed first, because the file cannot be moved while this
            // listener still holds it open.
            RollFile(roll_file);

            //Reopen the writer
            Writer = new StreamWriter(roll_file, true, new UTF8Encoding(false), 4096);
            
        }

        /// <summary>
        /// Rolls the specified file to archive and resets the approximate number of events .
        /// </summary>
        /// <param name="file"></param>
        private void RollFile(String file)
        {
            //Determine datetime for roll.
            System.DateTime rollTime = System.DateTime.Now;
            //Get an archivename for the file given the roll time.
            String archiveName = GetArchiveName(file, rollTime);

            //Move the file to the archive name.
            MoveFile(file, archiveName, rollTime);

            //Reset approximate writes to zero.
            approximateWrites = 0;
        }

        /// <summary>
        /// Handles moving the file from file to archive.
        /// </summary>
        /// <param name="file">filename.</param>
        /// <param name="archiveName">archive name.</param>
        /// <param name="rollTime">time of the roll.</param>
        private void MoveFile(String file, String archiveName, DateTime rollTime)
        {
            try
            {
                //If we already have a file at the archive name delete it to prepare for copy.
                if(File.Exists(archiveName))
                {
                    // An earlier archive with the same name, for example two rolls within one
                    // second, is replaced.
                    File.Delete(archiveName);
                }
                //Set creattion date.
                File.SetCreationTime(file, rollTime);

                //Move file to archive title.
                File.Move(file, archiveName);
            }
            catch(System.IO.IOException)
            {
                //If an exception is thrown and if everything fails this should just rename file to something unique.
                archiveName = archiveName + System.Guid.NewGuid().ToString();
                // Last attempt under a unique name; if that fails too, the file stays where it is
                // and the reopened writer appends to it.
                try{
                    File.Move(file, archiveName);
                }
                catch(System.IO.IOException)
                {
                    //The show must go on. This debug is the messanger only not he messager.
                }
            }
        }
        
        /// <summary>
        /// Gets the archive name to use to archive given the original path and archive information.
        /// </summary>
        /// <param name="file">The original path to the file that is being archived.</param>
        /// <param name="dateTime">Datetime to determine components of the directory.</param>
        /// <returns></returns>
        private String GetArchiveName(String file, DateTime dateTime)
        {
            String directory = Path.GetDirectoryName(file);
            String fileName = Path.GetFileNameWithoutExtension(file);
            String extension = Path.GetExtension(file);

            //Archive Folder.
            String archiveFolder = @"yyyy\MMMM\dd";
            if (Attributes.ContainsKey("archiveFolder"))
            {
                archiveFolder = Attributes["archiveFolder"];
            }
            // Each part of the folder pattern is a date format, so the default gives
            // Archive\2024\March\05 for a roll on 5 March 2024.
            String[] splitArchive = archiveFolder.Split (@"\".ToCharArray());
            String fileArchive = Path.Combine(directory, "Archive");
            for (int i = 0; i < splitArchive.Length; i++)
            {
                String secondDirectory = dateTime.ToString(splitArchive[i]);
                fileArchive = Path.Combine(fileArchive, secondDirectory);
            }

            //Archive File Name
            String filePattern = @"h-mm-ss tt";
            if (Attributes.ContainsKey("filePattern"))
            {
                filePattern = Attributes["filePattern"];
            }

            // The default pattern "h-mm-ss tt" turns a roll at 14:07:09 into "2-07-09 PM", so
            // rolls twelve hours apart on the same day share a name.
            String newFileName = dateTime.ToString(filePattern);

            //Check that Archive Folder Exists, if not create.
            try
            {
                if (!Directory.Exists(fileArchive))
                {
                    Directory.CreateDirectory(fileArchive);
                }
            }
            catch (System.IO.IOException)
            {
                //If we can't create the directory for the archive just stick it in the same folder.
                fileArchive = directory;
            }

            return Path.Combine(fileArchive, newFileName + extension);
        }

        /// <summary>
        /// Checks if the file should be rolled or not.
        /// </summary>
        /// <param name="rollEvents"></param>
        /// <returns></returns>
        private Boolean ShouldRoll(Int32 rollEvents)
        {
            // Strictly greater, so with 1000 events the roll happens before the 1002nd write.
            return (approximateWrites > rollEvents);
        }
        #endregion
    }
}
