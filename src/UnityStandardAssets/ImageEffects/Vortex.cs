/*
 * An image effect that also runs in edit mode and, on each camera render, passes the frame to
 * RenderDistortion with the vortex angle, center and radius fields.
 */
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    [ExecuteInEditMode]
    [AddComponentMenu("Image Effects/Displacement/Vortex")]
    public class Vortex : ImageEffectBase
    {
        public Vector2 radius = new Vector2(0.4f, 0.4f);

        public float angle = 50f;

        public Vector2 center = new Vector2(0.5f, 0.5f);

        private void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            ImageEffects.RenderDistortion(this.material, source, destination, this.angle, this.center, this.radius);
        }
    }
}
