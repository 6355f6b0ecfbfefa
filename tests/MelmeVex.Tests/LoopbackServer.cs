using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace MelmeVex.Tests
{
    /// <summary>
    /// A one-handler HTTP server on a free loopback port that records the requests it gets.
    /// </summary>
    public sealed class LoopbackServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        public LoopbackServer(Func<HttpListenerRequest, string, (int status, string body)> handler)
        {
            Port = FreePort();
            listener.Prefixes.Add($"http://127.0.0.1:{Port}/");
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = await listener.GetContextAsync(); } catch { return; }
                    var body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    // A request with a body is recorded as its path and query, a space and the
                    // body, e.g. "/a?b=1 {...}"; without a body just the path and query.
                    lock (Requests) Requests.Add(context.Request.Url.PathAndQuery + (body.Length > 0 ? " " + body : ""));
                    var (status, text) = handler(context.Request, body);
                    var bytes = Encoding.UTF8.GetBytes(text);
                    context.Response.StatusCode = status;
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            });
        }

        public int Port { get; }

        public List<string> Requests { get; } = new List<string>();

        public static int FreePort()
        {
            // Port 0 lets the system pick a free port; stopping the listener at once leaves it for
            // the caller to bind.
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            var port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            return port;
        }

        public void Dispose() => listener.Close();
    }
}
