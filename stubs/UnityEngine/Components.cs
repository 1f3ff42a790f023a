// A plain stand-in for the Unity engine, written from what the game's scripts call, not from
// Unity's sources: sprites, renderers, animation, particles, sound and 2D physics bodies. Nothing
// is drawn: a sprite is only its name, and the speaker writes a line to standard output.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public struct Bounds
    {
        public Vector3 extents;
    }

    public class Renderer : Component
    {
        /// <summary>
        /// Plain: a sprite one unit across, scaled by its object.
        /// </summary>
        public Bounds bounds
        {
            get { return new Bounds { extents = transform.localScale * 0.5f }; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Animator : Behaviour
    {
        public string lastTrigger { get; private set; }

        public void SetTrigger(string name)
        {
            lastTrigger = name;
        }
    }

    public class ParticleSystem : Component
    {
        private Color color = Color.white;

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        /// <summary>
        /// A copy that sets its system's values.
        /// </summary>
        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public Color startColor
            {
                get { return system.color; }
                set { system.color = value; }
            }
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("[speaker] plays " + clip.name);
        }

        public void Pause()
        {
            isPlaying = false;
            Console.WriteLine("[speaker] pauses " + clip.name);
        }

        public void UnPause()
        {
            isPlaying = true;
            Console.WriteLine("[speaker] continues " + clip.name);
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            Console.WriteLine("[speaker] plays " + clip.name);
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
    }

    /// <summary>
    /// Plain: an axis-aligned box of the given size around its object's position.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal bool Overlaps(Collider2D other)
        {
            Vector3 a = transform.position;
            Vector3 b = other.transform.position;
            return Math.Abs(a.x - b.x) * 2f < size.x + other.size.x && Math.Abs(a.y - b.y) * 2f < size.y + other.size.y;
        }
    }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        private readonly Sprite[] sprites;

        public SpriteAtlas(params Sprite[] sprites)
        {
            this.sprites = sprites;
        }

        /// <summary>
        /// A copy named name + "(Clone)", as Unity makes it, or null for an unknown name.
        /// </summary>
        public Sprite GetSprite(string name)
        {
            return sprites.Any(sprite => sprite.name == name) ? new Sprite(name + "(Clone)") : null;
        }
    }
}
