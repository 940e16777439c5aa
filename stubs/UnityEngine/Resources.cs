// Stand-in for UnityEngine's Resources and asset types (Unity engine): TextAssets are read from files beside the game;
// every other asset (prefab, sprite, texture, sound, material) is a blank placeholder named after the last part of its path
// (the art is missing). Also TextAsset, Sprite, Texture, Texture2D (with a small real PNG encoder), Material, AudioClip,
// AudioSource (play state only, no sound), ParticleSystem (nothing is played), ResourceRequest/AsyncOperation.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> s_Cache = new Dictionary<(string, Type), Object>();
        /// <summary>
        /// Unity also loads other text files, such as .csv, .xml or .html, as TextAssets; this stub
        /// finds only files with these three extensions.
        /// </summary>
        static readonly string[] s_TextExts = { ".json", ".txt", ".bytes" };

        internal static void ClearCache() => s_Cache.Clear();

        static string FindTextFile(string path)
        {
            foreach (var ext in s_TextExts)
            {
                string f = Path.Combine(Simulator.ResourcesFolder, path + ext);
                if (File.Exists(f)) return f;
            }
            return null;
        }
        static string LastPart(string path)
        {
            path = path.TrimEnd('/');
            int i = path.LastIndexOf('/');
            return i < 0 ? path : path.Substring(i + 1);
        }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            if (path == null) return null;
            if (s_Cache.TryGetValue((path, type), out var cached) && !Object.IsNull(cached)) return cached;
            Object result = null;
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                string f = FindTextFile(path);
                if (f != null)
                {
                    byte[] bytes = File.ReadAllBytes(f);
                    result = new TextAsset(bytes) { name = LastPart(path) };
                }
            }
            // When no file matches, Unity's Load gives null, but this stub returns a blank
            // placeholder for any type except TextAsset itself, so a wrong path still yields an
            // object.
            if (result == null && type != typeof(TextAsset)) result = Placeholder(type == typeof(Object) ? typeof(GameObject) : type, LastPart(path));
            if (result != null) s_Cache[(path, type)] = result;
            return result;
        }

        /// <summary>A blank stand-in for a missing asset of the given type.</summary>
        internal static Object Placeholder(Type type, string name)
        {
            if (type == typeof(GameObject)) return new GameObject(name, false) { IsPlaceholder = true, tag = name };
            if (type == typeof(Sprite)) return Sprite.Create(new Texture2D(100, 100) { name = name }, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f), name);
            if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(256, 256) { name = name };
            if (typeof(Component).IsAssignableFrom(type))
            {
                // a prefab loaded through one of its components
                var go = new GameObject(name, false) { IsPlaceholder = true };
                return go.GetComponent(type);
            }
            if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null) return null;
            var o = (Object)Activator.CreateInstance(type);
            o.name = name;
            return o;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var list = new List<T>();
            string dir = Path.Combine(Simulator.ResourcesFolder, path ?? "");
            // Unity's LoadAll returns assets of any type in the folder; this stub reads only text
            // files and gives an empty array for every other type.
            if (typeof(T).IsAssignableFrom(typeof(TextAsset)) && Directory.Exists(dir))
            {
                var files = Directory.GetFiles(dir);
                Array.Sort(files, StringComparer.Ordinal);
                foreach (var f in files)
                {
                    string ext = Path.GetExtension(f);
                    if (Array.IndexOf(s_TextExts, ext) < 0) continue;
                    string rel = (string.IsNullOrEmpty(path) ? "" : path.TrimEnd('/') + "/") + Path.GetFileNameWithoutExtension(f);
                    if (Load(rel, typeof(TextAsset)) is T t) list.Add(t);
                }
            }
            return list.ToArray();
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object => new ResourceRequest(Load(path, typeof(T)));
    }

    /// <summary>Done at once.</summary>
    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Unity finishes an asynchronous load over later frames, but here the asset is loaded when
        /// the request is made, so isDone is true from the start.
        /// </summary>
        public bool isDone => true;
    }

    public class ResourceRequest : AsyncOperation
    {
        readonly Object m_Asset;
        internal ResourceRequest(Object asset) { m_Asset = asset; }
        public Object asset => m_Asset;
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
        public string text
        {
            get
            {
                int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
            }
        }
        public override string ToString() => text;
    }

    public class Texture : Object
    {
        internal int m_Width, m_Height;
        public virtual int width { get => m_Width; set => m_Width = value; }
        public virtual int height { get => m_Height; set => m_Height = value; }
    }
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public sealed class Texture2D : Texture
    {
        readonly TextureFormat m_Format;
        Color32Fill m_Fill = new Color32Fill(205, 205, 205, 255);

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            m_Width = width; m_Height = height; m_Format = textureFormat;
        }
        /// <summary>Reads the "screen": the stand-in draws nothing, so the pixels become plain white.</summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) => m_Fill = new Color32Fill(255, 255, 255, 255);
        /// <summary>
        /// In Unity, Apply uploads pixel changes to the GPU; this stub has an empty body, because
        /// its pixels exist only as the fill colour.
        /// </summary>
        public void Apply() { }

        /// <summary>A real PNG of width x height, one plain colour.</summary>
        public byte[] EncodeToPNG()
        {
            int w = Math.Max(1, m_Width), h = Math.Max(1, m_Height);
            bool alpha = m_Format != TextureFormat.RGB24;
            int bpp = alpha ? 4 : 3;
            var row = new byte[1 + w * bpp];
            for (int x = 0; x < w; x++)
            {
                int o = 1 + x * bpp;
                row[o] = m_Fill.r; row[o + 1] = m_Fill.g; row[o + 2] = m_Fill.b;
                if (alpha) row[o + 3] = m_Fill.a;
            }
            byte[] idat;
            using (var ms = new MemoryStream())
            {
                using (var z = new ZLibStream(ms, CompressionLevel.Optimal, true))
                    for (int y = 0; y < h; y++) z.Write(row, 0, row.Length);
                idat = ms.ToArray();
            }
            using var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            var ihdr = new byte[13];
            WriteBE(ihdr, 0, (uint)w); WriteBE(ihdr, 4, (uint)h);
            ihdr[8] = 8; ihdr[9] = (byte)(alpha ? 6 : 2); ihdr[10] = 0; ihdr[11] = 0; ihdr[12] = 0;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", idat);
            Chunk(png, "IEND", Array.Empty<byte>());
            return png.ToArray();
        }

        static void WriteBE(byte[] b, int o, uint v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }
        static void Chunk(Stream s, string type, byte[] data)
        {
            var len = new byte[4]; WriteBE(len, 0, (uint)data.Length); s.Write(len, 0, 4);
            var td = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type, 0, 4, td, 0);
            Buffer.BlockCopy(data, 0, td, 4, data.Length);
            s.Write(td, 0, td.Length);
            var crc = new byte[4]; WriteBE(crc, 0, Crc32(td)); s.Write(crc, 0, 4);
        }
        static uint[] s_CrcTable;
        static uint Crc32(byte[] data)
        {
            if (s_CrcTable == null)
            {
                var t = new uint[256];
                for (uint n = 0; n < 256; n++) { uint c = n; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1; t[n] = c; }
                s_CrcTable = t;
            }
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in data) crc = s_CrcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFFu;
        }
        struct Color32Fill { public byte r, g, b, a; public Color32Fill(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; } }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Vector2 pivot { get; private set; }
        Sprite() { }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, texture != null ? texture.name : "");
        internal static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, string name) =>
            new Sprite { texture = texture, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), name = name ?? "" };
    }

    public class Material : Object { }

    public sealed class AudioClip : Object
    {
        /// <summary>The sounds are missing: every clip lasts 1 s.</summary>
        public float length => 1f;
    }

    /// <summary>Play state and volume only; no sound is made.</summary>
    public sealed class AudioSource : Behaviour
    {
        AudioClip m_Clip;
        bool m_Playing, m_Paused;
        double m_StartTime;
        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying
        {
            get
            {
                if (!m_Playing || m_Paused || m_Clip == null) return false;
                if (!loop && Time.s_Time >= m_StartTime + m_Clip.length - 1e-6) { m_Playing = false; return false; }
                return true;
            }
        }
        public void Play() { m_Playing = m_Clip != null; m_Paused = false; m_StartTime = Time.s_Time; }
        public void Stop() { m_Playing = false; m_Paused = false; }
        public void Pause() { if (isPlaying) m_Paused = true; }
    }

    /// <summary>Nothing is played or drawn.</summary>
    public sealed class ParticleSystem : Component
    {
        internal MainModule m_Main = new MainModule();
        public void Play() { }
        public void Stop() { }
        public MainModule main => m_Main;

        public sealed class MainModule
        {
            public bool loop { get; set; }
            public MinMaxCurve startLifetime { get; set; } = 5f;
        }

        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }
    }
}
