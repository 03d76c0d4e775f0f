// Plain stand-in for Unity's engine, written from what the game's scripts call: physics bodies
// and contacts, audio, animator, materials, canvas, lights, tilemaps and text. Nothing is drawn
// or heard: clips played, parameters and materials set and tiles placed can be read back.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Mass 1: a physics step turns the force gathered since the last one into velocity, slowed
    /// by drag, and the velocity into a change of position.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float drag;
        private Vector2 force;

        public void AddForce(Vector2 force)
        {
            this.force += force;
        }

        internal void Step(float dt)
        {
            velocity = (velocity + force * dt) * (1f / (1f + drag * dt));
            force = Vector2.zero;
            transform.position += (Vector3)(velocity * dt);
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class CircleCollider2D : Collider2D
    {
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        private readonly ContactPoint2D contact;

        public Collision2D(GameObject other, Vector2 point)
        {
            gameObject = other;
            contact.point = point;
        }

        public GameObject gameObject { get; }

        public ContactPoint2D GetContact(int index)
        {
            return contact;
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>
        /// A silent clip of that length.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public readonly List<AudioClip> played = new List<AudioClip>();
        private float playingUntil;

        public bool isPlaying
        {
            get { return Time.time < playingUntil; }
        }

        public void PlayOneShot(AudioClip clip)
        {
            played.Add(clip);
            playingUntil = Time.time + clip.length;
        }

        public void Stop()
        {
            playingUntil = 0;
        }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public void SetFloat(string name, float value)
        {
            parameters[name] = value;
        }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value ? 1 : 0;
        }

        public void SetTrigger(string name)
        {
            parameters[name] = 1;
        }

        public float GetFloat(string name)
        {
            return parameters.GetValueOrDefault(name);
        }

        public bool GetBool(string name)
        {
            return parameters.GetValueOrDefault(name) != 0;
        }
    }

    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Shader shader { get; }
    }

    public class SpriteRenderer : Component
    {
        public Material material { get; set; }
    }

    public class Canvas : Behaviour
    {
    }

    public class Grid : Behaviour
    {
    }
}

namespace UnityEngine.Tilemaps
{
    public class TileBase : ScriptableObject
    {
    }

    public class Tilemap : Component
    {
        private readonly Dictionary<Vector3Int, TileBase> tiles = new Dictionary<Vector3Int, TileBase>();

        public void SetTile(Vector3Int position, TileBase tile)
        {
            if (tile == null)
            {
                tiles.Remove(position);
            }
            else
            {
                tiles[position] = tile;
            }
        }

        public TileBase GetTile(Vector3Int position)
        {
            return tiles.GetValueOrDefault(position);
        }
    }
}

namespace UnityEngine.Experimental.Rendering.Universal
{
    public class Light2D : Behaviour
    {
    }
}

namespace UnityEngine.Audio
{
    /// <summary>
    /// Holds the namespace that the scripts name; they call nothing in it.
    /// </summary>
    internal class AudioNamespace
    {
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
    }
}
