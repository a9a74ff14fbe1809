// Stand-in for the Unity engine (UnityEngine): WWW. Fetches an http(s) URL with HttpClient in the background,
// or reads a file:// URL (at once, a local read); a coroutine waits on it with `yield return www` while isDone is false.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>A download started by the constructor; poll isDone or yield it from a coroutine.</summary>
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		volatile bool done;
		byte[] data;
		string failure;
		string decoded;

		/// <summary>Starts fetching the URL (http, https or file).</summary>
		public WWW(string url)
		{
			this.url = url;
			Uri uri;
			if (url == null || !Uri.TryCreate(url, UriKind.Absolute, out uri))
			{
				Finish(null, "Invalid URL: " + url);
				return;
			}
			if (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
			{
				Task.Run(() => FetchHttp(uri));
			}
			else if (uri.IsFile)
			{
				ReadFile(uri.LocalPath);
			}
			else
			{
				Finish(null, "Unsupported URL scheme: " + uri.Scheme);
			}
		}

		/// <summary>The URL given to the constructor.</summary>
		public string url { get; private set; }

		/// <summary>Whether the request has finished (successfully or not).</summary>
		public bool isDone
		{
			get { return done; }
		}

		/// <summary>The error message of a failed request, or null.</summary>
		public string error
		{
			get { return done ? failure : null; }
		}

		/// <summary>The downloaded bytes as UTF-8 text ("" until done or on error).</summary>
		public string text
		{
			get
			{
				if (!done || data == null)
				{
					return "";
				}
				if (decoded == null)
				{
					int start = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
					decoded = Encoding.UTF8.GetString(data, start, data.Length - start);
				}
				return decoded;
			}
		}

		/// <summary>Cancels a running request.</summary>
		public void Dispose()
		{
			if (!done)
			{
				cancel.Cancel();
			}
		}

		async Task FetchHttp(Uri uri)
		{
			try
			{
				using (HttpResponseMessage response = await client.GetAsync(uri, HttpCompletionOption.ResponseHeadersRead, cancel.Token).ConfigureAwait(false))
				{
					MemoryStream buffer = new MemoryStream();
					using (Stream stream = await response.Content.ReadAsStreamAsync(cancel.Token).ConfigureAwait(false))
					{
						await stream.CopyToAsync(buffer, cancel.Token).ConfigureAwait(false);
					}
					if (response.IsSuccessStatusCode)
					{
						Finish(buffer.ToArray(), null);
					}
					else
					{
						Finish(buffer.ToArray(), (int)response.StatusCode + " " + response.ReasonPhrase);
					}
				}
			}
			catch (OperationCanceledException)
			{
				Finish(null, cancel.IsCancellationRequested ? "Request aborted" : "Request timeout");
			}
			catch (HttpRequestException e)
			{
				Finish(null, e.Message);
			}
			catch (IOException e)
			{
				Finish(null, e.Message);
			}
		}

		void ReadFile(string path)
		{
			try
			{
				Finish(File.ReadAllBytes(path), null);
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
			{
				Finish(null, e.Message);
			}
		}

		void Finish(byte[] result, string errorMessage)
		{
			data = result;
			failure = errorMessage;
			done = true;
		}
	}
}
