/*
 * Produces grid cell positions for lines, rectangle outlines, filled rectangles and flood fills,
 * all as lazy sequences built with yield. DrawRect builds its outline from four DrawLine calls.
 * The two FloodFill overloads recurse through the four orthogonal neighbours and pass cells up
 * through nested enumerators, so nothing is visited, and no grid cell is written, until the caller
 * enumerates that far.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;

using BelowTheStone;

using UnityEngine;

using Unity.Mathematics;

public static class DrawUtil {

    /// <summary>
    /// Bresenham stepping with integer error: each step moves x, y or both toward end. Tracing
    /// (0,0) to (3,1): delta=(3,-1), shift=(1,1), error=2, giving (0,0), (1,0), (2,1), (3,1). Both
    /// endpoints are included, and start==end yields one point.
    /// </summary>
    public static IEnumerable<Vector2Int> DrawLine(Vector2Int start, Vector2Int end) {
        // delta of exact value and rounded value of the dependent variable
        int2 delta = math.int2(math.abs(end.x - start.x), -math.abs(end.y - start.y));
        int2 shift = math.int2(start.x < end.x ? 1 : -1, start.y < end.y ? 1 : -1);
        // delta.y is stored negated, so a single sum tracks how far the line has drifted from the
        // exact line on both axes.
        int error = delta.x + delta.y;

        while (true) {
            yield return start;
            if (start.x == end.x && start.y == end.y) {
                break;
            }

            int e2 = 2 * error;

            // e_xy + e_x > 0
            if (e2 >= delta.y) {
                // Stops the walk rather than stepping x past end once x has already reached it.
                if (start.x == end.x) {
                    break;
                }
                error += delta.y;
                start.x += shift.x;
            }

            // e_xy + e_y < 0
            if (e2 <= delta.x) {
                if (start.y == end.y) {
                    break;
                }
                error += delta.x;
                start.y += shift.y;
            }
        }
    }

    /// <summary>
    /// Draws the four edges of the cells inside rect, with max treated as exclusive. Each corner is
    /// yielded twice, once by each edge through it; for position (0,0) and size (3,2) the corners
    /// are (0,0), (2,0), (0,1) and (2,1).
    /// </summary>
    public static IEnumerable<Vector2Int> DrawRect(RectInt rect) {
        Vector2Int bottomRight = rect.position + new Vector2Int(rect.size.x - 1, 0);
        Vector2Int topLeft = rect.position + new Vector2Int(0, rect.size.y - 1);
        Vector2Int upperRight = rect.max - Vector2Int.one;

        foreach (var pos in DrawLine(rect.position, bottomRight)) {
            yield return pos;
        }
        foreach (var pos in DrawLine(rect.position, topLeft)) {
            yield return pos;
        }
        foreach (var pos in DrawLine(topLeft, upperRight)) {
            yield return pos;
        }
        foreach (var pos in DrawLine(bottomRight, upperRight)) {
            yield return pos;
        }
    }

    /// <summary>
    /// Row by row from yMin, with xMax and yMax exclusive; a zero or negative size yields nothing.
    /// </summary>
    public static IEnumerable<Vector2Int> FillRect(RectInt rect) {
        for (int y = rect.yMin; y < rect.yMax; y++) {
            for (int x = rect.xMin; x < rect.xMax; x++) {
                yield return new Vector2Int(x, y);
            }
        }
    }

    /// <summary>
    /// Yields each 4-connected cell reachable from startPos whose value equals oldValue. There is
    /// no bounds check, so gridGetter must handle any position, and the shared visited set ensures
    /// each cell is tested only once.
    /// </summary>
    public static IEnumerable<Vector2Int> FloodFill<T>(Vector2Int startPos, T newValue, T oldValue, Func<Vector2Int, T> gridGetter, HashSet<Vector2Int> visited = null)
        where T : IEquatable<T> {
        // The getter cannot mark a cell filled, so the cells already taken are kept in visited
        visited ??= new HashSet<Vector2Int>();
        if (visited.Add(startPos) && gridGetter(startPos).Equals(oldValue)) {
            yield return startPos;
            foreach (var pos in FloodFill(startPos + Vector2Int.up, newValue, oldValue, gridGetter, visited)) yield return pos;
            foreach (var pos in FloodFill(startPos + Vector2Int.down, newValue, oldValue, gridGetter, visited)) yield return pos;
            foreach (var pos in FloodFill(startPos + Vector2Int.left, newValue, oldValue, gridGetter, visited)) yield return pos;
            foreach (var pos in FloodFill(startPos + Vector2Int.right, newValue, oldValue, gridGetter, visited)) yield return pos;
        }
    }

    /// <summary>
    /// Writes newValue into each matching cell before recursing, so the grid itself marks which
    /// cells are done. Only neighbours that pass IsInGrid are followed, but startPos itself is read
    /// without that check.
    /// </summary>
    public static IEnumerable<Vector2Int> FloodFill<T>(Grid2D<T> grid, Vector2Int startPos, T newValue, T oldValue)
        where T : IEquatable<T> {
        if (grid[startPos].Equals(oldValue)) {
            grid[startPos] = newValue;
            yield return startPos;
            Vector2Int up = startPos + Vector2Int.up;
            if (grid.IsInGrid(up)) {
                foreach (var pos in FloodFill(grid, up, newValue, oldValue)) yield return pos;
            }
            Vector2Int down = startPos + Vector2Int.down;
            if (grid.IsInGrid(down)) {
                foreach (var pos in FloodFill(grid, down, newValue, oldValue)) yield return pos;
            }
            Vector2Int left = startPos + Vector2Int.left;
            if (grid.IsInGrid(left)) {
                foreach (var pos in FloodFill(grid, left, newValue, oldValue)) yield return pos;
            }
            Vector2Int right = startPos + Vector2Int.right;
            if (grid.IsInGrid(right)) {
                foreach (var pos in FloodFill(grid, right, newValue, oldValue)) yield return pos;
            }
        }
    }


}
