// Stand-in for the Unity engine: Resources (the files of the project's Resources folders, copied
// beside the program at build time) and WWW (real HTTP).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// This stub always reports the operation as done, with full progress. In Unity, an
		/// operation reports done only after its work finishes.
		/// </summary>
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

		/// The folder that holds the merged Resources folders; beside the program unless set.
		public static string root { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		/// The asset at the path (without extension) that is of the type, or null when none is.
		public static Object Load(string path, Type type)
		{
			string dir = Path.Combine(root, Path.GetDirectoryName(path) ?? "");
			string file = Path.GetFileName(path);
			if (!Directory.Exists(dir)) return null;
			foreach (string f in Directory.GetFiles(dir))
			{
				if (!string.Equals(Path.GetFileNameWithoutExtension(f), file, StringComparison.OrdinalIgnoreCase)) continue;
				Object o = Asset(f, path);
				if (o is Font && type == typeof(Material)) o = ((Font)o).material;
				if (o != null && type.IsInstanceOfType(o)) return o;
			}
			return null;
		}

		static Object Asset(string file, string path)
		{
			Object o;
			if (s_cache.TryGetValue(file, out o) && o != null) return o;
			string ext = Path.GetExtension(file).ToLowerInvariant();
			string name = Path.GetFileName(path);
			switch (ext)
			{
				case ".png": case ".jpg": case ".jpeg":
					Texture2D t = new Texture2D(2, 2, TextureFormat.RGBA32, false) { name = name };
					t.LoadImage(File.ReadAllBytes(file));
					o = t;
					break;
				case ".ttf": case ".otf":
					o = new Font { name = name };
					break;
				case ".shader":
					o = new Shader { name = name };
					break;
				case ".mat":
					o = LoadMaterial(file, name);
					break;
				case ".txt": case ".json": case ".bytes": case ".xml": case ".csv": case ".html": case ".htm":
					o = new TextAsset(File.ReadAllBytes(file)) { name = name };
					break;
				default:
					return null;
			}
			o.m_asset = true;
			s_cache[file] = o;
			return o;
		}

		/// A material file: lines "shader NAME" and "texture PROPERTY RESOURCE-PATH".
		static Material LoadMaterial(string file, string name)
		{
			Material m = new Material((Shader)null) { name = name };
			foreach (string line in File.ReadAllLines(file))
			{
				string[] p = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
				if (p.Length == 2 && p[0] == "shader") m.shader = new Shader { name = p[1] };
				else if (p.Length == 3 && p[0] == "texture") m.SetTexture(p[1], Load<Texture2D>(p[2]));
			}
			return m;
		}

		/// <summary>
		/// This stub unloads nothing and returns an operation that is already done. Unity frees the
		/// assets that are no longer referenced.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { m_fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
		public byte[] data
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, string> f in m_fields)
				{
					if (sb.Length > 0) sb.Append('&');
					sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value ?? ""));
				}
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}
	}

	/// An HTTP request run in the background; done when the whole answer is in.
	public sealed class WWW : YieldInstruction, IDisposable
	{
		static readonly HttpClient s_client = new HttpClient();
		readonly Task m_task;
		byte[] m_bytes = new byte[0];
		string m_error;
		Dictionary<string, string> m_headers = new Dictionary<string, string>();

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			m_task = Task.Run(async () =>
			{
				try
				{
					if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) { m_bytes = File.ReadAllBytes(new Uri(url).LocalPath); return; }
					HttpRequestMessage req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
					if (postData != null)
					{
						req.Content = new ByteArrayContent(postData);
						req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
					}
					if (headers != null)
						foreach (KeyValuePair<string, string> h in headers)
							if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null)
							{
								req.Content.Headers.Remove(h.Key);
								req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
							}
					using (HttpResponseMessage res = await s_client.SendAsync(req))
					{
						m_bytes = await res.Content.ReadAsByteArrayAsync();
						Dictionary<string, string> hs = new Dictionary<string, string>();
						foreach (KeyValuePair<string, IEnumerable<string>> h in res.Headers) hs[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
						foreach (KeyValuePair<string, IEnumerable<string>> h in res.Content.Headers) hs[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
						m_headers = hs;
						if (!res.IsSuccessStatusCode) m_error = (int)res.StatusCode + " " + res.ReasonPhrase;
					}
				}
				catch (Exception ex) { m_error = ex.InnerException != null ? ex.InnerException.Message : ex.Message; }
			});
		}

		public string url { get; private set; }
		public bool isDone { get { return m_task.IsCompleted; } }
		/// <summary>
		/// This stub jumps straight from 0 to 1. Unity's WWW can report partial download progress.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { return isDone ? m_error : null; } }
		public byte[] bytes { get { return isDone ? m_bytes : new byte[0]; } }
		public string text { get { return isDone ? Encoding.UTF8.GetString(m_bytes) : ""; } }
		public Dictionary<string, string> responseHeaders { get { return m_headers; } }
		public Texture2D texture { get { Texture2D t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
		public void LoadImageIntoTexture(Texture2D tex) { if (tex != null) tex.LoadImage(bytes); }
		public void Dispose() { }
	}
}
