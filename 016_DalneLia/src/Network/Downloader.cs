/*
 * Streams an HTTP response body to a file in 81920-byte chunks, blocking Download until
 * DownloadToFileAsync finishes and then mapping its failures to the documented exceptions. Virtual
 * hooks let a subclass pause between reads and track byte counts, and DownloadProgressChanged
 * reports whole percentages only when they rise.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace DalneLia.Network
{
    /// <summary>
    /// HTTP download to a file. A cancelled download throws OperationCanceledException, an HTTP or
    /// connection failure throws WebException (Timeout when the server does not answer in time),
    /// and a failed or cancelled download leaves no file behind.
    /// </summary>
    public class Downloader : IDownloader
    {
        private static readonly HttpClient _httpClient = new HttpClient();
        private CancellationTokenSource _cts = new CancellationTokenSource();

        public event Action<int> DownloadProgressChanged;

        public void Download(string url, string path)
        {
            var cts = new CancellationTokenSource();
            // Each call gets a fresh source, and the local copy ties the catch filters below to
            // this call, not a later one.
            _cts = cts;
            try
            {
                DownloadToFileAsync(url, path, cts.Token).GetAwaiter().GetResult();
            }
            catch (OperationCanceledException) when (cts.IsCancellationRequested)
            {
                // While this call is cancelled, every failure counts as cancellation; these
                // filters run before the timeout and HTTP mappings below.
                throw;
            }
            catch (Exception ex) when (cts.IsCancellationRequested)
            {
                throw new OperationCanceledException(ex.Message, ex, cts.Token);
            }
            catch (TaskCanceledException ex)
            {
                // The token was not cancelled here, so the request is taken to have timed out.
                throw new WebException(ex.Message, ex, WebExceptionStatus.Timeout, null);
            }
            catch (HttpRequestException ex)
            {
                // A status code means the server answered with an error status; none means the
                // connection itself failed.
                var status = ex.StatusCode.HasValue ? WebExceptionStatus.ProtocolError : WebExceptionStatus.ConnectFailure;
                throw new WebException(ex.Message, ex, status, null);
            }
            catch (HttpIOException ex)
            {
                throw new WebException(ex.Message, ex, WebExceptionStatus.ReceiveFailure, null);
            }
        }

        public void CancelDownload()
        {
            _cts.Cancel();
        }

        /// <summary>Called before the request and before each read; may block.</summary>
        protected virtual void WaitIfPaused(CancellationToken token)
        {
        }

        /// <summary>Called with 0 once the response arrives, then after each chunk written.</summary>
        protected virtual void OnBytesReceived(long received, long total)
        {
        }

        private async Task DownloadToFileAsync(string url, string path, CancellationToken token)
        {
            WaitIfPaused(token);
            // Returns once the headers arrive, so the body is streamed instead of buffered whole.
            using var response = await _httpClient.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, token).ConfigureAwait(false);
            response.EnsureSuccessStatusCode();

            // No Content-Length gives 0, and percentages then stay at 0 until the final 100.
            long total = response.Content.Headers.ContentLength ?? 0;
            long received = 0;
            int progress = 0;
            OnBytesReceived(0, total);
            // GetFullPath keeps a bare file name from yielding an empty directory name to create.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            try
            {
                using var source = await response.Content.ReadAsStreamAsync(token).ConfigureAwait(false);
                using var target = File.Create(path);
                var buffer = new byte[81920];
                int read;
                while (true)
                {
                    WaitIfPaused(token);
                    read = await source.ReadAsync(buffer, token).ConfigureAwait(false);
                    if (read == 0)
                        break;
                    target.Write(buffer, 0, read);
                    received += read;
                    OnBytesReceived(received, total);
                    // 100 is held back until the file is closed, so a listener can use the file.
                    int percent = total > 0 ? (int)Math.Min(99, received * 100 / total) : 0;
                    // For example, 250 of 1000 bytes gives 25; a later chunk that is still at 25
                    // raises nothing.
                    if (percent > progress)
                    {
                        progress = percent;
                        DownloadProgressChanged?.Invoke(progress);
                    }
                }
            }
            catch
            {
                // Removes the partial file on any failure or cancellation; File.Delete does not
                // throw when nothing was created.
                File.Delete(path);
                throw;
            }

            // The using declarations inside the try have disposed both streams by here, so the
            // file is closed.
            DownloadProgressChanged?.Invoke(100);
        }
    }
}
