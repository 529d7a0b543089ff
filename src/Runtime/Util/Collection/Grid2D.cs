/*
 * A fixed-size two-dimensional grid stored in one flat array in row-major order, where cell (x, y)
 * lives at index x + y × width. Coordinate access checks bounds and returns a reference, so
 * callers can read or write a cell in place. Resizing builds a new array and copies the
 * overlapping rectangle. Width, height and count are kept in step, and all three plus the array
 * are serialized through Unity's serialized fields.
 */
namespace BelowTheStone
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    [Serializable]
    public class Grid2D<T> : IReadOnlyList<T>
    {
        [SerializeField]
        private T[] grid;

        [SerializeField]
        private int width;

        [SerializeField]
        private int height;

        /// <summary>
        /// Cached width × height, updated together with width and height by both constructors and
        /// by Resize.
        /// </summary>
        [SerializeField]
        private int count;

        public int Width => width;
        public int Height => height;
        public Vector2Int Size => new(width, height);
        public T[] Grid => grid;
        public int Count => count;

        // Create a default grid with size width * height
        public Grid2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            count = width * height;
            grid = new T[width * height];
        }

        // Create a grid populated with an array without any copies
        public Grid2D(T[] inArray, int width, int height)
        {
            this.width = width;
            this.height = height;
            count = width * height;
            grid = inArray;
        }

        /// <summary>
        /// Because this returns a reference, both grid[x, y] = v and grid[x, y].field = v write
        /// into the stored cell.
        /// </summary>
        public ref T this[int x, int y] => ref Index(x, y);

        public ref T this[Vector2Int coord] => ref this[coord.x, coord.y];

        // Do not recommend using this. Using the [x,y] preferably to make accessing more clear
        public T this[int index]
        {
            get => grid[index];
            set => grid[index] = value;
        }

        // more clear alternative to get/set of the [] operator
        public ref T Index(int x, int y)
        {
            if (!IsInGrid(x, y))
            {
                throw new ArgumentOutOfRangeException(
                                                      "(x,y)",
                                                      new Vector2Int(x, y),
                                                      "Given position is outside of Grid2D"
                                                     );
            }

            return ref grid[coordToIndex(x, y)];
        }

        private int coordToIndex(int x, int y)
        {
            // For example, with width 4 the cell (1, 2) maps to 1 + 2 × 4 = 9.
            return x + y * width;
        }

        private int coordToIndex(Vector2Int coord)
        {
            return coordToIndex(coord.x, coord.y);
        }

        /// <summary>
        /// Same mapping with an explicit row length, which Resize uses to address the new array
        /// while the width field still holds the old width.
        /// </summary>
        private int coordToIndex(int x, int y, int width)
        {
            return x + y * width;
        }

        public void Resize(int newWidth, int newHeight)
        {
            // Cells outside the old size start as default(T), and cells beyond the new size are
            // dropped; for example, resizing 3×2 to 2×4 copies only the 2×2 overlap.
            var newGrid = new T[newWidth * newHeight];

            for (var y = 0; y < Math.Min(height, newHeight); y++)
            {
                for (var x = 0; x < Math.Min(width, newWidth); x++)
                {
                    newGrid[coordToIndex(x, y, newWidth)] = grid[coordToIndex(x, y)];
                }
            }

            // The fields change only after the copy, because coordToIndex(x, y) for the old array
            // still has to read the old width.
            width = newWidth;
            height = newHeight;
            count = width * height;
            grid = newGrid;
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
            // Yields in flat-index order, which is row by row and so matches the order of Iterate.
            for (var i = 0; i < count; i++)
            {
                yield return grid[i];
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // Walks the whole backing array rather than stopping at count.
            return grid.GetEnumerator();
        }
    }
}
