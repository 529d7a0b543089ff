/*
 * Stores a width-by-height grid in one flat row-major array at index x + y * width, read or
 * written by coordinate, Vector2Int or flat index. Iterate yields coordinates and the enumerator
 * yields values in the same row-by-row order, so the nth coordinate matches the nth value.
 */
namespace BelowTheStone
{
    using System.Collections.Generic;
    using UnityEngine;

    public sealed class FastGrid2D<T> : IReadOnlyList<T>
    {
        private T[] grid;
        private readonly int width;
        private readonly int height;
        private readonly int count;

        public int Width => width;
        public int Height => height;
        public Vector2Int Size => new(width, height);
        public T[] Grid => grid;
        public int Count => count;

        // Create a default grid with size width * height
        public FastGrid2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            count = width * height;
            grid = new T[width * height];
        }

        // Create a grid populated with an array without any copies
        public FastGrid2D(T[] inArray, int width, int height)
        {
            // The array is kept as the backing store, and Count comes from width * height rather
            // than from its length.
            this.width = width;
            this.height = height;
            count = width * height;
            grid = inArray;
        }

        public T this[int x, int y]
        {
            // No bounds check here: an x past the row end wraps into the next row, e.g. in a
            // 4-wide grid (4,0) reads index 4, which is (0,1), so use IsInGrid first.
            get => grid[coordToIndex(x, y)];
            set => grid[coordToIndex(x, y)] = value;
        }

        public T this[Vector2Int coord]
        {
            get => grid[coordToIndex(coord.x, coord.y)];
            set => grid[coordToIndex(coord.x, coord.y)] = value;
        }

        public T this[int index]
        {
            get => grid[index];
            set => grid[index] = value;
        }

        public int coordToIndex(int x, int y)
        {
            // Example: width 4, (1, 2) gives 1 + 2 * 4 = 9.
            return x + y * width;
        }

        private int coordToIndex(Vector2Int coord)
        {
            return coordToIndex(coord.x, coord.y);
        }

        private int coordToIndex(int x, int y, int width)
        {
            return x + y * width;
        }

        public bool IsInGrid(int x, int y)
        {
            return x >= 0 && y >= 0 && x < width && y < height;
        }

        public bool IsInGrid(Vector2Int point)
        {
            return IsInGrid(point.x, point.y);
        }

        // Iterating through all points in the grid
        public IEnumerable<Vector2Int> Iterate()
        {
            for (var y = 0; y < height; y++)
            {
                for (var x = 0; x < width; x++)
                {
                    yield return new Vector2Int(x, y);
                }
            }
        }

        // Iterating through all values in the grid
        public IEnumerator<T> GetEnumerator()
        {
            for (var i = 0; i < count; i++)
            {
                yield return grid[i];
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // Walks the whole backing array, which can yield more items than Count if a longer
            // array was passed in.
            return grid.GetEnumerator();
        }
    }
}
