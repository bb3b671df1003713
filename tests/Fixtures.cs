using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Microsoft.Win32;

// stubs/sdserver.py on a free port of 127.0.0.1, with the user ola and the password hemmelig.
sealed class SdServer : IDisposable
{
    public readonly string Url;
    readonly Process server;

    public SdServer()
    {
        int port = FreePort();
        Url = "http://127.0.0.1:" + port + "/";
        server = Process.Start(new ProcessStartInfo("python3", "sdserver.py " + port + " ola hemmelig .") { UseShellExecute = false });
        for (int i = 0; i < 100; i++)
        {
            try
            {
                new TcpClient("127.0.0.1", port).Close();
                return;
            }
            catch (SocketException)
            {
                Thread.Sleep(100);
            }
        }
    }

    public static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    public void Dispose()
    {
        server.Kill();
        server.WaitForExit();
    }
}

// A command registered as the default browser (HKCR\http\shell\open\command) that records the address it gets.
sealed class RecordingBrowser : IDisposable
{
    readonly string record = Path.GetFullPath("browser.txt");

    public RecordingBrowser()
    {
        File.Delete(record);
        File.WriteAllText("browser.sh", "echo \"$1\" > \"" + record + "\"\n");
        using (var key = Registry.ClassesRoot.CreateSubKey(@"http\shell\open\command"))
        {
            key.SetValue(null, "/bin/sh \"" + Path.GetFullPath("browser.sh") + "\" \"%1\"");
        }
    }

    // The recorded address, or null when the browser was not started within a few seconds.
    public string Address()
    {
        for (int i = 0; i < 50 && !File.Exists(record); i++)
        {
            Thread.Sleep(100);
        }
        Thread.Sleep(100);
        return File.Exists(record) ? File.ReadAllText(record).Trim() : null;
    }

    public void Dispose()
    {
        Registry.ClassesRoot.DeleteSubKeyTree("http", false);
    }
}
