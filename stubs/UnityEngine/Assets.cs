// A stand-in for Unity's assets (no engine): meshes, textures, sprites and text assets hold their
// data in memory. Nothing is uploaded to a GPU or drawn.
namespace UnityEngine
{
    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; }
        public int[] triangles { get; set; }
        public Vector3[] normals { get; set; }
        public Vector2[] uv { get; set; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        private readonly Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        // A pixel outside the texture is not written
        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height)
            {
                pixels[x + y * width] = color;
            }
        }

        /// <summary>
        /// Coordinates outside the texture throw or read from another row here, while Unity clamps
        /// or repeats them by the texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) => pixels[x + y * width];
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public struct Vector4
    {
    }

    public enum SpriteMeshType
    {
        FullRect = 0,
        Tight = 1,
    }

    public struct SecondarySpriteTexture
    {
        public string name;
        public Texture2D texture;
    }

    public sealed class Sprite : Object
    {
        private SecondarySpriteTexture[] secondaryTextures;

        private Sprite() { }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude,
            SpriteMeshType meshType, Vector4 border, bool generateFallbackPhysicsShape,
            SecondarySpriteTexture[] secondaryTextures)
        {
            // Every argument but secondaryTextures is dropped, unlike Unity's sprite, which keeps
            // its texture, rect and pivot.
            return new Sprite { secondaryTextures = secondaryTextures };
        }

        // Not public in Unity either: SpriteUtil reaches it by reflection
        private Texture2D GetSecondaryTexture(int index) => secondaryTextures[index].texture;
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }
}
