// Stand-in for the Unity engine (UnityEngine): the built-in components and assets the game uses,
// with input, the camera's projection and ray casts against colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class Texture2D : Object
    {
        public Texture2D(string name) { this.name = name; }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset(string name, string text) { this.name = name; this.text = text; }
    }

    /// <summary>Plays nothing: each clip that starts is printed as "sound NAME".</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying stays true here until Stop is called, whereas Unity sets it back to false
            // when the clip finishes.
            isPlaying = true;
            EngineHost.Sound(clip);
        }

        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { EngineHost.Sound(clip); }
        /// <summary>
        /// volumeScale is ignored here; Unity scales the one-shot's loudness by it.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) { EngineHost.Sound(clip); }
        /// <summary>
        /// The position is ignored here; Unity plays the clip from a temporary source placed at
        /// that point.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { EngineHost.Sound(clip); }
    }

    public class Material
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int lightmapIndex = -1;
        Material ownMaterial;
        /// <summary>
        /// With no material set, this stub makes a new white one; Unity instead gives a copy of the
        /// renderer's shared material.
        /// </summary>
        public Material material { get { return ownMaterial ?? (ownMaterial = new Material()); } set { ownMaterial = value; } }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        /// <summary>No physics runs here, so there is nothing to wake.</summary>
        public void WakeUp() { }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        /// <summary>Distance along the ray to the first hit, or a negative number for none.</summary>
        internal abstract float Hit(Ray ray);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override float Hit(Ray ray)
        {
            Vector3 oc = ray.origin - (transform.position + center);
            float b = Vector3.Dot(oc, ray.direction);
            float c = Vector3.Dot(oc, oc) - radius * radius;
            float disc = b * b - c;
            if (disc < 0) return -1;
            float s = (float)Math.Sqrt(disc);
            // When the ray starts inside the sphere this returns the far side, so it counts as a
            // hit; Unity's raycasts do not detect a collider the ray starts inside.
            return -b - s >= 0 ? -b - s : -b + s;
        }
    }

    /// <summary>An axis-aligned box around the object's position.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override float Hit(Ray ray)
        {
            Vector3 c = transform.position + center;
            float[] o = { ray.origin.x - c.x, ray.origin.y - c.y, ray.origin.z - c.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] h = { size.x / 2, size.y / 2, size.z / 2 };
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (Math.Abs(o[i]) > h[i]) return -1;
                    continue;
                }
                float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (near > far || far < 0) return -1;
            return near >= 0 ? near : far;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        /// <summary>The nearest active collider that the ray hits.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            float best = float.PositiveInfinity;
            foreach (GameObject go in EngineHost.ActiveObjects())
                foreach (Collider c in go.GetComponentsInChildren<Collider>())
                {
                    if (c.gameObject != go || !c.enabled) continue;
                    float d = c.Hit(ray);
                    if (d >= 0 && d < best)
                    {
                        best = d;
                        hit = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = c };
                    }
                }
            return hit.collider != null;
        }
    }

    /// <summary>A perspective camera; Screen points have their origin at the bottom left.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public static Camera main
        {
            get
            {
                GameObject go = EngineHost.Find(o => o.tag == "MainCamera" && o.GetComponent<Camera>() != null);
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        float TanHalf { get { return (float)Math.Tan(fieldOfView * Math.PI / 360.0); } }
        float Aspect { get { return (float)Screen.width / Screen.height; } }

        public Ray ScreenPointToRay(Vector3 position)
        {
            float nx = position.x / Screen.width * 2 - 1, ny = position.y / Screen.height * 2 - 1;
            Vector3 local = new Vector3(nx * TanHalf * Aspect, ny * TanHalf, 1);
            return new Ray(transform.position, transform.rotation * local);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float nx = local.x / (local.z * TanHalf * Aspect), ny = local.y / (local.z * TanHalf);
            return new Vector3((nx + 1) / 2 * Screen.width, (ny + 1) / 2 * Screen.height, local.z);
        }
    }

    public class GUIElement : Behaviour
    {
        public Rect screenRect;
        public bool HitTest(Vector3 screenPosition) { return screenRect.Contains(screenPosition); }
    }

    public class GUILayer : Behaviour
    {
        /// <summary>The first active GUIElement under the screen point, or null.</summary>
        public GUIElement HitTest(Vector3 screenPosition)
        {
            foreach (GameObject go in EngineHost.ActiveObjects())
            {
                GUIElement e = go.GetComponent<GUIElement>();
                if (e != null && e.enabled && e.HitTest(screenPosition)) return e;
            }
            return null;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>Mouse and touches as the host sets them for the coming frame.</summary>
    public static class Input
    {
        internal static bool held, wasHeld;
        internal static Vector3 position, lastPosition;
        internal static Touch[] touches = new Touch[0];

        public static Vector3 mousePosition { get { return position; } }
        /// <summary>
        /// Buttons other than 0 always read false here, unlike Unity.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && held && !wasHeld; }

        /// <summary>"Mouse X" and "Mouse Y": the mouse's move this frame, a tenth per pixel.</summary>
        public static float GetAxis(string axisName)
        {
            if (axisName == "Mouse X") return (position.x - lastPosition.x) * 0.1f;
            if (axisName == "Mouse Y") return (position.y - lastPosition.y) * 0.1f;
            // Any other name gives 0 here, whereas Unity throws for an axis that is not set up in
            // the input manager.
            return 0;
        }

        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
    }
}
