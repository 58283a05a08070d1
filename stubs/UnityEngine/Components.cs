// A stand-in for the Unity engine: sound, sprites, animation, colliders, falling bodies and the camera. Nothing
// is drawn or heard; each keeps the state that the scripts set.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A blank placeholder clip; only its name is kept.
    /// </summary>
    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Makes no sound; Play keeps the clip so that a screen can name it.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play()
        {
        }

        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    /// <summary>
    /// A blank placeholder image; only its name is kept.
    /// </summary>
    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }
    }

    /// <summary>
    /// A circle of radius around the object's position, scaled with the object.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public float radius = 0.5f;
    }

    /// <summary>
    /// A body that falls: its velocity grows by 9.81 × gravityScale a second of scaled game time, and each
    /// frame moves it by that velocity before the triggers.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public float gravityScale = 1f;
        internal float fallSpeed;
    }

    /// <summary>
    /// An orthographic camera looking at its position; rect is the part of the screen it fills.
    /// </summary>
    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.Live)
                {
                    Camera camera = go.GetComponent<Camera>();
                    if (camera != null && go.activeSelf && go.tag == "MainCamera")
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        float HalfHeight { get { return orthographicSize; } }
        float HalfWidth { get { return orthographicSize * (Screen.width * rect.width) / (Screen.height * rect.height); } }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float u = (position.x - rect.x * Screen.width) / (rect.width * Screen.width);
            float v = (position.y - rect.y * Screen.height) / (rect.height * Screen.height);
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (u * 2f - 1f) * HalfWidth, centre.y + (v * 2f - 1f) * HalfHeight, position.z);
        }

        internal bool Sees(Vector3 point)
        {
            Vector3 centre = transform.position;
            return System.Math.Abs(point.x - centre.x) <= HalfWidth && System.Math.Abs(point.y - centre.y) <= HalfHeight;
        }
    }
}
