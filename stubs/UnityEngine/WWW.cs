// Stand-in for the Unity engine (UnityEngine.dll): WWW and WWWForm (real HTTP through HttpClient, and
// file:// reads) and AssetBundle (a bundle file holds, as text, the name the host registered it under).
// A request runs in the background; Engine.Step waits for it before the next frame, where it is done.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task<(byte[] data, string error)> task;
		bool done;
		byte[] data;
		string fail;
		AssetBundle bundle;
		Texture2D tex;

		public string url { get; }
		public WWW(string url) : this(url, (byte[])null) { }
		public WWW(string url, WWWForm form) : this(url, form.data) { }
		WWW(string url, byte[] postData)
		{
			this.url = url;
			task = Task.Run(() => Fetch(url, postData));
			Engine.requests.Add(this);
		}

		public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);

		static async Task<(byte[], string)> Fetch(string url, byte[] post)
		{
			if (url.StartsWith("file://"))
			{
				string path = Uri.UnescapeDataString(url.Substring(7));
				return File.Exists(path) ? (File.ReadAllBytes(path), null) : (null, "Couldn't open file " + path);
			}
			try
			{
				HttpResponseMessage resp;
				if (post == null) resp = await http.GetAsync(url);
				else
				{
					var content = new ByteArrayContent(post);
					content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
					resp = await http.PostAsync(url, content);
				}
				using (resp)
				{
					byte[] body = await resp.Content.ReadAsByteArrayAsync();
					int code = (int)resp.StatusCode;
					return (body, code >= 400 ? code + " " + resp.ReasonPhrase : null);
				}
			}
			catch (TaskCanceledException) { return (null, "Request timeout"); }
			catch (Exception e) { return (null, e.InnerException?.Message ?? e.Message); }
		}

		/// Called by the engine between frames: waits for the answer and makes it visible.
		internal void Finish()
		{
			try { (data, fail) = task.GetAwaiter().GetResult(); }
			catch (Exception e) { fail = e.Message; }
			done = true;
		}

		public bool isDone => done;
		public float progress => done ? 1f : 0f;
		public string error => done ? fail : null;
		public byte[] bytes => data ?? new byte[0];
		public string text => Encoding.UTF8.GetString(bytes);
		/// Sized from the PNG header when there is one (Unity answers an 8x8 texture for non-images).
		public Texture2D texture
		{
			get
			{
				if (tex == null) { tex = new Texture2D(8, 8); tex.LoadImage(data); }
				return tex;
			}
		}
		public AssetBundle assetBundle
		{
			get
			{
				if (bundle != null || !done) return bundle;
				string name = text.Trim();
				if (!Engine.bundles.TryGetValue(name, out var objects))
				{
					Engine.Log.WriteLine("Error: The AssetBundle '" + url + "' can't be loaded because it was not built with the right version or build target.");
					return null;
				}
				return bundle = new AssetBundle(objects) { name = name };
			}
		}
		public void Dispose() { }
	}

	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
		/// The fields, form-urlencoded.
		public byte[] data => Encoding.UTF8.GetBytes(string.Join("&",
			fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value))));
	}

	/// Its assets are what the host registered under the bundle's name (GameObjects come as prefabs).
	public class AssetBundle : Object
	{
		readonly Func<Object[]> source;
		Object[] assets;
		internal AssetBundle(Func<Object[]> source) { this.source = source; }

		public Object[] LoadAllAssets()
		{
			if (assets == null)
			{
				assets = source() ?? new Object[0];
				foreach (var go in assets.OfType<GameObject>()) if (!go.prefab) Engine.MakePrefab(go);
			}
			return assets.Where(a => a).ToArray();
		}

		/// With true, the assets loaded from it are destroyed too.
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects && assets != null)
				foreach (var a in assets)
					if (a is GameObject g) foreach (var t in g.Tree()) { t.destroyed = true; foreach (var c in t.components) c.destroyed = true; }
					else if (a) a.destroyed = true;
			destroyed = true;
		}
	}
}
