using System.Collections.Generic;
using UnityEngine;

namespace syvelin.Unity
{
	/// The geometry of the 3D GUI: rectangles (plain and rounded), borders, bar graphs, colour
	/// bands and the pieces of the charts.
	///
	/// Conventions, those of the GUI items that call it:
	/// - an item's origin is its top-left corner: an item of size (w, h) spans x in [0, w],
	///   y in [-h, 0], at z = 0;
	/// - uv (0, 0) is the bottom-left corner of that rectangle and (1, 1) its top-right one;
	/// - triangles turn clockwise as the GUI camera sees them (looking along +z);
	/// - a function given a Mesh clears that mesh, fills it and returns it; it makes a new Mesh
	///   only when it is given none;
	/// - the bits of a corner mask: 1 top-left, 2 top-right, 4 bottom-right, 8 bottom-left, as the
	///   callers use them (the left resizer of the time line is rounded with 9, the right one with
	///   6, the bar at the top of a notification with 3); 15 rounds every corner.
	public static class MeshFactory
	{
		/// Width of a chart line, in world units: about one pixel of the GUI camera
		/// (orthographic size 1, so 2 units over the height of a 720-pixel screen).
		private const float LINE_THICKNESS = 0.003f;

		/// A miter joint of a line is never longer than this many half thicknesses.
		private const float MITER_LIMIT = 4.0f;

		private const int CORNER_TOP_LEFT = 1;
		private const int CORNER_TOP_RIGHT = 2;
		private const int CORNER_BOTTOM_RIGHT = 4;
		private const int CORNER_BOTTOM_LEFT = 8;
		private const int CORNER_ALL = 15;

		//-------------------------------------------------------------------
		// rectangles

		/// A w x h rectangle of 4 vertices (top-left, top-right, bottom-left, bottom-right).
		public static Mesh Rectangle(float w, float h, Mesh mesh)
		{
			return fill_quad(w, h, mesh);
		}

		/// The same 4-vertex rectangle as Rectangle.
		public static Mesh CreateQuad(float w, float h, Mesh mesh)
		{
			return fill_quad(w, h, mesh);
		}

		/// A w x h rectangle whose corners chosen by cornersMask are rounded with cornerRadius
		/// (world units, at most half the smaller side), each arc made of cornerResolution
		/// segments. A fan around the centre vertex (vertex 0), then the outline clockwise from
		/// the top-left corner. With no rounded corner it is the 4-vertex Rectangle.
		public static Mesh CreateRectangle(float w, float h, float cornerRadius, int cornerResolution, int cornersMask, Mesh mesh)
		{
			float radius = clamp_radius(cornerRadius, w, h);
			int rounded = rounded_corners(radius, cornerResolution, cornersMask);
			if (rounded == 0)
			{
				return fill_quad(w, h, mesh);
			}
			mesh = prepare(mesh);

			List<Vector3> outline = new List<Vector3>();
			add_outline(outline, 0.0f, 0.0f, w, -h, radius, cornerResolution, rounded);

			int count = outline.Count;
			Vector3[] vertices = new Vector3[count + 1];
			vertices[0] = new Vector3(w * 0.5f, -h * 0.5f, 0.0f);
			for (int i = 0; i < count; i++)
			{
				vertices[i + 1] = outline[i];
			}
			List<int> triangles = new List<int>(count * 3);
			for (int i = 0; i < count; i++)
			{
				add_triangle(triangles, vertices, 0, 1 + i, 1 + (i + 1) % count);
			}
			Vector2[] uv = rect_uv(vertices, w, h);

			mesh.vertices = vertices;
			mesh.uv = uv;
			mesh.uv2 = uv;
			mesh.colors = filled(vertices.Length, Color.white);
			mesh.triangles = triangles.ToArray();
			mesh.RecalculateBounds();
			return mesh;
		}

