/*
 * Orders by x, then by y, so (1,5) precedes (2,0) and (2,0) precedes (2,3).
 */
using System.Collections.Generic;
using UnityEngine;

public class Vector2IntComparer : IComparer<Vector2Int>
{
	public int Compare(Vector2Int a, Vector2Int b)
	{
		if (a.x == b.x && a.y == b.y) return 0;
		if (a.x < b.x || (a.x == b.x && a.y < b.y)) return -1;
		return 1;
	}
}
