// Stand-in for Unity's rendering components and the 2D box collider (Camera, Renderer, Material, ParticleSystem, BoxCollider2D): plain holders, nothing is drawn.

namespace UnityEngine
{
    public class Material : Object
    {
        public int renderQueue = 3000;

        internal Material()
        {
        }
    }

    public class Renderer : Component
    {
        Material mMaterial;

        public Material material
        {
            get
            {
                if (mMaterial == null)
                    mMaterial = new Material();
                return mMaterial;
            }
        }
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission = true;

        public void Play()
        {
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        public RenderTexture(int width, int height, int depth)
        {
            w = width;
            h = height;
        }
    }

    public class Camera : Behaviour
    {
        public RenderTexture targetTexture;

        /// <summary>
        /// Unlike Unity, which returns the first enabled camera tagged MainCamera or null, this
        /// stub ignores tags and returns the first enabled, active camera; if there is none, it
        /// returns the first camera of any state.
        /// </summary>
        public static Camera main
        {
            get
            {
                Camera fallback = null;
                foreach (Camera c in Engine.AllComponents<Camera>())
                {
                    if (c.enabled && c.gameObject.activeInHierarchy)
                        return c;
                    if (fallback == null)
                        fallback = c;
                }
                return fallback;
            }
        }

        public void Render()
        {
        }
    }

    public class BoxCollider2D : Behaviour
    {
        public Vector2 size = new Vector2(1f, 1f);
    }
}
