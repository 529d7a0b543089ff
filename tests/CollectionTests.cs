/*
 * Exercises the collection helpers: a bounds-checked Grid2D and an unchecked FastGrid2D, flat,
 * nested and distance-modified weighted pickers, a list-backed queue, a dictionary that
 * round-trips through key and value lists for serialization, and a Vector2Int comparer. Every test
 * builds its own instances; only Rand-based picks touch shared state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelowTheStone;
using BelowTheStone.Util;
using UnityEngine;
using Xunit;

// Tests share Unity's static state (Time, Screen, Input, the scene)
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CollectionTests
{
    /// <summary>
    /// Lets a picker be built from objects that turn themselves into weight-value pairs. This one
    /// always gives "gold" with weight 1.
    /// </summary>
    private class Ore : IWeightValuePair<string>
    {
        public WeightValuePair<string> ToWeightValuePair() => new("gold", 1f);
    }

    [Fact]
    public void CheckedGrid2D()
    {
        var grid = new Grid2D<int>(3, 2);
        grid[1, 0] = 5;
        grid[new Vector2Int(2, 1)] = 7;
        ref int cell = ref grid.Index(0, 1);
        cell = 9;

        // Cells are stored row by row at index y * width + x. In this 3-wide grid, (1,0) is index
        // 1, (0,1) is 3 and (2,1) is 5. Index returns a ref, so writing through it changes the
        // grid.
        Assert.Equal(new[] { 0, 5, 0, 9, 0, 7 }, grid);
        Assert.Equal(9, grid[new Vector2Int(0, 1)]);
        // An index out of range on either axis throws, instead of wrapping into a neighbouring
        // row.
        Assert.Throws<ArgumentOutOfRangeException>(() => grid[3, 0]);
        Assert.Throws<ArgumentOutOfRangeException>(() => grid[0, -1]);
        Assert.Equal(new Vector2Int(1, 0), grid.Iterate().ElementAt(1));
        Assert.Equal(6, grid.Iterate().Count());

        // Cells keep their coordinates where they fit both sizes: (0,0)=0, (1,0)=5, (0,1)=9 and
        // (1,1)=0 survive. Column x = 2, holding 0 and 7, is dropped, and the new row y = 2 starts
        // at zero.
        grid.Resize(2, 3);
        Assert.Equal(new[] { 0, 5, 9, 0, 0, 0 }, grid);
        Assert.Equal(6, grid.Count);
    }

    [Fact]
    public void UncheckedGrid2D()
    {
        var grid = new FastGrid2D<int>(3, 2);
        grid[2, 1] = 4;

        Assert.Equal(4, grid[new Vector2Int(2, 1)]);
        // The flat index of (2,1) in a 3-wide grid is 1 * 3 + 2 = 5. IsInGrid rejects x past the
        // width and negative y.
        Assert.Equal(4, grid[5]);
        Assert.True(grid.IsInGrid(2, 1));
        Assert.False(grid.IsInGrid(3, 1));
        Assert.False(grid.IsInGrid(new Vector2Int(0, -1)));
        Assert.Equal(new Vector2Int(0, 1), grid.Iterate().ElementAt(3));
    }

    [Fact]
    public void WeightedPick()
    {
        // The pick value is scaled by the total weight of 4. So 0.7 gives 2.8, which falls in
        // rock's range below 3, and 0.8 gives 3.2, which falls in gold's. A value of 1 lands on
        // the last item with weight. The zero-weight "void" never comes out over 1000 picks,
        // whether Pick uses its own randomness or a given System.Random.
        var items = new List<PickableItem<string>> { new("rock", 3f), new("gold", 1f), new("void", 0f) };
        var picker = new SimpleArrayPicker<string>(items);
        Assert.Equal("rock", picker.PickItem(0.7f).item);
        Assert.Equal("gold", picker.PickItem(0.8f).item);
        Assert.Equal("gold", picker.PickItem(1f).item);
        for (var i = 0; i < 1000; i++)
        {
            Assert.NotEqual("void", picker.Pick());
            Assert.NotEqual("void", picker.Pick(new System.Random(i)));
        }

        // Changing an item's weight takes effect only after RefreshWeights. With gold at 0, 0.9
        // falls to rock.
        items[1].weight = 0f;
        picker.RefreshWeights();
        Assert.Equal("rock", picker.PickItem(0.9f).item);

        var added = new SimpleArrayPicker<string>();
        added.AddItem("rock", 3f);
        added.AddItem("gold", 1f);
        var pairs = new SimpleArrayPicker<string>(new List<WeightValuePair<string>> { new("rock", 3f), new("gold") });
        var fromInterface = new SimpleArrayPicker<string>(new IWeightValuePair<string>[] { new Ore() });
        Assert.Equal("gold", added.PickItem(0.8f).item);
        Assert.Equal("gold", pairs.PickItem(0.8f).item);
        Assert.Equal("gold", fromInterface.Pick());
        // TotalItems counts the items, not their weights.
        Assert.Equal(2, pairs.TotalItems);
    }

    [Fact]
    public void NestedWeightedPick()
    {
        // A picker can hold another picker as an item. With weights 2 and 2, 0.25 falls in rock's
        // half; 0.75 and 1 fall in the nested picker, which then picks one of its own items.
        var ores = new ArrayPicker<string>();
        ores.AddItem("iron", 1f);
        ores.AddItem("gold", 1f);
        var picker = new ArrayPicker<string>();
        picker.AddItem("rock", 2f);
        picker.AddItem(ores, 2f);

        Assert.Equal("rock", picker.Sample(0.25f));
        Assert.Contains(picker.Sample(0.75f), new[] { "iron", "gold" });
        Assert.Contains(picker.Sample(1f), new[] { "iron", "gold" });
        Assert.Contains(picker.Pick(), new[] { "rock", "iron", "gold" });
    }

    [Fact]
    public void WeightedSampleWithModifiers()
    {
        var data = new[] { "rock", "iron", "gold" };
        var weights = new[] { 1f, 1f, 1f };
        var modifiers = new[]
        {
            new ModifierData { distance = 0f },
            new ModifierData { A = 1f, distance = 1f },
            new ModifierData { A = 1f, B = 2f, distance = 1f },
        };

        // With three equal weights, 0.5 * 3 = 1.5 lands on the second item.
        Assert.Equal("iron", WeightedPicker.Sample(data, weights, 0.5f));
        Assert.Equal("gold", WeightedPicker.Sample(data, weights, 1f));
        Assert.Equal("gold", WeightedPicker.SampleWithModifier(data, weights, modifiers, WeightedPicker.ModifierFunc, 1f));
        // Unmodified, 0.2 would land on rock. Iron is expected here instead, so the modifier must
        // shrink rock's share, which has distance 0 and no A, to under a fifth of the total.
        Assert.Equal("iron", WeightedPicker.SampleWithModifier(data, weights, modifiers, WeightedPicker.ModifierFunc, 0.2f));
        Assert.Equal("gold", WeightedPicker.SampleWithModifier(data, weights, modifiers, WeightedPicker.ModifierFunc, 0.9f));
    }

    [Fact]
    public void ListBackedQueue()
    {
        // Dequeue returns items in the order they were enqueued. Dequeuing an empty queue throws
        // IndexOutOfRangeException, and Clear drops any items that are left.
        var queue = new ListQueue<int>(4);
        queue.Enqueue(1);
        queue.Enqueue(2);
        Assert.Equal(1, queue.Dequeue());
        queue.Enqueue(3);
        Assert.Equal(2, queue.Count);
        Assert.Equal(2, queue.Dequeue());
        Assert.Equal(3, queue.Dequeue());
        Assert.Throws<IndexOutOfRangeException>(() => queue.Dequeue());

        queue.Enqueue(4);
        queue.Clear();
        Assert.Equal(0, queue.Count);
    }

    [Fact]
    public void SerializableDictionary()
    {
        // OnBeforeSerialize copies the entries into the key and value lists. OnAfterDeserialize
        // rebuilds the entries from those lists, pairing them by position, so items added to the
        // lists become entries.
        var dictionary = new UDictionary<string, int> { ["iron"] = 2 };
        dictionary.OnBeforeSerialize();
        Assert.Equal(new[] { "iron" }, dictionary.SerializedKeys);
        Assert.Equal(new[] { 2 }, dictionary.SerializedValues);

        dictionary.SerializedKeys.Add("gold");
        dictionary.SerializedValues.Add(5);
        dictionary.OnAfterDeserialize();
        Assert.Equal(5, dictionary["gold"]);
        Assert.Equal(2, dictionary.Count);
    }

    [Fact]
    public void Vector2IntOrdering()
    {
        // Orders by x first, then by y.
        var cells = new List<Vector2Int> { new(1, 0), new(0, 2), new(0, 1) };
        cells.Sort(new Vector2IntComparer());
        Assert.Equal(new List<Vector2Int> { new(0, 1), new(0, 2), new(1, 0) }, cells);
    }
}
