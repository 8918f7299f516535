/*
 * Runs the update server script on a free port and waits for its first output line as a sign it is
 * listening. It then routes NewVer's web request to that server by swapping the process-wide
 * default proxy. The proxy is restored and the server killed even when the assertion fails.
 */
using System.Diagnostics;
using System.IO;
using System.Net;
using BralaRia.ClassManager.BLL;
using Xunit;

[Collection("db")]
public class NewVerTests
{
    [Fact]
    public void NewVerReadsTheUpdateServerThroughTheProxy()
    {
        int port = SqlServerFixture.FreePort();
        Process server = Process.Start(new ProcessStartInfo("python3", SqlServerFixture.Root + "/stubs/updates/server.py " + port) { UseShellExecute = false, RedirectStandardOutput = true });
        IWebProxy proxy = WebRequest.DefaultWebProxy;
        try
        {
            server.StandardOutput.ReadLine();
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
            Assert.Equal(File.ReadAllText(SqlServerFixture.Root + "/stubs/updates/version.txt"), new wap_signin_BLL("ralnedexWAP_Check").NewVer());
        }
        finally
        {
            WebRequest.DefaultWebProxy = proxy;
            server.Kill();
            server.WaitForExit();
        }
    }
}
