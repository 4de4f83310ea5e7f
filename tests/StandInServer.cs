using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using stubs;

namespace tests
{
    // One stand-in for the whole run, on a free loopback port, reached through the proxy as the
    // programs reach it under http_proxy.
    static class StandInServer
    {
        public static readonly StandIn Server = Start();

        static StandIn Start()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var server = new StandIn(port, Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
            server.Start();
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
            return server;
        }
    }
}
