// Stands in for the Unity engine: the components that the scripts use, and its UI.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Mesh : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class MeshRenderer : Component
    {
        public Material material = new Material();

        /// <summary>
        /// Each copy gets its own material.
        /// </summary>
        internal override Component Copy(GameObject owner)
        {
            MeshRenderer copy = (MeshRenderer)base.Copy(owner);
            copy.material = new Material { color = material.color };
            return copy;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public bool flipX;
    }

    public class Light : Component
    {
        public Color color = Color.white;
    }

    public class Animator : Component
    {
        public float speed = 1f;
    }

    public class Rigidbody : Component
    {
    }

    /// <summary>
    /// A box of the given size around its object's position.
    /// </summary>
    public class Collider : Component
    {
        public Vector3 size = new Vector3(1f, 1f, 1f);

        internal bool overlaps(Collider other)
        {
            Vector3 p = transform.position;
            Vector3 q = other.transform.position;
            return System.Math.Abs(p.x - q.x) * 2f < size.x + other.size.x
                && System.Math.Abs(p.y - q.y) * 2f < size.y + other.size.y
                && System.Math.Abs(p.z - q.z) * 2f < size.z + other.size.z;
        }
    }

    /// <summary>
    /// Keeps that it played, for the host to show and clear.
    /// </summary>
    public class ParticleSystem : Component
    {
        public bool played;

        public void Play()
        {
            played = true;
        }
    }

    /// <summary>
    /// Keeps the clips that it played, for the host to show and clear.
    /// </summary>
    public class AudioSource : Component
    {
        public List<AudioClip> played = new List<AudioClip>();

        public void PlayOneShot(AudioClip clip)
        {
            played.Add(clip);
        }

        internal override Component Copy(GameObject owner)
        {
            AudioSource copy = (AudioSource)base.Copy(owner);
            copy.played = new List<AudioClip>();
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public float fillAmount = 1f;
    }

    public class Text : Component
    {
        public string text = string.Empty;
    }
}
