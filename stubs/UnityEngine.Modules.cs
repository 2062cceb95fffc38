// Stand-in for UnityEngine modules used as state only (nothing is drawn, played or simulated): Camera,
// Physics2D and colliders (answering the host's touch), LayerMask, Renderer, Sprite, TextAsset, Canvas,
// CanvasGroup, Animator (records what is set), AudioSource, ParticleSystem.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>The first enabled Camera tagged "MainCamera" on an active object.</summary>
        public static Camera main
        {
            get
            {
                foreach (Object o in Engine.FindAll(typeof(Camera), false))
                {
                    Camera c = (Camera)o;
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                }
                return null;
            }
        }
        /// <summary>Screen and world coincide here: touches are given at the object's world position.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public class Collider2D : Behaviour { }
    public class BoxCollider2D : Collider2D { }
    public class Collider : Component { }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    /// <summary>Only the host's touch exists: a query answers the touched object's enabled Collider2D
    /// (when its layer is in the mask), whatever the point.</summary>
    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static Collider2D OverlapPoint(Vector2 point) { return OverlapPoint(point, DefaultRaycastLayers); }
        public static Collider2D OverlapPoint(Vector2 point, int layerMask) { return Touched(layerMask); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            Collider2D c = Touched(DefaultRaycastLayers);
            return new RaycastHit2D { collider = c };
        }

        static Collider2D Touched(int layerMask)
        {
            GameObject go = Input.s_target;
            if (!Input.s_touching || go == null || !go.activeInHierarchy) return null;
            if ((layerMask & (1 << go.layer)) == 0) return null;
            foreach (Collider2D c in go.GetComponents<Collider2D>()) if (c.enabled) return c;
            return null;
        }
    }

    public struct LayerMask
    {
        static readonly List<string> s_names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
        /// <summary>The layer of that name; a name not met before gets the next free user layer (8, 9, ...).</summary>
        public static int NameToLayer(string layerName)
        {
            int i = s_names.IndexOf(layerName);
            if (i >= 0 && layerName.Length > 0) return i;
            if (s_names.Count >= 32 || string.IsNullOrEmpty(layerName)) return -1;
            s_names.Add(layerName);
            return s_names.Count - 1;
        }
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
            return mask;
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class Sprite : Object { }

    public class TextAsset : Object
    {
        readonly byte[] m_bytes;
        internal TextAsset(byte[] bytes) { m_bytes = bytes; }
        public string text { get { return Encoding.UTF8.GetString(m_bytes); } }
    }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public bool blocksRaycasts { get; set; } = true;
    }

    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    /// <summary>Records the triggers set and the state played. Nothing animates.</summary>
    public class Animator : Behaviour
    {
        /// <summary>Every trigger set, in order.</summary>
        public List<string> Triggers = new List<string>();
        /// <summary>The state last given to Play.</summary>
        public string state;

        public void SetTrigger(string name) { Triggers.Add(name); }
        public void ResetTrigger(string name) { }
        public void Play(string stateName) { state = stateName; }
        public void Play(int stateNameHash) { state = stateNameHash == 0 ? state : stateNameHash.ToString(); }
        public void StopPlayback() { }
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            return new[] { new AnimatorClipInfo { clip = new AnimationClip() } };
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1f;
        public void Play() { }
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
    }
}
