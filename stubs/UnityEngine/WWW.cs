// Stand-in for Unity's WWW: really fetches http(s) through HttpClient and file:// from disk, in the background.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		/// <summary>
		/// Every request gives up after 30 seconds, a timeout that Unity's WWW does not set.
		/// </summary>
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task<byte[]> task;

		public string url { get; private set; }

		public WWW(string url) : this(url, (byte[])null) { }
		public WWW(string url, byte[] postData)
		{
			this.url = url;
			task = Fetch(url, postData);
		}

		static async Task<byte[]> Fetch(string url, byte[] postData)
		{
			Uri uri = new Uri(url);
			if (uri.IsFile) return await File.ReadAllBytesAsync(uri.LocalPath);
			HttpResponseMessage response = postData == null
				? await client.GetAsync(uri).ConfigureAwait(false)
				: await client.PostAsync(uri, new ByteArrayContent(postData)).ConfigureAwait(false);
			if (!response.IsSuccessStatusCode) throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
			return await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
		}

		public bool isDone { get { return task.IsCompleted; } }
		public override bool keepWaiting { get { return !isDone; } }

		public string error
		{
			get
			{
				if (!isDone || !task.IsFaulted) return null;
				Exception e = task.Exception.GetBaseException();
				return e.Message;
			}
		}
		public byte[] bytes { get { return isDone && !task.IsFaulted ? task.Result : new byte[0]; } }
		public string text
		{
			get
			{
				return Encoding.UTF8.GetString(bytes);
			}
		}
	}
}
