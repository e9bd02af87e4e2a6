// Stand-in for the PaintIn3D painting asset: P3dPaintableTexture, the paintable skin of a model.
// No GPU and no 3D projection: the paintable keeps a plain canvas Texture2D that the brushes
// paint onto (see P3dHitScreen), and GetPngData encodes it as real PNG bytes.
using System.Collections.Generic;
using UnityEngine;

namespace PaintIn3D
{
    public class P3dPaintableTexture : MonoBehaviour
    {
        // The paintables that are switched on. A brush paints whatever model it hits; with no
        // hits to test, the hit screen paints every activated paintable.
        internal static readonly List<P3dPaintableTexture> Activated = new List<P3dPaintableTexture>();

        [SerializeField] private int width = 1024;
        [SerializeField] private int height = 1024;
        [SerializeField] private Color blankColour = Color.white;

        private Texture2D canvas;

        // One brush pixel over a canvas pixel: the tint (times a brush texel where there is one)
        // blended over it by the alpha (times the texel's alpha).
        internal static Color32 Blend(Color32 under, Color32 tint, float alpha, Color32? texel)
        {
            float r = tint.r, g = tint.g, b = tint.b, a = alpha;
            if (texel is Color32 t)
            {
                r = r * t.r / 255f;
                g = g * t.g / 255f;
                b = b * t.b / 255f;
                a = a * t.a / 255f;
            }
            return new Color32(
                (byte)Mathf.Round(r * a + under.r * (1f - a)),
                (byte)Mathf.Round(g * a + under.g * (1f - a)),
                (byte)Mathf.Round(b * a + under.b * (1f - a)),
                (byte)Mathf.Round(255f * a + under.a * (1f - a)));
        }

        internal Texture2D Canvas
        {
            get
            {
                if (canvas == null)
                {
                    canvas = new Texture2D(width, height);
                    Clear();
                }
                return canvas;
            }
        }

        private void Awake()
        {
            // A copy made by Instantiate gets its own canvas instead of sharing the original's
            // (a paintable switched on before its first Awake keeps its canvas).
            if (!Activated.Contains(this))
                canvas = null;
        }

        private void OnDestroy()
        {
            Activated.Remove(this);
        }

        // Starts a painting session on a blank canvas; a paintable that is already on keeps its paint.
        public void Activate()
        {
            if (Activated.Contains(this))
                return;
            Clear();
            Activated.Add(this);
        }

        // Ends the painting session: brushes no longer paint on this canvas. The paint is kept.
        public void Deactivate()
        {
            Activated.Remove(this);
        }

        // Paints the whole canvas with the blank colour.
        public void Clear()
        {
            Texture2D target = Canvas;
            Color32 blank = blankColour;
            Color32[] pixels = new Color32[target.width * target.height];
            for (int i = 0; i < pixels.Length; i++)
                pixels[i] = blank;
            target.SetPixels32(pixels);
            target.Apply();
        }

        // The canvas as PNG bytes. The flag is accepted for the call form and changes nothing.
        public byte[] GetPngData(bool convert = false)
        {
            return Canvas.EncodeToPNG();
        }
    }
}
