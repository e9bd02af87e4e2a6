// Stand-in for the PaintIn3D painting asset: P3dHitScreen, which turns screen touches into brush
// hits, with the project's ApplyMyDecal() (a one-off stamp of the decal brush). Here there is no
// touch raycast: the stamp goes to the middle of every activated P3dPaintableTexture.
using UnityEngine;

namespace PaintIn3D
{
    public class P3dHitScreen : MonoBehaviour
    {
        // Stamps the enabled P3dPaintDecal brushes on this brush object onto the activated
        // paintables. A hidden brush (its object inactive) paints nothing.
        public void ApplyMyDecal()
        {
            if (!isActiveAndEnabled)
                return;
            foreach (P3dPaintDecal decal in GetComponents<P3dPaintDecal>())
            {
                if (!decal.enabled)
                    continue;
                foreach (P3dPaintableTexture paintable in P3dPaintableTexture.Activated.ToArray())
                    decal.Stamp(paintable.Canvas);
            }
        }
    }
}