		/// A frame of the given thickness along the edge of a w x h rectangle: inside it
		/// (isInner: within x [0, w], y [-h, 0]) or around it (x [-t, w + t], y [-h - t, t]).
		/// Corners chosen by cornersMask follow a rounded rectangle of cornerRadius with
		/// cornerResolution segments per arc; the other corners stay square. Vertices go in pairs
		/// (outer edge, inner edge) along the outline, clockwise from the top-left corner.
		/// fade 0 colours the frame solid white; any other value fades the alpha from 1 on the
		/// rectangle's own edge to 0 on the frame's other edge.
		public static Mesh CreateBorder(float w, float h, float thickness, bool isInner, float cornerRadius, int cornerResolution, int cornersMask, int fade, Mesh mesh)
		{
			mesh = prepare(mesh);
			float t = thickness;
			if (isInner)
			{
				t = Mathf.Min(t, Mathf.Min(w, h) * 0.5f);
			}
			if (t <= 0.0f || w <= 0.0f || h <= 0.0f)
			{
				mesh.RecalculateBounds();
				return mesh;
			}
			float radius = clamp_radius(cornerRadius, w, h);
			int rounded = rounded_corners(radius, cornerResolution, cornersMask);

			List<Vector3> outer = new List<Vector3>();
			List<Vector3> inner = new List<Vector3>();
			float outerAlpha = 1.0f;
			float innerAlpha = 1.0f;
			if (isInner)
			{
				add_outline(outer, 0.0f, 0.0f, w, -h, radius, cornerResolution, rounded);
				add_outline(inner, t, -t, w - t, -h + t, Mathf.Max(radius - t, 0.0f), cornerResolution, rounded);
				if (fade != 0)
				{
					innerAlpha = 0.0f;
				}
			}
			else
			{
				add_outline(outer, -t, t, w + t, -h - t, radius + t, cornerResolution, rounded);
				add_outline(inner, 0.0f, 0.0f, w, -h, radius, cornerResolution, rounded);
				if (fade != 0)
				{
					outerAlpha = 0.0f;
				}
			}

			int count = outer.Count;
			Vector3[] vertices = new Vector3[count * 2];
			Color[] colors = new Color[count * 2];
			for (int i = 0; i < count; i++)
			{
				vertices[i * 2] = outer[i];
				vertices[i * 2 + 1] = inner[i];
				colors[i * 2] = new Color(1.0f, 1.0f, 1.0f, outerAlpha);
				colors[i * 2 + 1] = new Color(1.0f, 1.0f, 1.0f, innerAlpha);
			}
			List<int> triangles = new List<int>(count * 6);
			for (int i = 0; i < count; i++)
			{
				int next = (i + 1) % count;
				add_quad(triangles, vertices, i * 2, next * 2, i * 2 + 1, next * 2 + 1);
			}
			Vector2[] uv = rect_uv(vertices, w, h);

			mesh.vertices = vertices;
			mesh.uv = uv;
			mesh.uv2 = uv;
			mesh.colors = colors;
			mesh.triangles = triangles.ToArray();
			mesh.RecalculateBounds();
			return mesh;
		}

		//-------------------------------------------------------------------
		// bars and bands

		/// barsCount full-height bars side by side across a w x h rectangle, gap apart, the first
		/// starting at x = 0 and the last ending at x = w. Each bar has 4 vertices (top-left,
		/// top-right, bottom-left, bottom-right) and 4 colours (white), bar i at vertex 4 * i.
		public static Mesh CreateBarGraph(float w, float h, int barsCount, float gap, Mesh mesh)
		{
			mesh = prepare(mesh);
			if (barsCount <= 0)
			{
				mesh.RecalculateBounds();
				return mesh;
			}
			float pitch = (w + gap) / barsCount;
			float barWidth = Mathf.Max(pitch - gap, 0.0f);

			Vector3[] vertices = new Vector3[barsCount * 4];
			List<int> triangles = new List<int>(barsCount * 6);
			for (int i = 0; i < barsCount; i++)
			{
				float x = pitch * i;
				int k = i * 4;
				vertices[k] = new Vector3(x, 0.0f, 0.0f);
				vertices[k + 1] = new Vector3(x + barWidth, 0.0f, 0.0f);
				vertices[k + 2] = new Vector3(x, -h, 0.0f);
				vertices[k + 3] = new Vector3(x + barWidth, -h, 0.0f);
				add_quad(triangles, vertices, k, k + 1, k + 2, k + 3);
			}
			Vector2[] uv = rect_uv(vertices, w, h);

			mesh.vertices = vertices;
			mesh.uv = uv;
			mesh.uv2 = uv;
			mesh.colors = filled(vertices.Length, Color.white);
			mesh.triangles = triangles.ToArray();
			mesh.RecalculateBounds();
			return mesh;
		}

