using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ear-clipping triangulation of a simple polygon.
/// </summary>
public class Triangulator
{
	private Vector2[] _points;

	public Triangulator(Vector2[] points)
	{
		_points = points;
	}

	/// <summary>
	/// Three indices into the points per triangle, each clockwise in the XY plane: the front face
	/// of a mesh seen by a camera looking along +z.
	/// </summary>
	public int[] Triangulate()
	{
		List<int> indices = new List<int>();
		List<int> polygon = new List<int>();
		for (int i = 0; i < _points.Length; i++)
		{
			polygon.Add(i);
		}
		// Clipping walks the polygon counter-clockwise.
		if (SignedArea() < 0f)
		{
			polygon.Reverse();
		}
		while (polygon.Count > 2)
		{
			int ear = FindEar(polygon);
			// Only degenerate (collinear) remains have no ear; they are left out.
			if (ear < 0)
			{
				break;
			}
			int count = polygon.Count;
			indices.Add(polygon[(ear + count - 1) % count]);
			indices.Add(polygon[(ear + 1) % count]);
			indices.Add(polygon[ear]);
			polygon.RemoveAt(ear);
		}
		return indices.ToArray();
	}

	private float SignedArea()
	{
		float area = 0f;
		for (int i = 0; i < _points.Length; i++)
		{
			Vector2 a = _points[i];
			Vector2 b = _points[(i + 1) % _points.Length];
			area += a.x * b.y - b.x * a.y;
		}
		return area * 0.5f;
	}

	/// <summary>
	/// A convex corner whose triangle, edges included, holds no other point of the polygon.
	/// </summary>
	private int FindEar(List<int> polygon)
	{
		int count = polygon.Count;
		for (int i = 0; i < count; i++)
		{
			Vector2 a = _points[polygon[(i + count - 1) % count]];
			Vector2 b = _points[polygon[i]];
			Vector2 c = _points[polygon[(i + 1) % count]];
			if (Cross(a, b, c) <= 0f)
			{
				continue;
			}
			bool isEar = true;
			for (int j = 0; j < count && isEar; j++)
			{
				Vector2 p = _points[polygon[j]];
				if (p != a && p != b && p != c)
				{
					isEar = !(Cross(a, b, p) >= 0f && Cross(b, c, p) >= 0f && Cross(c, a, p) >= 0f);
				}
			}
			if (isEar)
			{
				return i;
			}
		}
		return -1;
	}

	private static float Cross(Vector2 a, Vector2 b, Vector2 c)
	{
		return (b.x - a.x) * (c.y - b.y) - (b.y - a.y) * (c.x - b.x);
	}
}
