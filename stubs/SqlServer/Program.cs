// Stand-in for SQL Server: a small TDS server on 127.0.0.1 that System.Data.SqlClient connects to,
// and that runs the shop's T-SQL on a SQLite file through Microsoft.Data.Sqlite.
//   dotnet run --project stubs/SqlServer -- <port> <database file>
// When the database file does not exist, it is made from 004_PRINELINWeb/src/App_Data/schema.sql and seed.sql.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    static class Program
    {
        // One statement runs at a time, so SQLite never reports a busy database.
        public static readonly object DbLock = new object();
        static string connectionString;

        static int Main(string[] args)
        {
            int port;
            if (args.Length < 2 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: dotnet run --project stubs/SqlServer -- <port> <database file>");
                return 2;
            }
            string path = Path.GetFullPath(args[1]);
            connectionString = new SqliteConnectionStringBuilder { DataSource = path }.ToString();
            if (!File.Exists(path) && !CreateDatabase(path)) return 1;
            using (var db = OpenDatabase())
            using (var cmd = db.CreateCommand())
            {
                cmd.CommandText = "PRAGMA journal_mode = WAL";
                cmd.ExecuteNonQuery();
            }

            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + port + " with database " + path);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                client.NoDelay = true;
                // Each connection gets its own thread and SQLite connection, but a whole batch
                // holds Program.DbLock while it runs, so batches from different connections never
                // overlap as they can on SQL Server.
                var thread = new Thread(() => new TdsSession(client).Run());
                thread.IsBackground = true;
                thread.Start();
            }
        }

        public static SqliteConnection OpenDatabase()
        {
            var db = new SqliteConnection(connectionString);
            db.Open();
            return db;
        }

        static bool CreateDatabase(string path)
        {
            string dir = FindAppData(Directory.GetCurrentDirectory()) ?? FindAppData(AppContext.BaseDirectory);
            if (dir == null)
            {
                Console.Error.WriteLine("warning: 004_PRINELINWeb/src/App_Data not found; starting with an empty database");
                return true;
            }
            try
            {
                using (var db = OpenDatabase())
                {
                    foreach (string name in new[] { "schema.sql", "seed.sql" })
                    {
                        string file = Path.Combine(dir, name);
                        if (!File.Exists(file)) { Console.Error.WriteLine("warning: " + file + " not found"); continue; }
                        new Executor(db, null, new TokenWriter(), false).RunBatch(File.ReadAllText(file));
                        Console.WriteLine("ran " + file);
                    }
                }
                return true;
            }
            catch (Exception ex) when (ex is SqliteException || ex is TSqlException)
            {
                Console.Error.WriteLine("could not create the database: " + ex.Message);
                SqliteConnection.ClearAllPools();
                File.Delete(path);
                return false;
            }
        }

        static string FindAppData(string start)
        {
            for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
            {
                string p = Path.Combine(d.FullName, "004_PRINELINWeb", "src", "App_Data");
                if (Directory.Exists(p)) return p;
            }
            return null;
        }
    }
}
