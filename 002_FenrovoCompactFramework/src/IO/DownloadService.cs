/*
 * Fetches data over HTTP through one shared HttpClient and checks whether an address answers.
 * Every failure becomes null or false, so callers never see an exception from here.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.Logging;

namespace Fenrovo.CompactFramework.IO
{
    /// <summary>
    /// Downloads over HTTP. A failure is logged and reported as null or false.
    /// </summary>
    public class DownloadService : IDownloadService
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(DownloadService));
        /// <summary>
        /// Shared by all instances. A request still running after 60 seconds is cancelled, and that
        /// cancellation ends up in the catch blocks.
        /// </summary>
        private static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };

        public async Task<byte[]> DownloadDataAsync(string url)
        {
            // Relative or malformed addresses return null at once, with nothing logged.
            if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri))
            {
                return null;
            }

            try
            {
                using (var response = await _client.GetAsync(uri).ConfigureAwait(false))
                {
                    if (!response.IsSuccessStatusCode)
                    {
                        Log.Warning("Download of {0} failed with status {1}", url, response.StatusCode);
                        return null;
                    }

                    // The whole body is read into memory before the response is disposed.
                    return await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Download of " + url + " failed");
                return null;
            }
        }

        public async Task<bool> VerifyUrlAsync(string url)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri))
            {
                return false;
            }

            try
            {
                // HEAD asks for headers only, so checking a large file does not download it. A
                // non-success status gives false without a log entry.
                using (var request = new HttpRequestMessage(HttpMethod.Head, uri))
                using (var response = await _client.SendAsync(request).ConfigureAwait(false))
                {
                    return response.IsSuccessStatusCode;
                }
            }
            catch (Exception ex)
            {
                Log.Info("Address {0} cannot be reached: {1}", url, ex.Message);
                return false;
            }
        }
    }
}
