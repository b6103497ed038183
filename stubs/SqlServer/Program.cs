// Stand-in for SQL Server, used because no SQL Server runs here: starts the TDS server from the command line.
using System;
using System.IO;
using System.Threading;

namespace SqlServerStandIn
{
    /// <summary>
    /// mono SqlServerStandIn.exe [dataFile] [port]; the port defaults to SQLSERVER_STANDIN_PORT or 14330.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            string dataFile = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sqlserver.xml");
            string portText = args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable("SQLSERVER_STANDIN_PORT");
            int port = string.IsNullOrEmpty(portText) ? 14330 : int.Parse(portText);
            var server = new TdsServer(dataFile, port) { Log = TextWriter.Synchronized(Console.Out) };
            server.Start();
            Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{port}, data {Path.GetFullPath(dataFile)}");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
