using System.Linq;
using UnityEngine;
using Xunit;

public class AssetTests
{
    /// <summary>
    /// The address is a path relative to the test program's output directory, so the data file must
    /// be copied there.
    /// </summary>
    private const string StringsAddress = "Data/strings.txt";

    [Fact]
    public void LoadAddressableAsset()
    {
        var asset = AssetUtil.LoadAssetFromAddressables<TextAsset>(StringsAddress);
        // The expected prefix spells out "\r\n", so the data file must keep CRLF line endings. A
        // missing address is expected to give null rather than throw.
        Assert.StartsWith("---\r\nStone\r\n", asset.text);
        Assert.Null(AssetUtil.LoadAssetFromAddressables<TextAsset>("Data/missing.txt"));
    }

    [Fact]
    public void StringListFile()
    {
        var asset = AssetUtil.LoadAssetFromAddressables<TextAsset>(StringsAddress);
        // The second expected entry holds two lines joined by CRLF, so one entry may span several
        // lines of the file.
        Assert.Equal(new[] { "Stone", "Iron ore\r\nGold ore" }, BriribexUtil.ConvertSpecialStringListFileToStringArray(asset));
    }

    [Fact]
    public void UnitQuadMesh()
    {
        Mesh quad = BriribexUtil.GetQuad();
        // The quad spans -1 to 1 on x and y. Triangles 0,1,2 and 2,3,0 cover its two halves, every
        // normal faces -z, and each corner's UV is 0 or 1 to match its position.
        Assert.Equal(new[] { new Vector3(-1, -1, 0), new(-1, 1, 0), new(1, 1, 0), new(1, -1, 0) }, quad.vertices);
        Assert.Equal(new[] { 0, 1, 2, 2, 3, 0 }, quad.triangles);
        Assert.All(quad.normals, normal => Assert.Equal((0f, 0f, -1f), (normal.x, normal.y, normal.z)));
        Assert.Equal(new[] { new Vector2(0, 0), new(0, 1), new(1, 1), new(1, 0) }, quad.uv);
    }

    [Fact]
    public void SpriteSecondaryTexture()
    {
        var normalMap = new Texture2D(2, 2);
        var mask = new Texture2D(2, 2);
        Sprite sprite = Sprite.Create(new Texture2D(2, 2), new Rect(0f, 0f, 2f, 2f), new Vector2(0.5f, 0.5f), 100f, 0,
            SpriteMeshType.FullRect, default, false, new[]
            {
                new SecondarySpriteTexture { name = "_NormalMap", texture = normalMap },
                new SecondarySpriteTexture { name = "_MaskTex", texture = mask },
            });

        // Secondary textures come back by their position in the array given to Sprite.Create.
        Assert.Same(normalMap, sprite.GetSecondaryTexture(0));
        Assert.Same(mask, sprite.GetSecondaryTexture(1));
    }

    [Fact]
    public void TextureDrawing()
    {
        var red = new Color(1f, 0f, 0f);
        var darkRed = new Color(0.5f, 0f, 0f);
        var blank = new Color();
        var texture = new Texture2D(8, 8);

        // Only the inner pixels of a horizontal line get full red; both endpoints get half of it.
        // Nothing is drawn past the end point at x = 5.
        texture.DrawLine(new Vector2Int(0, 0), new Vector2Int(4, 0), red);
        Assert.Equal(new[] { darkRed, red, red, red, darkRed, blank }, Enumerable.Range(0, 6).Select(x => texture.GetPixel(x, 0)));

        texture.DrawLine(new Vector2Int(0, 5), new Vector2Int(4, 7), red);
        // A shallow line from (0,5) to (4,7) steps up one row at x = 2. It leaves (2,5) and (4,6)
        // untouched.
        Assert.Equal(new[] { red, red, red, blank, blank }, new[] { (1, 5), (2, 6), (3, 6), (2, 5), (4, 6) }.Select(p => texture.GetPixel(p.Item1, p.Item2)));

        // DrawLine2 accepts int2 as well as Vector2Int, and it paints both endpoints at full
        // colour. The test covers a 45° line and a vertical line drawn downwards.
        texture.DrawLine2(new Unity.Mathematics.int2(0, 1), new Unity.Mathematics.int2(3, 4), red);
        texture.DrawLine2(new Vector2Int(7, 7), new Vector2Int(7, 5), red);
        Assert.All(new[] { (0, 1), (1, 2), (2, 3), (3, 4), (7, 7), (7, 6), (7, 5) }, p => Assert.Equal(red, texture.GetPixel(p.Item1, p.Item2)));
        Assert.Equal(blank, texture.GetPixel(1, 1));

        var frame = new Texture2D(4, 4);
        // A 3x3 rect at the origin has 8 border pixels. Its centre (1,1) stays blank, and so does
        // (3,3), which lies outside it.
        frame.DrawRect(new RectInt(0, 0, 3, 3), red);
        Assert.Equal(8, Enumerable.Range(0, 16).Count(i => frame.GetPixel(i % 4, i / 4).Equals(red)));
        Assert.Equal(blank, frame.GetPixel(1, 1));
        Assert.Equal(blank, frame.GetPixel(3, 3));

        // FillColor overwrites every pixel, including those drawn before.
        frame.FillColor(darkRed);
        Assert.All(Enumerable.Range(0, 16), i => Assert.Equal(darkRed, frame.GetPixel(i % 4, i / 4)));
    }
}
