/*
 * Starts the content server stub with dotnet from the build folder beside the tests, blocks until
 * it prints a line holding "listening", and keeps every output line in Output for tests to search.
 * A given port lets a server join an app already started on it; 0 picks a free one.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace MelmeVex.Tests
{
    /// <summary>
    /// The content server stand-in (stubs/ContentServer) running on a free loopback port.
    /// </summary>
    public sealed class ContentServerProcess : IDisposable
    {
        private readonly Process process;

        public ContentServerProcess(int eventInSeconds = 120, int port = 0)
        {
            Port = port == 0 ? LoopbackServer.FreePort() : port;
            process = Process.Start(new ProcessStartInfo("dotnet",
                $"\"{Path.Combine(AppContext.BaseDirectory.Replace(Path.Combine("tests", "MelmeVex.Tests"), Path.Combine("stubs", "ContentServer")), "ContentServer.dll")}\" --port {Port} --event-in {eventInSeconds}")
            {
                RedirectStandardOutput = true,
                UseShellExecute = false
            });
            // Set from the output handler's thread; the constructor gives up after 20 seconds.
            var listening = new System.Threading.ManualResetEventSlim();
            process.OutputDataReceived += (sender, e) =>
            {
                // A null line marks the end of the stream.
                if (e.Data == null) return;
                lock (Output) Output.Add(e.Data);
                if (e.Data.Contains("listening")) listening.Set();
            };
            process.BeginOutputReadLine();
            if (!listening.Wait(20000))
                throw new InvalidOperationException("content server did not start");
        }

        public int Port { get; }

        public List<string> Output { get; } = new List<string>();

        public void Dispose()
        {
            if (!process.HasExited)
                process.Kill();
            // The parameterless wait also lets the asynchronous output reading finish, so Output
            // is complete afterwards.
            process.WaitForExit();
        }
    }
}
