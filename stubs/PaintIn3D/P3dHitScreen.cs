// Stand-in for the PaintIn3D painting asset: P3dHitScreen, which turns screen touches into brush
// hits, with the project's ApplyMyDecal() (a one-off stamp of the decal brush). Here there is no
// touch raycast and no 3D projection: the screen maps flat onto the canvas of every activated
// P3dPaintableTexture (Screen.width and Screen.height onto the canvas's width and height), so a
// finger moving on the screen paints the sphere brushes where it goes, and the decal stamp goes
// to the middle of the canvas.
using UnityEngine;

namespace PaintIn3D
{
    public class P3dHitScreen : MonoBehaviour
    {
        // While one finger moves on the screen, paints the enabled P3dPaintSphere brushes on this
        // brush object along the finger's move. A hidden brush gets no Update, so it paints nothing.
        private void Update()
        {
            if (Input.touchCount != 1)
                return;
            Touch finger = Input.GetTouch(0);
            if (finger.phase != TouchPhase.Moved)
                return;
            Vector2 screen = new Vector2(Screen.width, Screen.height);
            Vector2 from = (finger.position - finger.deltaPosition) / screen, to = finger.position / screen;
            foreach (P3dPaintSphere sphere in GetComponents<P3dPaintSphere>())
            {
                if (!sphere.enabled)
                    continue;
                foreach (P3dPaintableTexture paintable in P3dPaintableTexture.Activated.ToArray())
                    sphere.Paint(paintable.Canvas, from, to);
            }
        }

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
