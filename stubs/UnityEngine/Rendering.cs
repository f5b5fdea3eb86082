// Stand-in for the Unity engine: textures that hold pixels and real PNG files of them. The renderer is not
// rebuilt: a camera renders its background colour. Not Unity's code.
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24,
        RGBA32
    }

    public class Texture : Object
    {
        public int width;
        public int height;
        // RGBA bytes, bottom row first, as Unity's pixel order.
        internal byte[] pixels;

        internal Texture(int _width, int _height)
        {
            width = _width;
            height = _height;
            pixels = new byte[_width * _height * 4];
        }

        internal void Fill(Color _col)
        {
            byte[] px = { Byte(_col.r), Byte(_col.g), Byte(_col.b), Byte(_col.a) };
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[i] = px[i % 4];
            }
        }

        private static byte Byte(float _v)
        {
            return (byte)(Mathf.Clamp01(_v) * 255 + 0.5f);
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        /// <summary>
        /// The depth argument is ignored and no depth buffer is made, unlike Unity.
        /// </summary>
        public RenderTexture(int _width, int _height, int _depth) : base(_width, _height)
        {
        }
    }

    public class Texture2D : Texture
    {
        private TextureFormat format;

        public Texture2D(int _width, int _height, TextureFormat _format, bool _mipChain) : base(_width, _height)
        {
            format = _format;
        }

        public void ReadPixels(Rect _source, int _destX, int _destY)
        {
            RenderTexture src = RenderTexture.active;
            for (int y = 0; y < (int)_source.height; y++)
            {
                int from = (((int)_source.y + y) * src.width + (int)_source.x) * 4;
                System.Array.Copy(src.pixels, from, pixels, ((_destY + y) * width + _destX) * 4, (int)_source.width * 4);
            }
        }

        public byte[] EncodeToPNG()
        {
            return Png(width, height, pixels, format == TextureFormat.RGB24 ? 3 : 4);
        }

        internal static byte[] Png(int _width, int _height, byte[] _rgba, int _channels)
        {
            MemoryStream idat = new MemoryStream();
            using (ZLibStream z = new ZLibStream(idat, CompressionLevel.Fastest, true))
            {
                byte[] row = new byte[1 + _width * _channels];
                for (int y = _height - 1; y >= 0; y--)
                {
                    for (int x = 0; x < _width; x++)
                    {
                        System.Array.Copy(_rgba, (y * _width + x) * 4, row, 1 + x * _channels, _channels);
                    }
                    z.Write(row, 0, row.Length);
                }
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            BigEndian(header, 0, (uint)_width);
            BigEndian(header, 4, (uint)_height);
            header[8] = 8;
            header[9] = (byte)(_channels == 3 ? 2 : 6);
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", idat.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void Chunk(Stream _png, string _type, byte[] _data)
        {
            byte[] buf = new byte[12 + _data.Length];
            BigEndian(buf, 0, (uint)_data.Length);
            Encoding.ASCII.GetBytes(_type, 0, 4, buf, 4);
            System.Array.Copy(_data, 0, buf, 8, _data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + _data.Length; i++)
            {
                crc ^= buf[i];
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            BigEndian(buf, 8 + _data.Length, ~crc);
            _png.Write(buf, 0, buf.Length);
        }

        private static void BigEndian(byte[] _buf, int _at, uint _v)
        {
            _buf[_at] = (byte)(_v >> 24);
            _buf[_at + 1] = (byte)(_v >> 16);
            _buf[_at + 2] = (byte)(_v >> 8);
            _buf[_at + 3] = (byte)_v;
        }
    }

    public static class ScreenCapture
    {
        /// <summary>Writes a PNG of the screen, Screen's size times superSize; a bare name goes into persistentDataPath.</summary>
        public static void CaptureScreenshot(string _filename, int _superSize)
        {
            Texture2D shot = new Texture2D(Screen.width * _superSize, Screen.height * _superSize, TextureFormat.RGB24, false);
            shot.Fill(Camera.main != null ? Camera.main.backgroundColor : Color.black);
            // The file is written at once and shows only the background colour; Unity writes it
            // after the frame has been rendered.
            File.WriteAllBytes(Path.Combine(Application.persistentDataPath, _filename), shot.EncodeToPNG());
        }
    }
}
