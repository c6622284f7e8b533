using UnityEngine;

/// Builds the GUI's resources: textures from encoded images, icon atlases, sprite-sheet uv.
public class syvelinResourcesBuilder
{
	/// A texture from PNG or JPEG bytes; null when there are none.
	public static Texture2D BuildTexture2D(byte[] data)
	{
		if (data == null || data.Length == 0)
		{
			return null;
		}
		Texture2D texture = new Texture2D(2, 2, TextureFormat.RGBA32, false);
		texture.LoadImage(data);
		return texture;
	}

	/// An atlas of icons of iconPixelSize cut from the texture row by row from its top-left corner,
	/// the i-th one registered under names[i].
	public static syvelinGui3dAtlas BuildAtlas(Texture2D texture, Vector2 iconPixelSize, string[] names)
	{
		syvelinGui3dAtlas atlas = new syvelinGui3dAtlas(texture, iconPixelSize);
		for (int i = 0; i < names.Length; i++)
		{
			atlas.RegisterName(names[i], i);
		}
		return atlas;
	}

	/// The uv of a sprite that sits at position (pixels from the top-left corner) with size
	/// (pixels) in a sheet of width x height: top-left, bottom-left, bottom-right, top-right.
	public static Vector2[] BuildQuadUVCoordinatesFromEveManagerData(int width, int height, Vector2 position, Vector2 size)
	{
		float u0 = position.x / width, u1 = (position.x + size.x) / width;
		float v1 = 1f - position.y / height, v0 = 1f - (position.y + size.y) / height;
		return new Vector2[] { new Vector2(u0, v1), new Vector2(u0, v0), new Vector2(u1, v0), new Vector2(u1, v1) };
	}
}
