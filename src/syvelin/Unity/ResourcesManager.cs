using System.Collections.Generic;
using UnityEngine;

namespace syvelin.Unity
{
	/// <summary>
	/// The textures of the scene's images, made once from their encoded bytes and kept by image id.
	/// </summary>
	public class ResourcesManager
	{
		private Dictionary<string, Texture2D> m_textures = new Dictionary<string, Texture2D>();

		public Texture2D CreateTexture2D(string id, byte[] data)
		{
			DestoryTexture2D(id);
			Texture2D texture = new Texture2D(2, 2, TextureFormat.RGBA32, false);
			texture.LoadImage(data);
			texture.name = id;
			m_textures[id] = texture;
			return texture;
		}

		public Texture2D GetTexture2D(string id)
		{
			Texture2D texture;
			return id != null && m_textures.TryGetValue(id, out texture) ? texture : null;
		}

		public Texture2D GetOrCreateTexture2D(string id, byte[] data)
		{
			Texture2D texture = GetTexture2D(id);
			return texture != null ? texture : CreateTexture2D(id, data);
		}

		public string GetTexture2DKey(Texture2D texture)
		{
			foreach (KeyValuePair<string, Texture2D> item in m_textures)
			{
				if (item.Value == texture)
				{
					return item.Key;
				}
			}
			return null;
		}

		public void DestoryTexture2D(string id)
		{
			Texture2D texture;
			if (id != null && m_textures.TryGetValue(id, out texture))
			{
				Object.Destroy(texture);
				m_textures.Remove(id);
			}
		}

		public void DestroyAllResources()
		{
			foreach (Texture2D texture in m_textures.Values)
			{
				Object.Destroy(texture);
			}
			m_textures.Clear();
		}
	}
}
