using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

namespace Fenrovo.CompactFramework.Synchronization.Protocol
{
	/// <summary>
	/// Posts each message to the sync URL over HTTP. The body's content type carries the charset
	/// of the packager ("application/vnd.hivesync.bin; charset=UTF8"); with compression the body
	/// is deflated (zlib) and marked "Content-Encoding: deflate", and a deflated answer is inflated.
	/// A request that fails to reach the server is tried again after the retry interval, up to the
	/// given number of attempts.
	/// </summary>
	public class HTTPTransport : Transport
	{
		private const string DeflateEncoding = "deflate";

		private static readonly HttpClient _client = new HttpClient(new HttpClientHandler { UseCookies = false, AllowAutoRedirect = false });

		private readonly string _url;
		private readonly int _attempts;
		private readonly int _retryIntervalSeconds;

		/// <param name="url">the address the messages are posted to</param>
		/// <param name="attempts">how many times a request is tried before its error is thrown (at least once)</param>
		/// <param name="retryIntervalSeconds">seconds to wait between two attempts</param>
		public HTTPTransport(string url, int attempts, int retryIntervalSeconds)
		{
			_url = url;
			_attempts = Math.Max(1, attempts);
			_retryIntervalSeconds = Math.Max(0, retryIntervalSeconds);
		}

		public string Url
		{
			get { return _url; }
		}

		public override Message DoRequest(MessagePackager packager, Message msg, string contentType, bool useCompression, bool useEncryption, string userName, ref string cookie, out int code)
		{
			if (useEncryption)
				throw new ProtocolException("Message encryption is not supported by the HTTP transport");

			byte[] body;
			using (MemoryStream ms = new MemoryStream())
			{
				packager.WriteMessageToStream(msg, ms);
				body = ms.ToArray();
			}
			if (useCompression)
				body = Deflate(body);

			for (int attempt = 1; ; attempt++)
			{
				try
				{
					return Post(packager, body, contentType, useCompression, ref cookie, out code);
				}
				catch (HttpRequestException)
				{
					if (attempt >= _attempts)
						throw;
				}
				Thread.Sleep(TimeSpan.FromSeconds(_retryIntervalSeconds));
			}
		}

		private Message Post(MessagePackager packager, byte[] body, string contentType, bool compressed, ref string cookie, out int code)
		{
			using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, _url))
			{
				ByteArrayContent content = new ByteArrayContent(body);
				string charset = packager.Charset;
				content.Headers.TryAddWithoutValidation("Content-Type", string.IsNullOrEmpty(charset) ? contentType : contentType + "; charset=" + charset);
				if (compressed)
					content.Headers.ContentEncoding.Add(DeflateEncoding);
				request.Content = content;
				if (!string.IsNullOrEmpty(cookie))
					request.Headers.TryAddWithoutValidation("Cookie", cookie);

				using (HttpResponseMessage response = _client.Send(request))
				{
					code = (int)response.StatusCode;
					System.Collections.Generic.IEnumerable<string> setCookies;
					if (response.Headers.TryGetValues("Set-Cookie", out setCookies))
					{
						foreach (string setCookie in setCookies)
						{
							int i = setCookie.IndexOf(';');
							cookie = i < 0 ? setCookie : setCookie.Substring(0, i);
						}
					}
					if (code != 200)
						return null;

					byte[] answer;
					using (Stream stream = response.Content.ReadAsStream())
					using (MemoryStream ms = new MemoryStream())
					{
						stream.CopyTo(ms);
						answer = ms.ToArray();
					}
					if (response.Content.Headers.ContentEncoding.Contains(DeflateEncoding))
						answer = Inflate(answer);
					return (Message)packager.ReadMessageFromStream(answer);
				}
			}
		}

		public static byte[] Deflate(byte[] data)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				using (DeflaterOutputStream zip = new DeflaterOutputStream(ms))
				{
					zip.IsStreamOwner = false;
					zip.Write(data, 0, data.Length);
				}
				return ms.ToArray();
			}
		}

		public static byte[] Inflate(byte[] data)
		{
			using (InflaterInputStream zip = new InflaterInputStream(new MemoryStream(data)))
			using (MemoryStream ms = new MemoryStream())
			{
				zip.CopyTo(ms);
				return ms.ToArray();
			}
		}
	}
}
