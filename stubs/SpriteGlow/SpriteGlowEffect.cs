// Stand-in for the SpriteGlow package's SpriteGlowEffect (the package is not here; nothing is drawn): the glow settings src reads and writes.
using UnityEngine;

namespace SpriteGlow
{
    [RequireComponent(typeof(SpriteRenderer))]
    public class SpriteGlowEffect : MonoBehaviour
    {
        public SpriteRenderer Renderer
        {
            get { return GetComponent<SpriteRenderer>(); }
        }

        public Color GlowColor = Color.white;
        public float GlowBrightness = 2f;
        public int OutlineWidth = 1;
        public float AlphaThreshold = 0.01f;
        public bool DrawOutside = false;
    }
}
