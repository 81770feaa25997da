// Stands in for SQL Server: the program. Listens on <port> of this machine (127.0.0.1 and the machine name) for TDS clients and keeps
// its databases as SQLite files in the data folder.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServerStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 14330;
            string data = "sqlserver-data", login = "sa", password = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--data": data = args[i + 1]; break;
                    case "--login": login = args[i + 1]; break;
                    case "--password": password = args[i + 1]; break;
                }
            }
            if (password == null)
            {
                Console.Error.WriteLine("usage: SqlServerStandIn.exe --port 14330 --data <folder> --login <name> --password <pw>");
                return 2;
            }
            var server = new Server(data, login, password);
            var listener = new TcpListener(IPAddress.Any, port);
            listener.Start();
            Console.WriteLine($"SQL Server stand-in listening on port {port}, data in {server.DataFolder}");
            while (true)
            {
                var client = listener.AcceptTcpClient();
                client.NoDelay = true;
                var session = new Session(server, client);
                new Thread(session.Run) { IsBackground = true }.Start();
            }
        }
    }
}
