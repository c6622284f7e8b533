namespace syvelin
{
	/// <summary>
	/// The bits of syvelinIGui3dMesh.cornerMask: which corners of a rectangle are rounded.
	/// </summary>
	public static class RectCorners
	{
		public const int None = 0;
		public const int TopLeft = 1;
		public const int TopRight = 2;
		public const int BottomRight = 4;
		public const int BottomLeft = 8;
	}
}
