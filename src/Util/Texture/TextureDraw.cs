/*
 * Extension methods that draw into a Texture2D pixel by pixel with SetPixel. DrawLine walks an
 * integer error-term line and draws its two end pixels at half brightness. DrawLine2 is a
 * Bresenham walk in every direction, and DrawRect uses it for the four edges. FillColor sets every
 * pixel row by row.
 */
using Unity.Mathematics;
using UnityEngine;

public static class TextureDraw
{
	public static void DrawLine(this Texture2D tex, Vector2Int start, Vector2Int end, Color color)
	{
		Vector2Int p = start;
		Vector2Int step = Vector2Int.one;
		Vector2Int delta = end - start;
		if (delta.x < 0)
		{
			delta.x = -delta.x;
			step.x = -step.x;
		}
		if (delta.y < 0)
		{
			delta.y = -delta.y;
			step.y = -step.y;
		}
		// The error starts at the minor delta minus half the major delta. For (0,0) to (4,2) it is
		// 0, and the walk sets (0,0), (1,0), (2,1) and (3,1), then the end pixel.
		int error = delta.x >= delta.y ? delta.y - (delta.x >> 1) : delta.x - (delta.y >> 1);
		// The loop is bounded by the Euclidean length, which is never below the max(dx, dy) steps
		// the walk takes.
		float dist = (end - start).magnitude;
		bool first = true;
		Color.RGBToHSV(color, out float h, out float s, out float v);
		Color lineEnd = Color.HSVToRGB(h, s, v * 0.5f);
		int i = 0;
		while (p != end && i < dist)
		{
			Color col = color;
			if (first)
			{
				col = lineEnd;
				first = false;
			}
			tex.SetPixel(p.x, p.y, col);
			if (delta.x >= delta.y)
			{
				p.x += step.x;
				if (error > 0)
				{
					p.y += step.y;
					error -= delta.x;
				}
				error += delta.y;
			}
			else
			{
				p.y += step.y;
				if (error > 0)
				{
					p.x += step.x;
					error -= delta.y;
				}
				error += delta.x;
			}
			i++;
			if (i >= dist)
			{
				Debug.Log($"{start} {end} {p}");
			}
		}
		tex.SetPixel(end.x, end.y, lineEnd);
	}

	public static void DrawLine2(this Texture2D tex, int2 start, int2 end, Color color)
	{
		DrawLine2(tex, new Vector2Int(start.x, start.y), new Vector2Int(end.x, end.y), color);
	}

	public static void DrawLine2(this Texture2D tex, Vector2Int start, Vector2Int end, Color color)
	{
		// dy is stored negative so one error term tracks both axes; e2 then picks an x step, a y
		// step, or both for a diagonal.
		int2 delta = math.int2(math.abs(end.x - start.x), -math.abs(end.y - start.y));
		int2 shift = math.int2(start.x < end.x ? 1 : -1, start.y < end.y ? 1 : -1);
		int error = delta.x + delta.y;
		while (true)
		{
			tex.SetPixel(start.x, start.y, color);
			if (start.x == end.x && start.y == end.y)
			{
				return;
			}
			int e2 = 2 * error;
			if (e2 >= delta.y)
			{
				if (start.x == end.x)
				{
					return;
				}
				error += delta.y;
				start.x += shift.x;
			}
			if (e2 <= delta.x)
			{
				if (start.y == end.y)
				{
					return;
				}
				error += delta.x;
				start.y += shift.y;
			}
		}
	}

	public static void DrawRect(this Texture2D tex, RectInt rect, Color color)
	{
		// RectInt.max is exclusive, so the edges end one pixel in. A 4x3 rect at the origin gives
		// corners (3,0), (0,2) and (3,2).
		Vector2Int bottomRight = rect.position + new Vector2Int(rect.size.x - 1, 0);
		Vector2Int topLeft = rect.position + new Vector2Int(0, rect.size.y - 1);
		Vector2Int upperRight = rect.max - Vector2Int.one;
		tex.DrawLine2(rect.position, bottomRight, color);
		tex.DrawLine2(rect.position, topLeft, color);
		tex.DrawLine2(topLeft, upperRight, color);
		tex.DrawLine2(bottomRight, upperRight, color);
	}

	public static void FillColor(this Texture2D tex, Color color)
	{
		for (int y = 0; y < tex.height; y++)
		{
			for (int x = 0; x < tex.width; x++)
			{
				tex.SetPixel(x, y, color);
			}
		}
	}
}
