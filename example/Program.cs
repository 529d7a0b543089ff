using System;
using BelowTheStone;
using BelowTheStone.Util;
using UnityEngine;

// Draws a room of a cave level as the game would: walls, a floor, and ore scattered on the floor.
// Usage: dotnet run --project example -- SEED
Rand.SetSeed(args.Length > 0 ? uint.Parse(args[0]) : 1);

var level = new Grid2D<char>(22, 8);
var room = new RectInt(0, 0, level.Width, level.Height);
foreach (Vector2Int wall in DrawUtil.DrawRect(room))
{
    level[wall] = '#';
}

var floorTiles = new SimpleArrayPicker<char>();
floorTiles.AddItem('.', 85f);
floorTiles.AddItem('c', 10f);
floorTiles.AddItem('g', 5f);
foreach (Vector2Int floor in DrawUtil.FillRect(new RectInt(1, 1, room.width - 2, room.height - 2)))
{
    level[floor] = floorTiles.PickItem(Rand.NextFloat()).item;
}

for (int y = level.Height - 1; y >= 0; y--)
{
    var row = new char[level.Width];
    for (int x = 0; x < level.Width; x++)
    {
        row[x] = level[x, y];
    }

    Console.WriteLine(new string(row));
}