		/// A w x h band cut into steps - 1 quads: steps pairs of vertices from x = 0 to x = w,
		/// pair i being vertex 2 * i (bottom, y = -h) and 2 * i + 1 (top, y = 0), each quad joining
		/// pair i to pair i + 1. One colour per vertex (white), uv u = i / (steps - 1).
		public static Mesh CreateLine(float w, float h, int steps, Mesh mesh)
		{
			mesh = prepare(mesh);
			if (steps <= 0)
			{
				mesh.RecalculateBounds();
				return mesh;
			}
			Vector3[] vertices = new Vector3[steps * 2];
			Vector2[] uv = new Vector2[steps * 2];
			for (int i = 0; i < steps; i++)
			{
				float u = steps > 1 ? (float)i / (steps - 1) : 0.0f;
				vertices[i * 2] = new Vector3(u * w, -h, 0.0f);
				vertices[i * 2 + 1] = new Vector3(u * w, 0.0f, 0.0f);
				uv[i * 2] = new Vector2(u, 0.0f);
				uv[i * 2 + 1] = new Vector2(u, 1.0f);
			}
			List<int> triangles = new List<int>((steps - 1) * 6);
			for (int i = 0; i + 1 < steps; i++)
			{
				int k = i * 2;
				add_quad(triangles, vertices, k + 1, k + 3, k, k + 2);
			}

			mesh.vertices = vertices;
			mesh.uv = uv;
			mesh.uv2 = uv;
			mesh.colors = filled(vertices.Length, Color.white);
			mesh.triangles = triangles.ToArray();
			mesh.RecalculateBounds();
			return mesh;
		}

		//-------------------------------------------------------------------
		// charts
		//
		// A chart mesh (syvelinGui3dMeshChart) is built in its own object's space, which its owners
		// turn by +90 degrees about z. A chart point (x, y) - x along the chart (0..1 for the chart
		// controller, world units for the line borders), y its value - goes to
		// (y * canvasSize.x, -x * canvasSize.y, 0): once turned, it lands at
		// (x * canvasSize.y, y * canvasSize.x), x to the right and the value upwards, value 0 on the
		// object's origin. Lines are LINE_THICKNESS wide, whatever the canvas size.

		/// A polyline through the points, LINE_THICKNESS wide, with miter joints (closed when the
		/// last point is the first). Two vertices per point (left, right of the way), coloured with
		/// that point's colour (white past the end of colors).
		public static Mesh CreateChartLine(Vector3[] points, Color[] colors, Vector3 canvasSize, Mesh mesh)
		{
			mesh = prepare(mesh);
			List<Vector3> path = new List<Vector3>();
			List<Color> pathColors = new List<Color>();
			int n = points != null ? points.Length : 0;
			for (int i = 0; i < n; i++)
			{
				Vector3 p = chart_point(points[i].x, points[i].y, canvasSize);
				if (path.Count > 0 && (p - path[path.Count - 1]).sqrMagnitude < 1E-12f)
				{
					continue;
				}
				path.Add(p);
				pathColors.Add(color_at(colors, i));
			}
			int count = path.Count;
			if (count < 2)
			{
				mesh.RecalculateBounds();
				return mesh;
			}
			bool closed = count > 2 && (path[0] - path[count - 1]).sqrMagnitude < 1E-12f;
			float half = LINE_THICKNESS * 0.5f;

			Vector3[] vertices = new Vector3[count * 2];
			Color[] vertexColors = new Color[count * 2];
			for (int i = 0; i < count; i++)
			{
				bool hasPrev = i > 0 || closed;
				bool hasNext = i < count - 1 || closed;
				Vector3 prev = i > 0 ? path[i - 1] : path[count - 2];
				Vector3 next = i < count - 1 ? path[i + 1] : path[1];
				Vector3 offset = miter_offset(hasPrev ? prev : path[i], path[i], hasNext ? next : path[i], hasPrev, hasNext, half);
				vertices[i * 2] = path[i] + offset;
				vertices[i * 2 + 1] = path[i] - offset;
				vertexColors[i * 2] = vertexColors[i * 2 + 1] = pathColors[i];
			}
			List<int> triangles = new List<int>((count - 1) * 6);
			for (int i = 0; i + 1 < count; i++)
			{
				int k = i * 2;
				add_quad(triangles, vertices, k, k + 2, k + 1, k + 3);
			}
			return fill_chart(mesh, vertices, vertexColors, triangles);
		}

