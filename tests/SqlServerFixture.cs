using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the SQL Server stand-in on a free port with the schema and the seed, points the
/// connection string at it (before anything reads it), and ends it by pid.
/// </summary>
public class SqlServerFixture : IDisposable
{
    public static readonly string Root = FindRoot();
    private readonly Process server;
    private readonly string db;
    private readonly string web;

    public SqlServerFixture()
    {
        int port = FreePort();
        db = Path.Combine(Path.GetTempPath(), "signin-test-" + port + ".db");
        File.Delete(db);
        server = StartServer(port, db);
        // System.Web reads its settings as the host gives them: the web root's web.config, here with this port
        web = Path.Combine(Path.GetTempPath(), "signin-test-" + port);
        Directory.CreateDirectory(web);
        File.WriteAllText(Path.Combine(web, "web.config"), File.ReadAllText(Root + "/src/SigninWeb/web.config").Replace("127.0.0.1,14330", "127.0.0.1," + port));
        // These keys must be set before anything reads the settings, so the copied web.config with
        // this port is the one used.
        AppDomain.CurrentDomain.SetData(".:!MonoAspNetHostedApp!:.", "yes");
        AppDomain.CurrentDomain.SetData(".appPath", web + "/");
        AppDomain.CurrentDomain.SetData(".appVPath", "/");
    }

    public static Process StartServer(int port, string db)
    {
        Process p = Process.Start(new ProcessStartInfo("python3", string.Join(" ", Root + "/stubs/sqlserver/tds.py", port, db, Root + "/src/SigninWeb/App_Data/schema.sql", Root + "/stubs/sqlserver/seed.sql"))
        {
            UseShellExecute = false,
            RedirectStandardOutput = true,
        });
        p.StandardOutput.ReadLine();
        return p;
    }

    public static int FreePort()
    {
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        // Stopping the listener frees the port the OS chose, so the caller can bind it.
        l.Stop();
        return port;
    }

    private static string FindRoot()
    {
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        while (!Directory.Exists(Path.Combine(dir, "stubs")))
        {
            // BaseDirectory ends in '/', and GetDirectoryName of a path with a trailing slash
            // would return that same folder.
            dir = Path.GetDirectoryName(dir.TrimEnd('/'));
        }
        return dir;
    }

    public void Dispose()
    {
        server.Kill();
        server.WaitForExit();
        File.Delete(db);
        Directory.Delete(web, true);
    }
}

[CollectionDefinition("db")]
public class DbCollection : ICollectionFixture<SqlServerFixture>
{
}
