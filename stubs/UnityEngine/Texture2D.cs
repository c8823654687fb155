// Stand-in for Unity's Texture2D and Sprite: RGBA pixels in memory; ReadPixels reads a blank
// (opaque black) screen and EncodeToPNG writes a real PNG of the pixels. Not Unity.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        byte[] pixels;
        public int width { get; }
        public int height { get; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        byte[] Pixels => pixels ??= new byte[width * height * 4];

        public void ReadPixels(Rect source, int destX, int destY)
        {
            // Ignores the source rectangle and destination and only sets every alpha byte to 255,
            // leaving opaque black; Unity copies the rectangle's pixels from the active render
            // target.
            for (int i = 3; i < Pixels.Length; i += 4) pixels[i] = 255;
        }

        /// <summary>
        /// Does nothing here; Unity uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
                for (int row = 0; row < height; row++)
                {
                    z.WriteByte(0);
                    z.Write(Pixels, row * width * 4, width * 4);
                }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new byte[13];
            BigEndian(header, 0, (uint)width);
            BigEndian(header, 4, (uint)height);
            header[8] = 8;   // bit depth
            header[9] = 6;   // RGBA
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", Array.Empty<byte>());
            return png.ToArray();
        }

        static void Chunk(Stream png, string type, byte[] data)
        {
            var head = new byte[8];
            BigEndian(head, 0, (uint)data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            var body = new byte[4 + data.Length];
            Array.Copy(head, 4, body, 0, 4);
            data.CopyTo(body, 4);
            var crc = new byte[4];
            BigEndian(crc, 0, Crc32.Compute(body));
            png.Write(head, 0, 4);
            png.Write(body);
            png.Write(crc);
        }

        static void BigEndian(byte[] to, int at, uint value)
        {
            for (int i = 0; i < 4; i++) to[at + i] = (byte)(value >> (24 - 8 * i));
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }

    // CRC-32 as PNG uses it; Animator.StringToHash uses it too.
    static class Crc32
    {
        public static uint Compute(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            return ~crc;
        }
    }
}
