// Stand-in for the licence/directory server: starts LicenseServer on 127.0.0.1 with the directory of a JSON file.
using System;
using System.IO;

namespace LicenseServer
{
    public static class Program
    {
        /// <summary>
        /// Arguments: --port N (default 5048) and --data FILE (default directory.json beside the
        /// program).
        /// </summary>
        public static int Main(string[] args)
        {
            int port = 5048;
            string dataFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "directory.json");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port")
                    port = int.Parse(args[i + 1]);
                else if (args[i] == "--data")
                    dataFile = args[i + 1];
                else
                {
                    Console.Error.WriteLine("usage: LicenseServer.exe [--port N] [--data FILE]");
                    return 2;
                }
            }

            var server = new LicenseServer(DirectoryStore.Load(dataFile), port);
            Console.WriteLine("Licence/directory stand-in listening on http://127.0.0.1:" + port + "/");
            server.Run();
            return 0;
        }
    }
}
