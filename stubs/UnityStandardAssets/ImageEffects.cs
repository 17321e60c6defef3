// Stand-in for the engine's standard image-effect assets (UnityStandardAssets.ImageEffects): ImageEffectBase,
// ImageEffects.RenderDistortion and Twirl. Plain: nothing is rendered; the distortion's values are kept on the
// effect's material, where a renderer would read them.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class ImageEffectBase : MonoBehaviour
    {
        public Shader shader;
        Material effectMaterial;
        protected Material material => effectMaterial ??= new Material(shader);
    }

    public class ImageEffects
    {
        /// <summary>Puts the swirl's angle (degrees) and its centre and radius (in screen fractions) on the material.</summary>
        public static void RenderDistortion(Material material, RenderTexture source, RenderTexture destination, float angle, Vector2 center, Vector2 radius)
        {
            material.SetFloat("_Angle", angle);
            material.SetVector("_CenterRadius", new Vector4(center.x, center.y, radius.x, radius.y));
        }
    }

    public class Twirl : ImageEffectBase
    {
        public Vector2 radius = new Vector2(0.3f, 0.3f);
        public float angle = 50;
        public Vector2 center = new Vector2(0.5f, 0.5f);

        void OnRenderImage(RenderTexture source, RenderTexture destination)
            => ImageEffects.RenderDistortion(material, source, destination, angle, center, radius);
    }
}
