using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

namespace MelmeVex.Tests
{
    /// <summary>
    /// The app as a user runs it: the headless host (stubs/FormsHost) against a content server on a
    /// loopback port, typed commands on its input, the shown page read from its output.
    /// </summary>
    public sealed class AppSession : IDisposable
    {
        private readonly Process process;
        private readonly StringBuilder output = new StringBuilder();
        private int mark;

        public AppSession(int port, string dataHome, string args = "")
        {
            var built = AppContext.BaseDirectory.Replace(Path.Combine("tests", "MelmeVex.Tests"), Path.Combine("stubs", "FormsHost"));
            var start = new ProcessStartInfo("dotnet", $"\"{Path.Combine(built, "FormsHost.dll")}\" --server http://127.0.0.1:{port} --culture en-US {args}")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false
            };
            start.Environment["XDG_DATA_HOME"] = dataHome;
            process = Process.Start(start);
            process.OutputDataReceived += (sender, e) => { lock (output) output.AppendLine(e.Data); };
            process.ErrorDataReceived += (sender, e) => { lock (output) output.AppendLine(e.Data); };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
        }

        public static string NewDataHome() => Path.Combine(Path.GetTempPath(), "melmevex-app-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Waits until the output since the last command holds the text; returns that output.
        /// </summary>
        public string WaitFor(string text, int seconds = 20)
        {
            var until = DateTime.UtcNow.AddSeconds(seconds);
            while (true)
            {
                string since;
                lock (output) since = output.ToString(mark, output.Length - mark);
                if (since.Contains(text))
                {
                    // The rest of the page follows in the same burst.
                    Thread.Sleep(200);
                    lock (output) return output.ToString(mark, output.Length - mark);
                }
                if (DateTime.UtcNow > until || process.HasExited)
                    throw new TimeoutException($"'{text}' not shown; output since the last command:\n{since}");
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Types a command and waits for the page shown after it to hold the text.
        /// </summary>
        public string Do(string command, string expected, int seconds = 20)
        {
            lock (output) mark = output.Length;
            process.StandardInput.WriteLine(command);
            WaitFor("> " + command, seconds);
            lock (output) mark = output.ToString().IndexOf("> " + command, mark) + command.Length + 2;
            return WaitFor(expected, seconds);
        }

        /// <summary>
        /// Shows the page again until it holds the text: for what the app loads after it settled.
        /// </summary>
        public string Poll(string expected, string absent = null, int seconds = 20)
        {
            var until = DateTime.UtcNow.AddSeconds(seconds);
            while (true)
            {
                var shown = Do("show", "== ");
                if (shown.Contains(expected) && (absent == null || !shown.Contains(absent)))
                    return shown;
                if (DateTime.UtcNow > until)
                    throw new TimeoutException($"'{expected}' not shown; last page:\n{shown}");
                Thread.Sleep(300);
            }
        }

        public bool Ended(int seconds = 20) => process.WaitForExit(seconds * 1000);

        /// <summary>Quits the app; true when it ended without a crash.</summary>
        public bool Quit(int seconds = 20)
        {
            process.StandardInput.WriteLine("quit");
            return Ended(seconds) && process.ExitCode == 0;
        }

        public void Dispose()
        {
            if (!process.HasExited)
            {
                process.Kill();
                process.WaitForExit();
            }
        }
    }
}
