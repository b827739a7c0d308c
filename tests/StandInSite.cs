using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BrariLor.Tests
{
    /// <summary>
    /// Starts stubs/gsi_site.py on the port of the test App.config, with the account demo / demo-pass.
    /// </summary>
    public sealed class StandInSite : IDisposable
    {
        public const string UserId = "demo";
        public const string Password = "demo-pass";
        private readonly Process _process;

        public StandInSite()
        {
            // The port comes from the test configuration's GsiDownloadUrl, so the program under
            // test reaches this server.
            var port = new Uri(ConfigurationManager.AppSettings["GsiDownloadUrl"]).Port;
            var root = AppDomain.CurrentDomain.BaseDirectory;
            // The search walks up from the output folder until it finds the stubs folder. If none
            // is found, GetDirectoryName eventually returns null and Path.Combine throws.
            while (!File.Exists(Path.Combine(root, "stubs", "gsi_site.py")))
            {
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            }
            // The process needs python3 on the PATH and runs from the folder that holds stubs.
            _process = Process.Start(new ProcessStartInfo("python3", $"stubs/gsi_site.py {port} {UserId} {Password}")
            {
                WorkingDirectory = root,
                UseShellExecute = false
            });
            // The loop polls until the port accepts a connection: up to 100 failures with 100 ms
            // sleeps, about 10 seconds. The next SocketException is not caught by the filter and
            // fails the fixture.
            for (var i = 0; ; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port)) return;
                }
                catch (SocketException) when (i < 100)
                {
                    Thread.Sleep(100);
                }
            }
        }

        public void Dispose()
        {
            // The server process is ended when the collection's tests are done.
            _process.Kill();
        }
    }

    /// <summary>
    /// Runs test bodies on one thread with a message loop, as the program's window runs its jobs.
    /// </summary>
    public static class Ui
    {
        /// <summary>
        /// The host form starts once, on first use of Ui.
        /// </summary>
        private static readonly Form Host = Start();

        private static Form Start()
        {
            Form host = null;
            // Waiting for Load ensures the form's window handle exists before any BeginInvoke is
            // made on it.
            var ready = new ManualResetEventSlim();
            var thread = new Thread(() =>
            {
                // The host is fully transparent and kept out of the taskbar, so it never shows.
                host = new Form { ShowInTaskbar = false, Opacity = 0 };
                host.Load += (s, e) => ready.Set();
                Application.Run(host);
            }) { IsBackground = true };
            // WinForms controls require a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.Wait();
            return host;
        }

        public static void Run(Func<Task> body)
        {
            var done = new TaskCompletionSource<bool>();
            // The body starts on the host's UI thread, so its awaits resume there, as they do in
            // the program's own window.
            Host.BeginInvoke(new Action(async () =>
            {
                try
                {
                    await body();
                    done.SetResult(true);
                }
                catch (Exception ex)
                {
                    done.SetException(ex);
                }
            }));
            // The test fails if the body has not finished within three minutes. An exception from
            // the body is rethrown by Wait wrapped in an AggregateException.
            Assert.True(done.Task.Wait(TimeSpan.FromMinutes(3)), "the run did not end");
        }
    }

    /// <summary>
    /// Classes marked with Collection("site") share one StandInSite instance.
    /// </summary>
    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<StandInSite>
    {
    }
}
