// Stand-in for the Unity engine's WWW: reads file:// and http:// URLs on a background task while the frames
// go on. A missing file inside StreamingAssets is an asset that is not in the repository: it is served as
// a blank placeholder (empty data, a placeholder asset bundle), with a warning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW
	{
		static readonly HttpClient client = new HttpClient();

		readonly string url;
		volatile bool done;
		byte[] data = new byte[0];
		string mError;
		Dictionary<string, string> headers = new Dictionary<string, string>();
		AssetBundle bundle;

		public WWW(string url) : this(url, null, null)
		{
		}

		// A POST of postData; the answer is read like any other.
		public WWW(string url, byte[] postData) : this(url, postData, null)
		{
		}

		public WWW(string url, byte[] postData, Hashtable headers)
		{
			this.url = url;
			Task.Run(() => Fetch(postData, headers));
		}

		void Fetch(byte[] postData, Hashtable requestHeaders)
		{
			try
			{
				if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
					ReadFile(Uri.UnescapeDataString(url.Substring("file://".Length)));
				else
					Download(postData, requestHeaders);
			}
			catch (Exception e)
			{
				mError = e.Message;
			}
			done = true;
		}

		void ReadFile(string path)
		{
			if (File.Exists(path))
			{
				data = File.ReadAllBytes(path);
				headers["CONTENT-LENGTH"] = data.Length.ToString();
			}
			else if (Path.GetFullPath(path).StartsWith(Path.GetFullPath(Application.streamingAssetsPath) + Path.DirectorySeparatorChar))
				Debug.LogWarning("WWW: " + url + " is not in the repository; served as a blank placeholder");
			else
				mError = "Couldn't open file " + path;
		}

		void Download(byte[] postData, Hashtable requestHeaders)
		{
			HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null)
				request.Content = new ByteArrayContent(postData);
			if (requestHeaders != null)
				foreach (DictionaryEntry h in requestHeaders)
					request.Headers.TryAddWithoutValidation(h.Key.ToString(), h.Value?.ToString());
			using (HttpResponseMessage response = client.SendAsync(request).GetAwaiter().GetResult())
			{
				data = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				Dictionary<string, string> received = new Dictionary<string, string>();
				foreach (var h in response.Headers)
					received[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
				foreach (var h in response.Content.Headers)
					received[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
				received["STATUS"] = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
				headers = received;
				if (!response.IsSuccessStatusCode)
					mError = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
		}

		public bool isDone { get { return done; } }
		/// <summary>
		/// Only 0 before completion and 1 after in this stub, unlike Unity, which reports fractions
		/// of the download in between.
		/// </summary>
		public float progress { get { return done ? 1f : 0f; } }
		public string error { get { return done ? mError : null; } }
		public byte[] bytes { get { return done ? data : new byte[0]; } }
		public Dictionary<string, string> responseHeaders { get { return done ? headers : new Dictionary<string, string>(); } }

		public string text
		{
			get
			{
				if (!done)
					return "";
				int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(data, skip, data.Length - skip);
			}
		}

		// The bundles themselves are not in the repository: a placeholder named after the file.
		public AssetBundle assetBundle
		{
			get
			{
				if (bundle == null && done && mError == null)
					bundle = new AssetBundle(Path.GetFileNameWithoutExtension(new Uri(url, UriKind.RelativeOrAbsolute).IsAbsoluteUri ? new Uri(url).AbsolutePath : url));
				return bundle;
			}
		}

		public Texture2D texture
		{
			// Always a blank 1x1 texture named after the URL in this stub, whatever was
			// downloaded, unlike Unity, which decodes the downloaded image.
			get { return new Texture2D(1, 1) { name = Path.GetFileNameWithoutExtension(url) }; }
		}

		public AudioClip GetAudioClip(bool threeD, bool stream)
		{
			// An empty clip named after the URL in this stub, ignoring both arguments and the
			// data, unlike Unity, which builds the clip from the downloaded audio.
			return new AudioClip { name = Path.GetFileNameWithoutExtension(url) };
		}
	}

	public sealed class AssetBundle : Object
	{
		readonly GameObject prefab;

		internal AssetBundle(string name)
		{
			this.name = name;
			prefab = Placeholders.NewPrefab(name);
			// What the bundle's main asset itself held comes as prefab data, "Bundles/<name>".
			if (StandIn.Host.PrefabLoading != null)
				prefab = StandIn.Host.PrefabLoading("Bundles/" + name, prefab) ?? prefab;
		}

		public Object mainAsset { get { return prefab; } }

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
				Object.DestroyImmediate(prefab);
		}
	}
}
