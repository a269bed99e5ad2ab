// Stand-in for the sync server (stubs/SyncServer): the command line.
using System;
using System.IO;
using System.Threading;

namespace SyncServer
{
    /// <summary>
    /// SyncServer --port PORT [--data FOLDER] [--store FILE] [--reset] [--quiet]
    /// <list type="bullet">
    /// <item>--port: the port on 127.0.0.1 (0 picks a free one); required.</item>
    /// <item>--data: the folder with the *.sql files (and files/ to send to devices); default the
    /// data folder beside SyncServer.csproj.</item>
    /// <item>--store: the SQLite store; default SyncServer/store.db in the temp folder. Files
    /// sent by devices go to received/ beside it.</item>
    /// <item>--reset: build the store anew from the data folder even when it is up to date.</item>
    /// </list>
    /// Runs until Ctrl+C (or SIGTERM).
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            int? port = null;
            string data = null;
            string store = null;
            bool reset = false;
            bool quiet = false;
            for (int i = 0; i < args.Length; i++)
            {
                string arg = args[i];
                string next = i + 1 < args.Length ? args[i + 1] : null;
                switch (arg)
                {
                    case "--port":
                        int value;
                        if (next == null || !int.TryParse(next, out value) || value < 0 || value > 65535)
                            return Usage("--port needs a number from 0 to 65535");
                        port = value;
                        i++;
                        break;
                    case "--data":
                        if (next == null)
                            return Usage("--data needs a folder");
                        data = next;
                        i++;
                        break;
                    case "--store":
                        if (next == null)
                            return Usage("--store needs a file");
                        store = next;
                        i++;
                        break;
                    case "--reset":
                        reset = true;
                        break;
                    case "--quiet":
                        quiet = true;
                        break;
                    case "-h":
                    case "--help":
                        return Usage(null);
                    default:
                        return Usage("Unknown argument " + arg);
                }
            }
            if (!port.HasValue)
                return Usage("--port is required");
            data = data ?? DefaultDataFolder();
            store = store ?? Path.Combine(Path.GetTempPath(), "SyncServer", "store.db");
            if (!Directory.Exists(data))
                return Usage("No data folder " + data);

            using (HiveSyncServer server = new HiveSyncServer(data, store, reset))
            {
                if (!quiet)
                    server.Log = line => Console.WriteLine(DateTime.Now.ToString("HH:mm:ss ") + line);
                server.Start(port.Value);
                Console.WriteLine("Sync server stand-in listening on {0}", server.Url);
                Console.WriteLine("  data:  {0}", server.Store.DataFolder);
                Console.WriteLine("  store: {0}{1}", server.Store.StorePath, server.Store.Rebuilt ? " (built from the data folder)" : string.Empty);
                Console.WriteLine("  tables served: {0}", server.Store.GetTables().Count);
                Console.Out.Flush();

                ManualResetEvent stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) =>
                {
                    e.Cancel = true;
                    stop.Set();
                };
                AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
                stop.WaitOne();
                Console.WriteLine("Stopping");
            }
            return 0;
        }

        /// <summary>
        /// The data folder beside SyncServer.csproj, found from the program's folder upwards; else
        /// data/ in the program's folder.
        /// </summary>
        private static string DefaultDataFolder()
        {
            DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (dir != null)
            {
                if (File.Exists(Path.Combine(dir.FullName, "SyncServer.csproj")))
                    return Path.Combine(dir.FullName, "data");
                dir = dir.Parent;
            }
            return Path.Combine(AppContext.BaseDirectory, "data");
        }

        private static int Usage(string error)
        {
            if (error != null)
                Console.Error.WriteLine(error);
            Console.Error.WriteLine("Usage: SyncServer --port PORT [--data FOLDER] [--store FILE] [--reset] [--quiet]");
            return error == null ? 0 : 2;
        }
    }
}