		/// Separate segments: points[2 * i] to points[2 * i + 1], LINE_THICKNESS wide. Four
		/// vertices per segment, coloured with its two points' colours (white past the end of
		/// colors); a segment of no length is left out.
		public static Mesh CreateChartMixedLine(Vector3[] points, Color[] colors, Vector3 canvasSize, Mesh mesh)
		{
			mesh = prepare(mesh);
			int segments = points != null ? points.Length / 2 : 0;
			float half = LINE_THICKNESS * 0.5f;
			List<Vector3> vertices = new List<Vector3>(segments * 4);
			List<Color> vertexColors = new List<Color>(segments * 4);
			for (int i = 0; i < segments; i++)
			{
				Vector3 a = chart_point(points[i * 2].x, points[i * 2].y, canvasSize);
				Vector3 b = chart_point(points[i * 2 + 1].x, points[i * 2 + 1].y, canvasSize);
				Vector3 d = b - a;
				if (d.sqrMagnitude < 1E-12f)
				{
					continue;
				}
				Vector3 offset = left_normal(d) * half;
				Color ca = color_at(colors, i * 2);
				Color cb = color_at(colors, i * 2 + 1);
				vertices.Add(a + offset);
				vertices.Add(b + offset);
				vertices.Add(a - offset);
				vertices.Add(b - offset);
				vertexColors.Add(ca);
				vertexColors.Add(cb);
				vertexColors.Add(ca);
				vertexColors.Add(cb);
			}
			Vector3[] vertexArray = vertices.ToArray();
			List<int> triangles = new List<int>(vertexArray.Length / 4 * 6);
			for (int k = 0; k < vertexArray.Length; k += 4)
			{
				add_quad(triangles, vertexArray, k, k + 1, k + 2, k + 3);
			}
			if (vertexArray.Length == 0)
			{
				mesh.RecalculateBounds();
				return mesh;
			}
			return fill_chart(mesh, vertexArray, vertexColors.ToArray(), triangles);
		}

		/// The area between the polyline through the points and the value 0, all of the given
		/// colour: two vertices per point (on the line, on the zero line), with a point added
		/// where the line crosses zero so that no quad twists.
		public static Mesh CreateChartAreaLine(Vector3[] points, Color color, Vector3 canvasSize, Mesh mesh)
		{
			mesh = prepare(mesh);
			int n = points != null ? points.Length : 0;
			if (n < 2)
			{
				mesh.RecalculateBounds();
				return mesh;
			}
			List<Vector2> path = new List<Vector2>(n * 2);
			for (int i = 0; i < n; i++)
			{
				Vector2 p = new Vector2(points[i].x, points[i].y);
				if (i > 0)
				{
					Vector2 q = path[path.Count - 1];
					if ((q.y < 0.0f && p.y > 0.0f) || (q.y > 0.0f && p.y < 0.0f))
					{
						float f = q.y / (q.y - p.y);
						path.Add(new Vector2(q.x + (p.x - q.x) * f, 0.0f));
					}
				}
				path.Add(p);
			}
			int count = path.Count;
			Vector3[] vertices = new Vector3[count * 2];
			for (int i = 0; i < count; i++)
			{
				vertices[i * 2] = chart_point(path[i].x, path[i].y, canvasSize);
				vertices[i * 2 + 1] = chart_point(path[i].x, 0.0f, canvasSize);
			}
			List<int> triangles = new List<int>((count - 1) * 6);
			for (int i = 0; i + 1 < count; i++)
			{
				int k = i * 2;
				add_quad(triangles, vertices, k, k + 2, k + 1, k + 3);
			}
			return fill_chart(mesh, vertices, filled(vertices.Length, color), triangles);
		}

