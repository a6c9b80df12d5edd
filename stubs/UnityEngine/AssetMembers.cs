// Stand-in members of Unity's asset classes (declared in Core/Assets.cs) for the rendering and audio
// stand-ins: Sprite (Create, rect, texture), Texture2D (size, LoadImage keeping the file's bytes and
// reading a PNG or JPEG's size from them, EncodeToPNG returning them), AudioClip.length.
// Absent art is blank: a blank Sprite or Texture2D is 100 x 100 pixels, every AudioClip lasts one second.
namespace UnityEngine
{
    public partial class Sprite
    {
        public Rect rect { get; private set; } = new Rect(0, 0, 100, 100);
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { name = "", texture = texture, rect = rect };
    }

    public partial class Texture2D
    {
        byte[] data = new byte[0];

        internal Texture2D() : this(100, 100) { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        public int width { get; private set; }
        public int height { get; private set; }

        // Keeps the bytes and takes the image's size from its header; false if they are not a PNG or JPEG.
        public bool LoadImage(byte[] data)
        {
            var size = ImageSize(data);
            if (size == null) return false;
            this.data = (byte[])data.Clone();
            (width, height) = size.Value;
            return true;
        }

        public byte[] EncodeToPNG() => (byte[])data.Clone();

        static (int, int)? ImageSize(byte[] d)
        {
            if (d == null || d.Length < 4) return null;
            int Be16(int i) => d[i] << 8 | d[i + 1];
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
                return (Be16(16) << 16 | Be16(18), Be16(20) << 16 | Be16(22));
            if (d[0] == 0xFF && d[1] == 0xD8)
                for (int i = 2; i + 9 < d.Length && d[i] == 0xFF; i += 2 + Be16(i + 2))
                    if (d[i + 1] >= 0xC0 && d[i + 1] <= 0xC3) return (Be16(i + 7), Be16(i + 5));
            return null;
        }
    }

    public partial class AudioClip
    {
        public float length => 1f;
    }
}
