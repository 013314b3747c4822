// Stand-in for Unity's rendering and physics components (Camera, Renderer, Material, ParticleSystem, colliders): plain holders, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            Shader s = new Shader();
            s.name = name;
            return s;
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;
        public int renderQueue = 3000;
        public Vector2 mainTextureOffset;
        public Vector2 mainTextureScale = Vector2.one;

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader == null ? "" : shader.name;
        }

        public Material(Material source)
        {
            shader = source.shader;
            color = source.color;
            mainTexture = source.mainTexture;
            renderQueue = source.renderQueue;
            name = source.name;
        }

        public void SetColor(string propertyName, Color value)
        {
            color = value;
        }

        public Color GetColor(string propertyName)
        {
            return color;
        }

        public void SetTexture(string propertyName, Texture value)
        {
            mainTexture = value;
        }

        public Texture GetTexture(string propertyName)
        {
            return mainTexture;
        }

        public void SetFloat(string propertyName, float value)
        {
        }

        public bool HasProperty(string propertyName)
        {
            return true;
        }
    }

    public class Renderer : Component
    {
        Material mMaterial;

        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public Material sharedMaterial;

        public Material material
        {
            get
            {
                if (mMaterial == null)
                    mMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material((Shader)null);
                return mMaterial;
            }
            set { mMaterial = value; }
        }

        public Material[] materials
        {
            get { return new Material[] { material }; }
            set { mMaterial = value != null && value.Length > 0 ? value[0] : null; }
        }

        public Material[] sharedMaterials
        {
            get { return new Material[] { sharedMaterial }; }
            set { sharedMaterial = value != null && value.Length > 0 ? value[0] : null; }
        }

        public bool isVisible
        {
            get { return enabled && gameObject.activeInHierarchy; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class ParticleSystemRenderer : Renderer
    {
    }

    public class ParticleSystem : Component
    {
        bool playing;

        public bool enableEmission = true;
        public bool loop = true;
        public float duration = 5f;
        public bool playOnAwake = true;

        public bool isPlaying
        {
            get { return playing; }
        }

        public bool isStopped
        {
            get { return !playing; }
        }

        public void Play()
        {
            playing = true;
        }

        public void Play(bool withChildren)
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }

        public void Stop(bool withChildren)
        {
            playing = false;
        }

        public void Pause()
        {
            playing = false;
        }

        public void Clear()
        {
        }

        public void Clear(bool withChildren)
        {
        }

        public void Simulate(float t)
        {
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        public int depth;

        public RenderTexture(int width, int height, int depth)
        {
            w = width;
            h = height;
            this.depth = depth;
        }

        public bool Create()
        {
            return true;
        }

        public void Release()
        {
        }
    }

    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4,
    }

    public class Camera : Behaviour
    {
        public RenderTexture targetTexture;
        public bool orthographic = true;
        public float orthographicSize = 1f;
        public float fieldOfView = 60f;
        public float nearClipPlane = -10f;
        public float farClipPlane = 10f;
        public float depth;
        public int cullingMask = -1;
        public int eventMask = -1;
        public Color backgroundColor = Color.black;
        public CameraClearFlags clearFlags = CameraClearFlags.SolidColor;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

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

        public static Camera current
        {
            get { return main; }
        }

        public static Camera[] allCameras
        {
            get
            {
                List<Camera> found = new List<Camera>();
                foreach (Camera c in Engine.AllComponents<Camera>())
                {
                    if (c.enabled && c.gameObject.activeInHierarchy)
                        found.Add(c);
                }
                return found.ToArray();
            }
        }

        public static int allCamerasCount
        {
            get { return allCameras.Length; }
        }

        public Rect pixelRect
        {
            get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
        }

        public int pixelWidth
        {
            get { return (int)(rect.width * Screen.width); }
        }

        public int pixelHeight
        {
            get { return (int)(rect.height * Screen.height); }
        }

        public float aspect
        {
            get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; }
        }

        public void Render()
        {
        }

        // Orthographic mapping around the camera's position: the viewport centre is the camera position.
        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            Vector3 local = new Vector3((p.x - 0.5f) * 2f * orthographicSize * aspect, (p.y - 0.5f) * 2f * orthographicSize, p.z);
            return transform.TransformPoint(Vector3.Scale(local, Inverse(transform.lossyScale)));
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 local = Vector3.Scale(transform.InverseTransformPoint(p), transform.lossyScale);
            float height = 2f * orthographicSize;
            return new Vector3(local.x / (height * aspect) + 0.5f, local.y / height + 0.5f, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(p));
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(p));
        }

        public Vector3 ScreenToViewportPoint(Vector3 p)
        {
            Rect r = pixelRect;
            return new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 p)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + p.x * r.width, r.y + p.y * r.height, p.z);
        }

        static Vector3 Inverse(Vector3 s)
        {
            return new Vector3(s.x == 0f ? 0f : 1f / s.x, s.y == 0f ? 0f : 1f / s.y, s.z == 0f ? 0f : 1f / s.z);
        }
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
    }

    public class Rigidbody2D : Component
    {
        public bool isKinematic;
        public float gravityScale = 1f;
    }
}