		/// Column chart: bar i spans chart x [spacesBetweenBars[i], + widthBars[i]] (the bar's
		/// start, as syvelinGui3dMeshChart.GetChartValueAtDelta reads it) and is a stack of
		/// barsSteps[i] blocks: block j goes from the sum of the bar's previous heights to that
		/// sum plus barsStepsHeight[j] (negative heights stack downwards), in barsStepsColors[j].
		/// Heights and colours of all bars follow each other in the step arrays. Four vertices
		/// per block.
		public static Mesh CreateChartColumn2(int barsCount, float[] spacesBetweenBars, float[] widthBars, int[] barsSteps, float[] barsStepsHeight, Color[] barsStepsColors, Vector3 canvasSize, Mesh mesh)
		{
			mesh = prepare(mesh);
			List<Vector3> vertices = new List<Vector3>();
			List<Color> vertexColors = new List<Color>();
			int bars = barsCount;
			bars = Mathf.Min(bars, spacesBetweenBars != null ? spacesBetweenBars.Length : 0);
			bars = Mathf.Min(bars, widthBars != null ? widthBars.Length : 0);
			bars = Mathf.Min(bars, barsSteps != null ? barsSteps.Length : 0);
			int heights = barsStepsHeight != null ? barsStepsHeight.Length : 0;
			int step = 0;
			for (int i = 0; i < bars; i++)
			{
				float x0 = spacesBetweenBars[i];
				float x1 = x0 + widthBars[i];
				float top = 0.0f;
				for (int j = 0; j < barsSteps[i] && step < heights; j++, step++)
				{
					float bottom = top;
					top += barsStepsHeight[step];
					Color c = color_at(barsStepsColors, step);
					float lo = Mathf.Min(bottom, top);
					float hi = Mathf.Max(bottom, top);
					vertices.Add(chart_point(x0, hi, canvasSize));
					vertices.Add(chart_point(x1, hi, canvasSize));
					vertices.Add(chart_point(x0, lo, canvasSize));
					vertices.Add(chart_point(x1, lo, canvasSize));
					vertexColors.Add(c);
					vertexColors.Add(c);
					vertexColors.Add(c);
					vertexColors.Add(c);
				}
			}
			if (vertices.Count == 0)
			{
				mesh.RecalculateBounds();
				return mesh;
			}
			Vector3[] vertexArray = vertices.ToArray();
			List<int> triangles = new List<int>(vertexArray.Length / 4 * 6);
			for (int k = 0; k < vertexArray.Length; k += 4)
			{
				add_quad(triangles, vertexArray, k, k + 1, k + 2, k + 3);
			}
			return fill_chart(mesh, vertexArray, vertexColors.ToArray(), triangles);
		}

		/// The outline of a w x h rectangle as chart line points (for CreateChartLine with a
		/// canvas size of 1, in a chart object turned by 90 degrees): item coordinates, clockwise
		/// from the top-left corner and closed (the last point is the first). It runs half a line
		/// thickness inside the edge, so the drawn line stays within x [0, w], y [-h, 0]. Corners
		/// chosen by cornersMask are arcs of steps segments around the centres of a rounded
		/// rectangle of the given radius. Colours are white.
		public static void CreateLineRectangle(float w, float h, float radius, int steps, int cornersMask, out Vector3[] points, out Color[] colors)
		{
			float r = clamp_radius(radius, w, h);
			int rounded = rounded_corners(r, steps, cornersMask);
			float inset = Mathf.Min(LINE_THICKNESS * 0.5f, Mathf.Min(Mathf.Abs(w), Mathf.Abs(h)) * 0.5f);
			List<Vector3> outline = new List<Vector3>();
			add_outline(outline, inset, -inset, w - inset, -h + inset, Mathf.Max(r - inset, 0.0f), steps, rounded);
			outline.Add(outline[0]);
			points = outline.ToArray();
			colors = filled(points.Length, Color.white);
		}

		//-------------------------------------------------------------------
		// internals

