/*
 * Two camera effects run through a lazily built material. The base class turns itself off at Start
 * when image effects or the assigned shader are unsupported. Its material property builds a hidden
 * material from the shader on first use, and OnDisable destroys it, so the next use rebuilds it.
 * The pixelation subclass sends a block count and its reciprocal to that material and blits each
 * rendered frame through it.
 */
using Assets.Pixelation.Example.Scripts;
using UnityEngine;

namespace Assets.Pixelation.Example.Scripts
{
    [AddComponentMenu("")]
    [RequireComponent(typeof(Camera))]
    public class ImageEffectBase : MonoBehaviour
    {
        public Shader shader;

        private Material m_Material;

        protected virtual void Start()
        {
            if (!SystemInfo.supportsImageEffects)
            {
                enabled = false;
                return;
            }

            if (!(shader && shader.isSupported))
            {
                enabled = false;
            }
        }

        protected Material material
        {
            get
            {
                if (m_Material == null)
                {
                    m_Material = new Material(shader);
                    m_Material.hideFlags = HideFlags.HideAndDontSave;
                }

                return m_Material;
            }
        }

        protected virtual void OnDisable()
        {
            if (m_Material)
            {
                DestroyImmediate(m_Material);
            }
        }
    }
}

namespace Assets.Pixelation.Scripts
{
    [ExecuteInEditMode]
    [AddComponentMenu("Image Effects/Color Adjustments/Pixelation")]
    public class Pixelation : ImageEffectBase
    {
        [Range(64, 512)]
        public float BlockCount = 128f;

        private void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            float aspect = Camera.main.aspect;
            // Dividing the vertical count by the aspect keeps blocks square. With BlockCount 128
            // and aspect 16/9, blockVec is (128, 72) and BlockSize is (1/128, 1/72).
            var blockVec = new Vector2(BlockCount, BlockCount/aspect);
            var blockSizeVec = new Vector2(1.0f/blockVec.x, 1.0f/blockVec.y);
            material.SetVector("BlockCount", blockVec);
            material.SetVector("BlockSize", blockSizeVec);

            Graphics.Blit(source, destination, material);
        }
    }
}
