using System;
using System.IO;

namespace Obnevio.WebAccess.Common.Imaging
{
    public partial class BitmapCache
    {
        /// <summary>
        /// Prepares the cache's folder in the temp folder at start-up: the images left there by a
        /// run of the web app that ended are deleted.
        /// </summary>
        public static void Initialize()
        {
            string folder = Path.Combine(Configuration.GetTempDirectoryPath(), "BitmapCache");
            Directory.CreateDirectory(folder);
            foreach (string file in Directory.GetFiles(folder))
            {
                try
                {
                    File.Delete(file);
                }
                catch (Exception ex)
                {
                    Logger.LogInformationalException(ex);
                }
            }
        }
    }
}
