/*
 * Runs xUnit checks on the MIVOTEC entry points: arithmetic and string returns first, then
 * GetMIVOTEC against a local pyftpdlib server that the Ftp fixture starts once for the FtpTests
 * class and points the library at through an environment variable.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Runtime.InteropServices;
using Xunit;

public class Tests
{
    [Fact]
    public void AddReturnsSum()
    {
        Assert.Equal(5, MIVOTEC.MIVOTEC.Add(2, 3));
    }

    [Fact]
    public unsafe void TestStringsReadAbcdefg()
    {
        Assert.Equal("abcdefg", MIVOTEC.MIVOTEC.TestString());
        char* p = MIVOTEC.MIVOTEC.TestString2();
        Assert.Equal("abcdefg", new string(p));
        // TestString2 hands back unmanaged memory that the caller must free, unlike TestString's
        // managed string.
        Marshal.FreeHGlobal((IntPtr)p);
    }
}

public class Ftp : IDisposable
{
    /// <summary>
    /// Static, so tests can write files straight into the directory the server exposes.
    /// </summary>
    public static string Dir = Directory.CreateTempSubdirectory().FullName;
    Process server;

    public Ftp()
    {
        // Port 0 lets the OS choose a free port; stopping the listener releases it for the server.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        server = Process.Start("/usr/bin/python3", $"-m pyftpdlib -i 127.0.0.1 -p {port} -d {Dir} -u FTP_USER_PLACEHOLDER -P FTP_PASSWORD_PLACEHOLDER");
        // Retries every 100 ms; once the server has exited, the filter fails and the
        // SocketException propagates.
        while (true)
        {
            try { new TcpClient("127.0.0.1", port).Dispose(); break; }
            catch (SocketException) when (!server.HasExited) { Thread.Sleep(100); }
        }
        Environment.SetEnvironmentVariable("MIVOTEC_FTP_URL", $"ftp://127.0.0.1:{port}/");
    }

    public void Dispose()
    {
        server.Kill();
        Directory.Delete(Dir, true);
    }
}

public class FtpTests : IClassFixture<Ftp>
{
    [Fact]
    public unsafe void GetMIVOTECReturnsTextAfterSecondComma()
    {
        // From "a,b,c,d\n", everything after the second comma, "c,d\n", is expected back.
        File.WriteAllText(Path.Combine(Ftp.Dir, "T_actuelexec.txt"), "a,b,c,d\n");
        char* p = MIVOTEC.MIVOTEC.GetMIVOTEC("T");
        Assert.Equal("c,d\n", new string(p));
        Marshal.FreeHGlobal((IntPtr)p);
    }

    [Fact]
    public unsafe void GetMIVOTECReturnsNullWithFewerThanTwoCommas()
    {
        File.WriteAllText(Path.Combine(Ftp.Dir, "U_actuelexec.txt"), "a,b");
        Assert.True(MIVOTEC.MIVOTEC.GetMIVOTEC("U") == null);
    }
}
