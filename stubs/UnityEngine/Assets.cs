// Stand-in for Unity's asset types (the engine is absent here): Sprite, textures, AudioClip,
// Material and RenderTexture are blank placeholders that keep their names and values.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; set; } = 1;
        public int height { get; set; } = 1;
    }

    public enum TextureFormat { ARGB32, RGB24, RGBA32 }

    public class Texture2D : Texture
    {
        internal Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        /// <summary>
        /// This copies nothing, whereas Unity reads pixels from the active render target into the
        /// texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
        /// <summary>
        /// This returns an empty array, whereas Unity returns the texture encoded as PNG bytes.
        /// </summary>
        public byte[] EncodeToPNG() { return new byte[0]; }
    }

    public class RenderTexture : Texture
    {
        internal RenderTexture() { }
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        public static RenderTexture active { get; set; }
    }

    public class Sprite : Object
    {
        internal Sprite() { }
    }

    public class AudioClip : Object
    {
        internal AudioClip() { }
        public float length { get; set; } = 1f;
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        internal Material() { }
        public Color color { get; set; } = Color.white;
        public void SetFloat(string property, float value) { m_Floats[property] = value; }
        public float GetFloat(string property) { float v; return m_Floats.TryGetValue(property, out v) ? v : 0f; }
    }

}
