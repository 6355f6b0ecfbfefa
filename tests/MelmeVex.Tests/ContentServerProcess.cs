using System;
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

        public ContentServerProcess(int eventInSeconds = 120)
        {
            Port = LoopbackServer.FreePort();
            process = Process.Start(new ProcessStartInfo("dotnet",
                $"\"{Path.Combine(AppContext.BaseDirectory, "ContentServer.dll")}\" --port {Port} --event-in {eventInSeconds}")
            {
                RedirectStandardOutput = true,
                UseShellExecute = false
            });
            var line = process.StandardOutput.ReadLine();
            if (line == null || !line.Contains("listening"))
                throw new InvalidOperationException("content server did not start: " + line);
            process.OutputDataReceived += (sender, e) => { if (e.Data != null) lock (Output) Output.Add(e.Data); };
            process.BeginOutputReadLine();
        }

        public int Port { get; }

        public System.Collections.Generic.List<string> Output { get; } = new System.Collections.Generic.List<string>();

        public void Dispose()
        {
            process.Kill();
            process.WaitForExit();
        }
    }
}
