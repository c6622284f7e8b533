using UnityEngine;

/// Places an object so that its bounds sit at a corner, an edge or the centre of what a camera sees.
public class syvelinAlignUtility
{
	public enum EMode
	{
		TopLeft,
		TopCenter,
		Center,
		BottomLeft,
		BottomCenter,
		BottomRight,
	}

	/// Corners of a rounded rectangle (the bits of a mesh's corner mask).
	public enum ECorners
	{
		None = 0,
		All = 15,
	}

	/// The position the object must take so that its bounds (the world bounds it has at position)
	/// are aligned as eMode says to the camera's view, at the object's own depth.
	public static Vector3 ObjectBoundsToScreen(EMode eMode, Camera oCamera, Vector3 position, Bounds bounds)
	{
		float depth = oCamera.WorldToViewportPoint(position).z;
		Vector2 viewport;
		Vector3 anchor;
		switch (eMode)
		{
		case EMode.TopLeft: viewport = new Vector2(0f, 1f); anchor = new Vector3(bounds.min.x, bounds.max.y); break;
		case EMode.TopCenter: viewport = new Vector2(0.5f, 1f); anchor = new Vector3(bounds.center.x, bounds.max.y); break;
		case EMode.BottomLeft: viewport = new Vector2(0f, 0f); anchor = new Vector3(bounds.min.x, bounds.min.y); break;
		case EMode.BottomCenter: viewport = new Vector2(0.5f, 0f); anchor = new Vector3(bounds.center.x, bounds.min.y); break;
		case EMode.BottomRight: viewport = new Vector2(1f, 0f); anchor = new Vector3(bounds.max.x, bounds.min.y); break;
		default: viewport = new Vector2(0.5f, 0.5f); anchor = new Vector3(bounds.center.x, bounds.center.y); break;
		}
		Vector3 target = oCamera.ViewportToWorldPoint(new Vector3(viewport.x, viewport.y, depth));
		return new Vector3(target.x + position.x - anchor.x, target.y + position.y - anchor.y, position.z);
	}
}
