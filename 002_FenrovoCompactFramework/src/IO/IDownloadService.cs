using System.Threading.Tasks;

namespace Fenrovo.CompactFramework.IO
{
    public interface IDownloadService
    {
        /// <summary>
        /// The content at the address, or null when it cannot be had.
        /// </summary>
        Task<byte[]> DownloadDataAsync(string url);

        /// <summary>
        /// True when the address answers with success.
        /// </summary>
        Task<bool> VerifyUrlAsync(string url);
    }
}
