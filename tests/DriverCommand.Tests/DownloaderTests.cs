/*
 * Tests ProgressProvidableDownloader against a local HttpListener that sends seeded random bytes
 * slowly enough to report progress, cancel and pause mid-transfer. xUnit builds a new instance for
 * each test, so every test gets its own port, target path and downloader, and Dispose closes that
 * listener.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using DalneLia.Network;
using Xunit;

namespace DriverCommand.Tests
{
    public class DownloaderTests : IDisposable
    {
        /// <summary>
        /// 320 KB is exactly 40 pieces of 8192 bytes. The serve loop slices fixed 8192-byte pieces,
        /// so the size must stay a multiple of 8192 or the last AsMemory call would run past the
        /// end.
        /// </summary>
        private static readonly byte[] Content = new byte[320 * 1024];
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _url;
        /// <summary>
        /// Both the random folder and "sub" do not exist yet. The first test therefore requires the
        /// downloader to create missing directories.
        /// </summary>
        private readonly string _path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "sub", "pkg.zip");
        private readonly ProgressProvidableDownloader _downloader = new ProgressProvidableDownloader();

        /// <summary>
        /// The fixed seed gives the same bytes on every run. The static constructor fills them
        /// before any instance serves them.
        /// </summary>
        static DownloaderTests() => new Random(7).NextBytes(Content);

        public DownloaderTests()
        {
            // Binding a TcpListener to port 0 lets the system pick a free port. It is released
            // again so the HttpListener can take it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _url = $"http://127.0.0.1:{port}/";
            _listener.Prefixes.Add(_url);
            _listener.Start();
            // Serve is not awaited; it accepts requests until Dispose closes the listener.
            Task.Run(Serve);
        }

        // Serves Content in 8 KB pieces every 20 ms (about 0.8 s); any path but "/" is a 404.
        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                var context = await _listener.GetContextAsync();
                // Each request runs on its own task, so a slow transfer never blocks accepting the
                // next request.
                _ = Task.Run(async () =>
                {
                    try
                    {
                        if (context.Request.Url.AbsolutePath != "/")
                        {
                            context.Response.StatusCode = 404;
                            context.Response.Close();
                            return;
                        }
                        context.Response.ContentLength64 = Content.Length;
                        for (int offset = 0; offset < Content.Length; offset += 8192)
                        {
                            await context.Response.OutputStream.WriteAsync(Content.AsMemory(offset, 8192));
                            await Task.Delay(20);
                        }
                        context.Response.Close();
                    }
                    catch (Exception)
                    {
                        // the client went away
                    }
                });
            }
        }

        public void Dispose() => _listener.Close();

        /// <summary>
        /// SpinUntil gives up after ten seconds and returns false, so a stuck download fails the
        /// test instead of hanging it.
        /// </summary>
        private static void WaitUntil(Func<bool> condition)
        {
            Assert.True(SpinWait.SpinUntil(condition, 10000));
        }

        [Fact]
        public void Download_WritesTheFile_AndReports100OnceAtTheEnd()
        {
            var progress = new List<int>();
            _downloader.DownloadProgressChanged += progress.Add;

            _downloader.Download(_url, _path);

            Assert.Equal(Content, File.ReadAllBytes(_path));
            // Progress must end at 100, report 100 exactly once and also report at least two
            // values before it.
            Assert.Equal(100, progress[^1]);
            Assert.Single(progress, 100);
            Assert.True(progress.Count > 2);
            Assert.Equal(0, _downloader.DownloadSizeRemaining);
            Assert.True(_downloader.DownloadAverageSpeed > 0);
        }

        [Fact]
        public async Task CancelOrHttpError_ThrowWhatTheConsumerMaps_AndLeaveNoFile()
        {
            int last = 0;
            _downloader.DownloadProgressChanged += p => last = p;
            var download = Task.Run(() => _downloader.Download(_url, _path));
            // Waiting for the first progress report makes the cancel land mid-transfer.
            WaitUntil(() => last > 0);

            _downloader.CancelDownload();

            // ThrowsAnyAsync also accepts subclasses such as TaskCanceledException.
            await Assert.ThrowsAnyAsync<OperationCanceledException>(() => download);
            Assert.True(last < 100);
            // A cancelled download must leave no partial file behind.
            Assert.False(File.Exists(_path));

            // Any path but "/" gets a 404, which must surface as a WebException with ProtocolError
            // status and again leave no file.
            var error = Assert.Throws<WebException>(() => _downloader.Download(_url + "missing", _path));
            Assert.Equal(WebExceptionStatus.ProtocolError, error.Status);
            Assert.False(File.Exists(_path));
        }

        [Fact]
        public async Task Pause_HoldsTheDownload_UntilResume()
        {
            int last = 0;
            _downloader.DownloadProgressChanged += p => last = p;
            var download = Task.Run(() => _downloader.Download(_url, _path));
            WaitUntil(() => last > 0);

            _downloader.Pause();
            // The first sleep lets a read already in flight finish before sampling. Over the next
            // 300 ms a running transfer would move about 15 pieces, so an unchanged remaining size
            // shows nothing was read while paused.
            Thread.Sleep(100);
            double remaining = _downloader.DownloadSizeRemaining;
            Thread.Sleep(300);

            Assert.True(_downloader.IsPause);
            Assert.Equal(remaining, _downloader.DownloadSizeRemaining);
            Assert.True(remaining > 0);
            // The time estimate must stay positive while paused rather than drop to zero.
            Assert.True(_downloader.EstimatedDownloadTimeRemaining > 0);

            _downloader.Resume();
            await download;

            Assert.False(_downloader.IsPause);
            Assert.Equal(100, last);
            Assert.Equal(Content, File.ReadAllBytes(_path));
        }
    }
}
