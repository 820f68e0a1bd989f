// A stand-in for Unity's built-in components and assets: renderers and materials, camera, rigidbody and
// colliders (no physics is simulated: the host sends trigger and collision messages), animators, legacy
// animation, audio and particles. They hold their values; animators and audio sources keep time.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Texture mainTexture;
        public Color color = Color.white;

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            mainTexture = source.mainTexture;
            color = source.color;
        }
    }

    public class Texture : Object
    {
    }

    public enum TextureFormat
    {
        RGB24
    }

    public class Texture2D : Texture
    {
        private readonly Color[] _pixels;
        private readonly int _width;

        /// <summary>
        /// The format and mipmap arguments are ignored, and the pixels are kept as width * height
        /// colours, row by row; Unity stores the texture in the format it is given.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            _width = width;
            _pixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color)
        {
            _pixels[y * _width + x] = color;
        }

        public Color GetPixel(int x, int y)
        {
            return _pixels[y * _width + x];
        }

        /// <summary>
        /// Does nothing here, where Unity uploads the pixels to the GPU; GetPixel in this stub
        /// already sees every SetPixel.
        /// </summary>
        public void Apply()
        {
        }
    }

    public class Sprite : Object
    {
    }

    public class Renderer : Component
    {
        private Material _material;
        private bool _instanced;

        public bool enabled = true;

        public Material sharedMaterial
        {
            get { return _material; }
            set
            {
                _material = value;
                _instanced = false;
            }
        }

        /// <summary>The renderer's own instance of its material, made on first read.</summary>
        public Material material
        {
            get
            {
                if (!_instanced)
                {
                    _material = _material == null ? new Material() : new Material(_material);
                    _instanced = true;
                }
                return _material;
            }
            set
            {
                _material = value;
                _instanced = true;
            }
        }

        /// <summary>There are no cameras: a renderer is seen while it is enabled and active.</summary>
        public bool isVisible
        {
            get { return enabled && gameObject.activeInHierarchy; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
        /// <summary>
        /// Does nothing, because this stub holds no trail points, while Unity erases the trail's
        /// points.
        /// </summary>
        public void Clear()
        {
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float orthographicSize = 5f;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool isKinematic;
        public bool useGravity = true;

        /// <summary>Changes the velocity as one physics step of 0.02 s would; a kinematic body ignores it.</summary>
        public void AddForce(Vector3 force)
        {
            if (!isKinematic)
                velocity += force / mass * 0.02f;
        }

        public void AddForce(float x, float y, float z)
        {
            AddForce(new Vector3(x, y, z));
        }
    }

    public class Collider : Component
    {
    }

    public class Collision
    {
        public Collision(GameObject other)
        {
            gameObject = other;
        }

        public GameObject gameObject { get; private set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly string _name;

        internal AnimatorStateInfo(string name, float normalizedTime, float length)
        {
            _name = name;
            this.normalizedTime = normalizedTime;
            this.length = length;
        }

        public float length { get; private set; }

        /// <summary>Past 1 once the state has played through.</summary>
        public float normalizedTime { get; private set; }

        public bool IsName(string name)
        {
            return _name == name;
        }
    }

    public class Animator : Behaviour
    {
        private string _state = string.Empty;
        private float _normalizedTime;

        /// <summary>The length in seconds of its states' clips, which the controller asset gives.</summary>
        [SerializeField]
        private float _clipLength = 1f;

        public float speed = 1f;

        /// <summary>Starts the state, or lets it go on where it already plays.</summary>
        public void Play(string stateName)
        {
            if (_state != stateName)
                Play(stateName, 0, 0f);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            _state = stateName;
            _normalizedTime = normalizedTime;
        }

        /// <summary>
        /// The layer index is ignored, and one state serves every layer; Unity keeps a separate
        /// state for each layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(_state, _normalizedTime, _clipLength);
        }

        internal override void EngineUpdate()
        {
            if (enabled)
                _normalizedTime += Time.deltaTime * speed / _clipLength;
        }
    }

    public class AnimationClip : Object
    {
    }

    public class AnimationState
    {
        public float speed = 1f;
        public AnimationClip clip;
    }

    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();

        public AnimationClip clip;

        /// <summary>The clip last played or faded to; clips loop.</summary>
        public bool isPlaying { get; private set; }

        /// <summary>
        /// A name with no state gets a new one, with a clip of that name; Unity returns null for a
        /// name it does not hold.
        /// </summary>
        public AnimationState this[string name]
        {
            get
            {
                if (!_states.TryGetValue(name, out AnimationState state))
                {
                    state = new AnimationState { clip = new AnimationClip { name = name } };
                    _states[name] = state;
                }
                return state;
            }
        }

        /// <summary>
        /// Ignores the name and always returns true, while Unity returns false when it holds no
        /// clip of that name.
        /// </summary>
        public bool Play(string animation)
        {
            isPlaying = true;
            return true;
        }

        public void CrossFade(string animation)
        {
            isPlaying = true;
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        private float _playedAt = float.NegativeInfinity;

        public AudioClip clip;
        public float volume = 1f;

        public void Play()
        {
            _playedAt = Time.time;
        }

        /// <summary>While the clip's length runs from the last Play.</summary>
        public bool isPlaying
        {
            get { return clip != null && Time.time - _playedAt < clip.length; }
        }
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission = true;
    }
}
