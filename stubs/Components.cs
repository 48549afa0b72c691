// Stand-in for the Unity engine: the camera, bodies, colliders, renderers, sound and UI that the scripts use.
// No art, screen or audio device is here: sprites, clips and textures are blank, and nothing is drawn or heard.
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// One screen pixel is one world unit from the camera's position
    /// </summary>
    public class Camera : Behaviour
    {
        public bool orthographic;

        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault()?.GetComponent<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + position;

        /// <summary>
        /// A ray along +z from the screen point
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position + new Vector3(position.x, position.y, 0), Vector3.forward);
    }

    /// <summary>
    /// A body of mass 1, moved by its velocity each frame
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        public void AddForce(Vector2 force)
        {
            velocity = new Vector2(velocity.x + force.x * Time.deltaTime, velocity.y + force.y * Time.deltaTime);
        }
    }

    public class Collider2D : Behaviour
    {
    }

    /// <summary>
    /// A trigger box of a size in world units, centred on its object
    /// </summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
        public Sprite sprite;
    }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip) { }
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Texture2D : Object
    {
    }

    public class Canvas : Behaviour
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}