		private static Mesh prepare(Mesh mesh)
		{
			if (mesh == null)
			{
				return new Mesh();
			}
			mesh.Clear();
			return mesh;
		}

		private static Mesh fill_quad(float w, float h, Mesh mesh)
		{
			mesh = prepare(mesh);
			Vector3[] vertices = new Vector3[]
			{
				new Vector3(0.0f, 0.0f, 0.0f),
				new Vector3(w, 0.0f, 0.0f),
				new Vector3(0.0f, -h, 0.0f),
				new Vector3(w, -h, 0.0f),
			};
			Vector2[] uv = new Vector2[]
			{
				new Vector2(0.0f, 1.0f),
				new Vector2(1.0f, 1.0f),
				new Vector2(0.0f, 0.0f),
				new Vector2(1.0f, 0.0f),
			};
			List<int> triangles = new List<int>(6);
			add_quad(triangles, vertices, 0, 1, 2, 3);

			mesh.vertices = vertices;
			mesh.uv = uv;
			mesh.uv2 = uv;
			mesh.colors = filled(vertices.Length, Color.white);
			mesh.triangles = triangles.ToArray();
			mesh.RecalculateBounds();
			return mesh;
		}

		private static Mesh fill_chart(Mesh mesh, Vector3[] vertices, Color[] colors, List<int> triangles)
		{
			Vector2[] uv = bounds_uv(vertices);
			mesh.vertices = vertices;
			mesh.uv = uv;
			mesh.uv2 = uv;
			mesh.colors = colors;
			mesh.triangles = triangles.ToArray();
			mesh.RecalculateBounds();
			return mesh;
		}

		private static float clamp_radius(float radius, float w, float h)
		{
			return Mathf.Clamp(radius, 0.0f, Mathf.Min(Mathf.Abs(w), Mathf.Abs(h)) * 0.5f);
		}

		/// The corners of the mask that are drawn as arcs: none without radius or segments.
		private static int rounded_corners(float radius, int resolution, int mask)
		{
			if (radius <= 0.0f || resolution <= 0)
			{
				return 0;
			}
			return mask & CORNER_ALL;
		}

		/// Adds the outline of the rectangle [left, right] x [bottom, top], clockwise from the
		/// top-left corner: resolution + 1 points on a quarter circle of the given radius for each
		/// corner in rounded (even when radius is 0, so that outlines built with the same rounded
		/// and resolution match point for point), one point for each other corner.
		private static void add_outline(List<Vector3> points, float left, float top, float right, float bottom, float radius, int resolution, int rounded)
		{
			add_corner(points, left, top, radius, 180.0f, resolution, (rounded & CORNER_TOP_LEFT) != 0, 1.0f, -1.0f);
			add_corner(points, right, top, radius, 90.0f, resolution, (rounded & CORNER_TOP_RIGHT) != 0, -1.0f, -1.0f);
			add_corner(points, right, bottom, radius, 0.0f, resolution, (rounded & CORNER_BOTTOM_RIGHT) != 0, -1.0f, 1.0f);
			add_corner(points, left, bottom, radius, -90.0f, resolution, (rounded & CORNER_BOTTOM_LEFT) != 0, 1.0f, 1.0f);
		}

		/// One corner at (x, y): its point, or an arc from startAngle turning clockwise by 90
		/// degrees around the centre (x + sx * radius, y + sy * radius).
		private static void add_corner(List<Vector3> points, float x, float y, float radius, float startAngle, int resolution, bool isRounded, float sx, float sy)
		{
			if (isRounded == false)
			{
				points.Add(new Vector3(x, y, 0.0f));
				return;
			}
			float cx = x + sx * radius;
			float cy = y + sy * radius;
			for (int s = 0; s <= resolution; s++)
			{
				float angle = (startAngle - 90.0f * s / resolution) * Mathf.Deg2Rad;
				points.Add(new Vector3(cx + Mathf.Cos(angle) * radius, cy + Mathf.Sin(angle) * radius, 0.0f));
			}
		}

		private static Vector3 chart_point(float x, float y, Vector3 canvasSize)
		{
			return new Vector3(y * canvasSize.x, -x * canvasSize.y, 0.0f);
		}

