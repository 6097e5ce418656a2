// Stand-in for Unity 4's components and engine services: audio, animation, particles, rendering, physics, camera, GUI and debug drawing.
// Nothing is rendered, sounded or simulated beyond what is written here.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }

        // host: the last clip played as a one-shot
        public AudioClip lastOneShot { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            lastOneShot = clip;
        }
    }

    public enum WrapMode
    {
        Once, Loop
    }

    public class AnimationClip : Object
    {
        public float length;
        public WrapMode wrapMode;
    }

    public class AnimationState
    {
        internal AnimationClip clip;

        public float speed = 1;
    }

    // Play and CrossFade switch to the clip at once.
    public class Animation : Component
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        string current;
        float startTime;

        /// <summary>
        /// An unknown name throws KeyNotFoundException here, while Unity's indexer gives null.
        /// </summary>
        public AnimationState this[string name] => states[name];

        // host
        public void AddClip(AnimationClip clip, string newName)
        {
            states[newName] = new AnimationState { clip = clip };
        }

        public AnimationClip GetClip(string name) => states[name].clip;

        public void Play(string animation)
        {
            current = animation;
            startTime = Time.time;
        }

        public void CrossFade(string animation)
        {
            Play(animation);
        }

        public bool IsPlaying(string name)
        {
            if (name != current)
                return false;
            AnimationState state = states[name];
            return state.clip.wrapMode == WrapMode.Loop || (Time.time - startTime) * state.speed < state.clip.length;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }

    public class Material : Object
    {
        public Color color;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool freezeRotation;
    }

    public class Collider : Component
    {
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class CharacterController : Collider
    {
    }

    public class Collision
    {
        // host
        public Collision(GameObject gameObject)
        {
            this.gameObject = gameObject;
        }

        public GameObject gameObject { get; private set; }
    }

    public static class Physics
    {
        // The nearest active sphere collider that the ray crosses within distance.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            float nearest = distance;
            Vector3 dir = direction.normalized;
            // Only SphereColliders are tested and only the collider is filled in, unlike Unity,
            // which hits every collider kind and also reports point, normal and distance.
            foreach (SphereCollider sphere in Engine.Active<SphereCollider>())
            {
                Vector3 toCentre = sphere.transform.position - origin;
                float along = Vector3.Dot(toCentre, dir);
                float miss = Vector3.Dot(toCentre, toCentre) - along * along;
                float enter = along - (float)Math.Sqrt(Math.Max(0, sphere.radius * sphere.radius - miss));
                if (miss <= sphere.radius * sphere.radius && enter >= 0 && enter <= nearest)
                {
                    nearest = enter;
                    hitInfo.collider = sphere;
                }
            }
            return hitInfo.collider != null;
        }
    }

    // A pinhole camera with a vertical field of view of 60 degrees onto the screen's size.
    public class Camera : Component
    {
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float focal = Screen.height / 2f / (float)Math.Tan(30 * Mathf.Deg2Rad);
            return new Vector3(Screen.width / 2f + local.x * focal / local.z, Screen.height / 2f + local.y * focal / local.z, local.z);
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    // Blank placeholder art.
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class GUITexture : Component
    {
        public Rect pixelInset;
    }

    public class GUIText : Component
    {
        public Vector2 pixelOffset;
        public int fontSize;
    }

    public static class GUI
    {
        public static void DrawTexture(Rect position, Texture image)
        {
            Console.WriteLine("GUI.DrawTexture " + position);
        }
    }

    public static class Debug
    {
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
            Console.WriteLine("Debug.DrawLine " + start + " " + end + " " + color);
        }
    }
}
