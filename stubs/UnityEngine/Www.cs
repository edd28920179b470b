// Stands in for the engine's WWW: real HTTP GET/POST and file:// reads on a background task, observed at frame starts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient http_ = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		static readonly List<WWW> pending_ = new List<WWW>();
		readonly Task<Tuple<byte[], string>> task_;
		bool done_;
		byte[] bytes_ = new byte[0];
		string error_;
		Texture2D texture_;

		public WWW(string url) : this(url, null) { }
		public WWW(string url, byte[] postData)
		{
			task_ = Task.Run(() => Fetch(url, postData));
			lock (pending_) pending_.Add(this);
		}
		/// <summary>
		/// The version argument is ignored and nothing is cached, so each call downloads again,
		/// unlike Unity, which keeps the download in its cache under that version.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		static async Task<Tuple<byte[], string>> Fetch(string url, byte[] post)
		{
			try
			{
				if (url.StartsWith("file://")) return Tuple.Create(File.ReadAllBytes(new Uri(url).LocalPath), (string)null);
				HttpResponseMessage r;
				if (post == null) r = await http_.GetAsync(url);
				else
				{
					ByteArrayContent c = new ByteArrayContent(post);
					c.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
					r = await http_.PostAsync(url, c);
				}
				byte[] body = await r.Content.ReadAsByteArrayAsync();
				return Tuple.Create(body, r.IsSuccessStatusCode ? null : (int)r.StatusCode + " " + r.ReasonPhrase);
			}
			catch (Exception e) { return Tuple.Create(new byte[0], e is TaskCanceledException ? "Request timeout" : e.Message); }
		}

		// Called at the start of each frame: a frame with requests pending waits up to 20 ms for them.
		internal static void Poll()
		{
			WWW[] all;
			lock (pending_) all = pending_.ToArray();
			if (all.Length == 0) return;
			Task[] tasks = new Task[all.Length];
			for (int i = 0; i < all.Length; ++i) tasks[i] = all[i].task_;
			Task.WaitAll(tasks, 20);
			foreach (WWW w in all)
				if (w.task_.IsCompleted)
				{
					w.bytes_ = w.task_.Result.Item1;
					w.error_ = w.task_.Result.Item2;
					w.done_ = true;
					lock (pending_) pending_.Remove(w);
				}
		}

		public bool isDone { get { return done_; } }
		public string error { get { return done_ ? error_ : null; } }
		public byte[] bytes { get { return bytes_; } }
		public string text
		{
			get
			{
				int skip = bytes_.Length >= 3 && bytes_[0] == 0xEF && bytes_[1] == 0xBB && bytes_[2] == 0xBF ? 3 : 0;
				return System.Text.Encoding.UTF8.GetString(bytes_, skip, bytes_.Length - skip);
			}
		}
		public Texture2D texture
		{
			get
			{
				if (texture_ == null) { texture_ = new Texture2D(); texture_.LoadImage(bytes_); }
				return texture_;
			}
		}
		/// <summary>
		/// Gives an empty AssetBundle after any successful request, whatever the bytes, unlike
		/// Unity, which builds it from them.
		/// </summary>
		public AssetBundle assetBundle { get { return done_ && error_ == null ? new AssetBundle() : null; } }
		public void Dispose() { lock (pending_) pending_.Remove(this); }
	}
}
