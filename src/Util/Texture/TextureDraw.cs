using Unity.Mathematics;
using UnityEngine;

public static class TextureDraw
{
	public static void DrawLine(this Texture2D tex, Vector2Int start, Vector2Int end, Color color)
	{
		Vector2Int p = start;
		Vector2Int d = Vector2Int.one;
		Vector2Int delta = end - start;
		if (delta.x < 0)
		{
			delta.x = -delta.x;
			d.x = -d.x;
		}
		if (delta.y < 0)
		{
			delta.y = -delta.y;
			d.y = -d.y;
		}
		int g = delta.x >= delta.y ? delta.y - (delta.x >> 1) : delta.x - (delta.y >> 1);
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
				p.x += d.x;
				if (g > 0)
				{
					p.y += d.y;
					g -= delta.x;
				}
				g += delta.y;
			}
			else
			{
				p.y += d.y;
				if (g > 0)
				{
					p.x += d.x;
					g -= delta.y;
				}
				g += delta.x;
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
		int2 d = math.int2(math.abs(end.x - start.x), -math.abs(end.y - start.y));
		int2 s = math.int2(start.x < end.x ? 1 : -1, start.y < end.y ? 1 : -1);
		int e = d.x + d.y;
		while (true)
		{
			tex.SetPixel(start.x, start.y, color);
			if (start.x == end.x && start.y == end.y)
			{
				return;
			}
			int e2 = 2 * e;
			if (e2 >= d.y)
			{
				if (start.x == end.x)
				{
					return;
				}
				e += d.y;
				start.x += s.x;
			}
			if (e2 <= d.x)
			{
				if (start.y == end.y)
				{
					return;
				}
				e += d.x;
				start.y += s.y;
			}
		}
	}

	public static void DrawRect(this Texture2D tex, RectInt rect, Color color)
	{
		Vector2Int tr = rect.position + new Vector2Int(rect.size.x - 1, 0);
		Vector2Int bl = rect.position + new Vector2Int(0, rect.size.y - 1);
		Vector2Int max = rect.max - Vector2Int.one;
		tex.DrawLine2(rect.position, tr, color);
		tex.DrawLine2(rect.position, bl, color);
		tex.DrawLine2(bl, max, color);
		tex.DrawLine2(tr, max, color);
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
