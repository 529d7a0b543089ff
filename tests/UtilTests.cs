/*
 * Checks the smaller utilities: HSL colour, game events, screen and UI positions, substrings in a
 * StringBuilder, deep array copies, conversions between engine and math types, drawing on grids,
 * flood fill, hotbar keys, timers, math helpers, the seeded Rand, a state machine and noise.
 * Time.time and Screen.height are static and set directly, so the timer tests drive time by
 * assigning Time.time before each Update. Tests do not run in parallel, which keeps those values
 * from changing under one another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelowTheStone;
using BelowTheStone.Util;
using Noise;
using Unity.Collections;
using Unity.Mathematics;
using UnityEngine;
using Xunit;

public class UtilTests
{
    private class Gem : ICopyable<Gem>
    {
        public int value;

        /// <summary>
        /// Returns a new Gem with the same value, so ArrayCopy can be seen to copy each element.
        /// </summary>
        public ICopyable Copy() => new Gem { value = value };
    }

    [Fact]
    public void HslColour()
    {
        ColorHSL blue = new Color(0f, 0f, 1f).ToHSL();
        // Hue is kept in 0 to 1, so blue's 240° becomes 240 / 360. A grey has zero saturation.
        Assert.Equal(240f / 360f, blue.h, 5);
        Assert.Equal(1f, blue.s, 5);
        Assert.Equal(0.5f, blue.l, 5);
        Assert.Equal(0f, new Color(0.5f, 0.5f, 0.5f).ToHSL().s);

        Color green = new ColorHSL { h = 1f / 3f, s = 1f, l = 0.5f, a = 1f }.ToRGB();
        Assert.Equal((0f, 1f, 0f), (green.r, green.g, green.b));

        // A round trip keeps each channel to 5 decimal places and carries alpha through exactly.
        Color back = new Color(0.2f, 0.4f, 0.6f, 0.5f).ToHSL().ToRGB();
        Assert.Equal(0.2f, back.r, 5);
        Assert.Equal(0.4f, back.g, 5);
        Assert.Equal(0.6f, back.b, 5);
        Assert.Equal(0.5f, back.a);

        // Brighten adds to lightness: 0.5 + 0.25 = 0.75.
        Assert.Equal(0.75f, blue.Brighten(0.25f).l);
    }

    [Fact]
    public void GameEvents()
    {
        var calls = new List<string>();
        var onMined = new GameEvent<int>();
        Action<int> first = ore => calls.Add("first " + ore);
        // Listeners run in the order they were registered. Unregister needs the same delegate
        // instance, so the first listener is kept in a variable. The calls total four: two for 3,
        // one for 4 and "died".
        onMined.Register(first);
        onMined.Register(ore => calls.Add("second " + ore));
        onMined.Invoke(3);
        onMined.Unregister(first);
        onMined.Invoke(4);
        Assert.Equal(new[] { "first 3", "second 3", "second 4" }, calls);

        var onDeath = new GameEvent();
        Action died = () => calls.Add("died");
        onDeath.Register(died);
        onDeath.Invoke();
        onDeath.Unregister(died);
        onDeath.Invoke();
        Assert.Equal(4, calls.Count);
    }

    [Fact]
    public void MouseToUiPosition()
    {
        Screen.height = 600;
        // The y coordinate is flipped against the screen height, 600 - 100 = 500, and x is
        // unchanged.
        Assert.Equal(new Vector2(10f, 500f), UIUtil.CorrectScreenPosition(new Vector2(10f, 100f)));
    }

    [Fact]
    public void StringBuilderSubstring()
    {
        var text = new StringBuilder("iron ore");
        Assert.True(text.ContainsSubstring("ore"));
        Assert.True(text.ContainsSubstring("iron"));
        Assert.False(text.ContainsSubstring("gold"));
        // A pattern longer than the text is never found. The matches above cover both the start
        // and the end of the text.
        Assert.False(text.ContainsSubstring("iron ore!"));
    }

    [Fact]
    public void DeepArrayCopy()
    {
        var gems = new[] { new Gem { value = 1 }, new Gem { value = 2 } };
        Gem[] copies = gems.ArrayCopy();
        Assert.Equal(new[] { 1, 2 }, copies.Select(gem => gem.value));
        Assert.NotSame(gems[0], copies[0]);
        Assert.NotSame(gems[1], copies[1]);
    }

    [Fact]
    public void SmallConversions()
    {
        // Both conversions copy the fields unchanged, negatives included.
        int2 packed = new Vector2Int(3, -4).ToInt2();
        Assert.Equal((3, -4), (packed.x, packed.y));
        Assert.Equal(new Vector2Int(5, 6), new int2(5, 6).ToVec());

        var cells = new NativeArray<int>(new[] { 0, 1, 2, 3, 4, 5 }, Allocator.Temp);
        // Reads the array as a 2D grid; the expected value is the element at flat index 5.
        Assert.Equal(5, cells.Get2D(3, 2, 1));

        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        // GetUnixTime is in seconds, and the check allows 5 seconds either way.
        Assert.InRange(BriribexUtil.GetUnixTime(), now - 5, now + 5);
    }

    [Fact]
    public void GridDrawing()
    {
        var start = new Vector2Int(5, 5);
        // Eight steps cover every direction, each 3 cells along its longer axis. Every line must
        // hold 4 cells that include both ends, and each cell must touch the previous one,
        // diagonals included.
        foreach (Vector2Int step in new[] { new Vector2Int(3, 1), new(-3, 0), new(1, 3), new(1, -3), new(-3, -3), new(0, -3), new(3, 3), new(-3, 2) })
        {
            Vector2Int end = start + step;
            List<Vector2Int> line = DrawUtil.DrawLine(start, end).ToList();
            Assert.Equal(4, line.Count);
            Assert.Equal(start, line[0]);
            Assert.Equal(end, line[^1]);
            for (var i = 1; i < line.Count; i++)
            {
                Assert.InRange(Math.Abs(line[i].x - line[i - 1].x), 0, 1);
                Assert.InRange(Math.Abs(line[i].y - line[i - 1].y), 0, 1);
            }
        }

        // A 3x3 rect at (1,1) has 8 border cells with x and y from 1 to 3, and its centre (2,2) is
        // excluded.
        HashSet<Vector2Int> outline = DrawUtil.DrawRect(new RectInt(1, 1, 3, 3)).ToHashSet();
        Assert.Equal(8, outline.Count);
        Assert.DoesNotContain(new Vector2Int(2, 2), outline);
        Assert.All(outline, cell => Assert.InRange(cell.x, 1, 3));

        // A 3x2 rect at (1,1) fills 6 cells, with x from 1 to 3 and y from 1 to 2.
        List<Vector2Int> filled = DrawUtil.FillRect(new RectInt(1, 1, 3, 2)).ToList();
        Assert.Equal(6, filled.Count);
        Assert.Contains(new Vector2Int(3, 2), filled);
    }

    [Fact]
    public void FloodFill()
    {
        // A wall at x = 2 splits the cave; the fill stays on the left of it
        var cave = new Grid2D<int>(4, 3);
        for (var y = 0; y < 3; y++)
        {
            cave[2, y] = 1;
        }

        // The fill changes connected cells holding 0 to 2. The wall at x = 2 stops it, leaving 2
        // columns of 3 rows, so 6 cells.
        List<Vector2Int> filled = DrawUtil.FloodFill(cave, new Vector2Int(0, 0), 2, 0).ToList();
        Assert.Equal(6, filled.Count);
        Assert.All(filled, cell => Assert.Equal(2, cave[cell]));
        Assert.Equal(0, cave[3, 1]);

        var ground = new Grid2D<int>(4, 3);
        ground[2, 0] = ground[2, 1] = ground[2, 2] = 1;
        // This overload reads cells only through the getter. Returning -1 off the grid makes the
        // grid edge stop the fill. The count runs first without writing anything, and then the
        // loop writes 2 itself while it enumerates.
        Func<Vector2Int, int> getter = cell => ground.IsInGrid(cell) ? ground[cell] : -1;
        Assert.Equal(3, DrawUtil.FloodFill(new Vector2Int(3, 2), 2, 0, getter).Count());
        var received = new List<Vector2Int>();
        foreach (Vector2Int cell in DrawUtil.FloodFill(new Vector2Int(3, 2), 2, 0, getter))
        {
            ground[cell] = 2;
            received.Add(cell);
        }

        Assert.Equal(new[] { new Vector2Int(3, 0), new(3, 1), new(3, 2) }, received.OrderBy(cell => cell.y));
        Assert.Equal(0, ground[0, 0]);
    }

    [Fact]
    public void HotbarKeys()
    {
        // Index i holds Alpha0 + i, so a hotbar slot number maps straight to its key.
        Assert.Equal(Enumerable.Range(0, 10).Select(i => KeyCode.Alpha0 + i), HotbarUtil.hotbarKeys);
        Assert.Equal(KeyCode.Alpha9, HotbarUtil.hotbarKeys[9]);
    }

    [Fact]
    public void InlineTimer()
    {
        // Started at 10 with a 1-second length, the timer is half done at 10.5. Update returns
        // true once, at 11. A timer that does not repeat then reports false and stays stopped.
        Time.time = 10f;
        var timer = new InlineTimer(1f);
        timer.Start();
        Time.time = 10.5f;
        Assert.False(timer.Update());
        Assert.Equal(0.5f, timer.NormalizedTime);
        Time.time = 11f;
        Assert.True(timer.Update());
        Assert.True(timer.TimesUp);
        Time.time = 13f;
        Assert.False(timer.Update());
        Assert.True(timer.Stopped);

        timer.Restart(2f);
        timer.Stop();
        Time.time = 20f;
        Assert.False(timer.Update());
        timer.Running = true;
        Time.time = 22f;
        Assert.True(timer.Update());
        timer.Reset();
        // Reset clears TimesUp, leaves the timer stopped and sets its time back to 0.
        Assert.Equal((false, true, 0f), (timer.TimesUp, timer.Stopped, timer.CurrentTime));

        // Started at 22 with updates every 0.5 s through 25, a 1-second repeating timer goes off 3
        // times, at 23, 24 and 25.
        var repeating = new InlineTimer(1f, repeat: true);
        repeating.Start();
        var goneOff = 0;
        for (var t = 22.5f; t <= 25f; t += 0.5f)
        {
            Time.time = t;
            goneOff += repeating.Update() ? 1 : 0;
        }

        Assert.Equal(3, goneOff);

        // An auto-started timer counts from its first Update, not from the start of the game
        var started = new InlineTimer(1f, autoStart: true);
        // Time.time is still 25 from the loop. The first Update starts the count, and the next
        // one, a second later, goes off.
        Assert.False(started.Update());
        Time.time += 1f;
        Assert.True(started.Update());
    }

    [Fact]
    public void CallbackTimer()
    {
        // A timer that does not repeat calls back once, at 1, and not again at 3. The repeating
        // timer, started at 3, calls back at 4 and at 5, which makes 3 calls, and keeps running.
        var calls = 0;
        Time.time = 0f;
        var timer = new Timer(1f, false, () => calls++);
        timer.StartTimer();
        Time.time = 0.5f;
        timer.TickTimer();
        Assert.Equal(0, calls);
        Time.time = 1f;
        timer.TickTimer();
        Time.time = 3f;
        timer.TickTimer();
        Assert.Equal(1, calls);
        Assert.True(timer.Stopped);

        timer = new Timer(1f, true, () => calls++);
        timer.StartTimer();
        Time.time = 4f;
        timer.TickTimer();
        Time.time = 5f;
        timer.TickTimer();
        Assert.Equal(3, calls);
        Assert.True(timer.Running);
    }

    [Fact]
    public void MathHelpers()
    {
        // mod gives a non-negative result for a negative left side: -1 mod 3 = 2. nfmod does the
        // same for floats: -0.5 mod 2 = 1.5.
        Assert.Equal(2, (-1).mod(3));
        Assert.Equal(1, 4.mod(3));
        Assert.Equal(1.5f, (-0.5f).nfmod(2f));
        Assert.Equal(50f, MathUtil.Remap(5f, 0f, 10f, 0f, 100f));
        Assert.Equal(3u, MathUtil.Clamp(1u, 3u, 5u));
        Assert.Equal(5u, MathUtil.Clamp(9u, 3u, 5u));
        // 20 * log10(10) = 20. A linear 0 gives a floor of -144 rather than negative infinity.
        Assert.Equal(20f, MathUtil.LinearToDecibel(10f), 4);
        Assert.Equal(-144f, MathUtil.LinearToDecibel(0f));
        Assert.Equal(10f, MathUtil.DecibelToLinear(20f), 4);
        // Directions are numbered counterclockwise from +x in 45° steps: right 0, up-right 1, up
        // 2, left 4, down 6.
        Assert.Equal(new[] { 0, 1, 2, 4, 6 },
            new[] { new Vector2(1, 0), new(1, 1), new(0, 1), new(-1, 0), new(0, -1) }.Select(v => v.To8Way()));

        // The angle is in degrees and turns counterclockwise, so +x becomes +y.
        Vector2 turned = new Vector2(1f, 0f).Rotate(90f);
        Assert.Equal(0f, turned.x, 5);
        Assert.Equal(1f, turned.y, 5);
        // 7 in rows of 3 gives x = 7 % 3 = 1 and y = 7 / 3 = 2.
        Assert.Equal((1, 2), MathUtil.IndexToCoord(7, 3));
        // Centre (5,5) minus half of (4,2) gives the corner (3,4).
        Assert.Equal(new RectInt(3, 4, 4, 2), MathUtil.RectFromCenter(new Vector2Int(5, 5), new Vector2Int(4, 2)));
        // Facing right, the rect runs 4 cells along x from the point and is centred on y. Facing
        // up, the size is swapped, so it runs 4 cells along y and is centred on x.
        Assert.Equal(new RectInt(0, -1, 4, 2),
            MathUtil.RectFromSide(new Vector2Int(0, 0), new Vector2Int(4, 2), Vector2Int.right));
        Assert.Equal(new RectInt(-1, 0, 2, 4),
            MathUtil.RectFromSide(new Vector2Int(0, 0), new Vector2Int(4, 2), Vector2Int.up));
    }

    [Fact]
    public void SeededRandom()
    {
        // Setting the same seed again replays the same sequence.
        Rand.SetSeed(42);
        uint[] first = { Rand.Next(), Rand.Next(), Rand.Next() };
        Rand.SetSeed(42);
        Assert.Equal(first, new[] { Rand.Next(), Rand.Next(), Rand.Next() });

        var inclusive = new HashSet<int>();
        for (var i = 0; i < 500; i++)
        {
            // Range on ints excludes its upper bound, so the most it gives is 2. RangeInc includes
            // both bounds, and over 500 draws all 7 values from -3 to 3 are expected to appear.
            Assert.InRange(Rand.Range(-3, 3), -3, 2);
            Assert.InRange(Rand.Range(1f, 2f), 1f, 2f);
            inclusive.Add(Rand.RangeInc(-3, 3));
            Assert.Contains(Rand.Pick(new[] { 'a', 'b' }), "ab");
            Vector2Int point = Rand.PointIn2DRange(0, 2, 5, 6);
            Assert.InRange(point.x, 0, 2);
            Assert.InRange(point.y, 5, 6);
            Assert.InRange(Rand.PointIn2DRange(0f, 1f, 5f, 6f).y, 5f, 6f);
            Assert.Equal(1f, Rand.OnUnitCircle().magnitude, 4);
        }

        Assert.Equal(Enumerable.Range(-3, 7), inclusive.OrderBy(n => n));
    }

    [Fact]
    public void StateMachine()
    {
        // The first state added is the current one. UpdateState checks the transition condition
        // each time it is called and returns whether the state changed.
        var machine = new StateMachine<int>();
        machine.AddState("idle", 0);
        machine.AddState("walk", 1);
        var moving = false;
        machine.AddTransition("idle", "walk", () => moving);

        Assert.Equal("idle", machine.CurrentState.name);
        Assert.False(machine.UpdateState());
        moving = true;
        Assert.True(machine.UpdateState());
        Assert.Equal(1, machine.CurrentState.stateValue);
        // ResetStateToBeginning goes back to the first state that was added.
        machine.ResetStateToBeginning();
        Assert.Equal("idle", machine.CurrentState.name);

        var run = new StateMachine<int>.State { name = "run", stateValue = 2 };
        // AddStates replaces a state that has the same key, and so does the indexer.
        machine.AddStates(new Dictionary<string, StateMachine<int>.State> { ["walk"] = run });
        Assert.Same(run, machine["walk"]);
        machine["jump"] = new StateMachine<int>.State { name = "jump", stateValue = 3 };
        Assert.Equal(3, machine["jump"].stateValue);
    }

    [Fact]
    public void Noise()
    {
        // Simplex values must stay within [-1, 1] and repeat for the same input. The float3
        // overload must agree with the double one to 3 places. A step of 0.001 may change a value
        // by at most 0.02, so the noise is continuous.
        var differs = false;
        for (var i = 0; i < 200; i++)
        {
            double x = i * 0.37 - 30;
            double y = i * 0.53 - 40;
            double value = Simplex.Noise2D(x, y);
            Assert.InRange(value, -1, 1);
            Assert.InRange(Simplex.Noise(x, y, i * 0.11), -1, 1);
            Assert.Equal(value, Simplex.Noise2D(x, y));
            Assert.Equal((float)Simplex.Noise(x, y, 1), Simplex.Noise(new float3((float)x, (float)y, 1f)), 3);
            Assert.InRange(Math.Abs(Simplex.Noise2D(x + 0.001, y) - value), 0, 0.02);
            Assert.InRange(Math.Abs(Simplex.Noise(x, y, 0.001) - Simplex.Noise(x, y, 0)), 0, 0.02);
            // Noise2D must differ from noise2.Evaluate somewhere along the path, so it does not
            // simply pass the point through to that evaluator.
            differs |= Math.Abs(Simplex.noise2.Evaluate(x, y) - value) > 0.01;
        }

        Assert.True(differs);
        Assert.NotEqual(Simplex.Noise2D(0.3, 0.4), Simplex.Noise2D(5.3, 2.4));
    }
}