		private static Vector3 left_normal(Vector3 direction)
		{
			Vector3 d = direction.normalized;
			return new Vector3(-d.y, d.x, 0.0f);
		}

		/// The offset, from point p, of the left edge of a line half wide that comes from prev
		/// and goes to next: the miter of the two segments' normals, no longer than MITER_LIMIT
		/// half widths.
		private static Vector3 miter_offset(Vector3 prev, Vector3 p, Vector3 next, bool hasPrev, bool hasNext, float half)
		{
			if (hasPrev == false)
			{
				return left_normal(next - p) * half;
			}
			Vector3 nPrev = left_normal(p - prev);
			if (hasNext == false)
			{
				return nPrev * half;
			}
			Vector3 nNext = left_normal(next - p);
			Vector3 sum = nPrev + nNext;
			if (sum.sqrMagnitude < 1E-8f)
			{
				return nPrev * half;
			}
			Vector3 miter = sum.normalized;
			float cos = Vector3.Dot(miter, nPrev);
			float length = cos > 1E-6f ? half / cos : half * MITER_LIMIT;
			return miter * Mathf.Min(length, half * MITER_LIMIT);
		}

		/// Two triangles for the quad of corners topLeft, topRight, bottomLeft, bottomRight.
		private static void add_quad(List<int> triangles, Vector3[] vertices, int topLeft, int topRight, int bottomLeft, int bottomRight)
		{
			add_triangle(triangles, vertices, topLeft, topRight, bottomLeft);
			add_triangle(triangles, vertices, bottomLeft, topRight, bottomRight);
		}

		/// Adds a triangle turning clockwise as the GUI camera sees it (x right, y up).
		private static void add_triangle(List<int> triangles, Vector3[] vertices, int a, int b, int c)
		{
			Vector3 ab = vertices[b] - vertices[a];
			Vector3 ac = vertices[c] - vertices[a];
			float z = ab.x * ac.y - ab.y * ac.x;
			triangles.Add(a);
			if (z > 0.0f)
			{
				triangles.Add(c);
				triangles.Add(b);
			}
			else
			{
				triangles.Add(b);
				triangles.Add(c);
			}
		}

		/// uv of the w x h item rectangle: (0, 0) at its bottom-left corner, (1, 1) at its top-right.
		private static Vector2[] rect_uv(Vector3[] vertices, float w, float h)
		{
			Vector2[] uv = new Vector2[vertices.Length];
			for (int i = 0; i < vertices.Length; i++)
			{
				float u = w != 0.0f ? vertices[i].x / w : 0.0f;
				float v = h != 0.0f ? 1.0f + vertices[i].y / h : 0.0f;
				uv[i] = new Vector2(u, v);
			}
			return uv;
		}

		/// uv spread over the vertices' bounding rectangle, (0, 0) at its bottom-left corner.
		private static Vector2[] bounds_uv(Vector3[] vertices)
		{
			Vector2[] uv = new Vector2[vertices.Length];
			if (vertices.Length == 0)
			{
				return uv;
			}
			float minX = vertices[0].x, maxX = vertices[0].x, minY = vertices[0].y, maxY = vertices[0].y;
			for (int i = 1; i < vertices.Length; i++)
			{
				minX = Mathf.Min(minX, vertices[i].x);
				maxX = Mathf.Max(maxX, vertices[i].x);
				minY = Mathf.Min(minY, vertices[i].y);
				maxY = Mathf.Max(maxY, vertices[i].y);
			}
			float dx = maxX - minX;
			float dy = maxY - minY;
			for (int i = 0; i < vertices.Length; i++)
			{
				uv[i] = new Vector2(dx > 0.0f ? (vertices[i].x - minX) / dx : 0.0f, dy > 0.0f ? (vertices[i].y - minY) / dy : 0.0f);
			}
			return uv;
		}

		private static Color color_at(Color[] colors, int index)
		{
			return colors != null && index >= 0 && index < colors.Length ? colors[index] : Color.white;
		}

		private static Color[] filled(int count, Color color)
		{
			Color[] colors = new Color[count];
			for (int i = 0; i < count; i++)
			{
				colors[i] = color;
			}
			return colors;
		}
	}
}
