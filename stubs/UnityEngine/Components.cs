// Stand-in for the Unity engine: the built-in components and assets the scripts use. Nothing is
// drawn, simulated or heard: cameras map points, the raycast tests boxes, sounds print.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Camera : Behaviour {
        public float depth;
        public float orthographicSize = 5;
        public Rect rect = new Rect(0, 0, 1, 1);

        public static Camera[] allCameras {
            get { return Engine.Live().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Camera>()).Where(c => c.enabled).ToArray(); }
        }

        public static Camera main {
            get { return allCameras.FirstOrDefault(c => c.tag == "MainCamera"); }
        }

        private float UnitsPerPixel {
            get { return 2 * orthographicSize / Screen.height; }
        }

        /// <summary>Orthographic, looking along +z: z is the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 point) {
            // Only the camera's position is used; its rotation and its rect are ignored, unlike
            // Unity, which applies the camera's full view, projection and pixel rect.
            var at = transform.position;
            return new Vector3(at.x + (point.x - Screen.width / 2f) * UnitsPerPixel,
                at.y + (point.y - Screen.height / 2f) * UnitsPerPixel, at.z + point.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 point) {
            var at = transform.position;
            return new Vector3((point.x - at.x) / UnitsPerPixel + Screen.width / 2f,
                (point.y - at.y) / UnitsPerPixel + Screen.height / 2f, point.z - at.z);
        }
    }

    public static class LayerMask {
        private static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        /// <summary>
        /// Only these built-in names are found, unlike Unity, which also finds the layers named in
        /// the project's settings.
        /// </summary>
        public static int NameToLayer(string layerName) {
            return Array.IndexOf(builtIn, layerName);
        }
    }

    public class Collider : Behaviour {
    }

    public class BoxCollider : Collider {
        public Vector3 size = Vector3.one;
    }

    public class Rigidbody : Component {
        public bool isKinematic;
    }

    public struct RaycastHit {
        public Collider collider;
        public float distance;
    }

    public static class Physics {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        /// <summary>
        /// Nearest hit on the enabled box colliders of active objects; each box is axis-aligned
        /// at its object's position, its size times the object's scale.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            var dir = direction.normalized;
            foreach(var box in Engine.Live().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<BoxCollider>())) {
                if(!box.enabled)
                    continue;
                var half = Vector3.Scale(box.size, box.transform.lossyScale) / 2;
                var center = box.transform.position;
                // An origin inside a box hits it at distance 0, unlike Unity, which does not
                // report a collider that contains the ray's origin.
                float near = 0, far = distance;
                var axes = new[] { (origin.x, dir.x, center.x, Math.Abs(half.x)), (origin.y, dir.y, center.y, Math.Abs(half.y)), (origin.z, dir.z, center.z, Math.Abs(half.z)) };
                foreach(var (o, d, c, h) in axes) {
                    if(Math.Abs(d) < 1e-8f) {
                        if(o < c - h || o > c + h)
                            far = -1;
                        continue;
                    }
                    var t1 = (c - h - o) / d;
                    var t2 = (c + h - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if(near <= far && near < hitInfo.distance)
                    hitInfo = new RaycastHit { collider = box, distance = near };
            }
            return hitInfo.collider != null;
        }
    }

    public class Renderer : Behaviour {
        private Material materialValue;

        public Material material {
            get { return materialValue ?? (materialValue = new Material()); }
            set { materialValue = value; }
        }
    }

    public class Material : Object {
        private readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        private readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

        public Texture mainTexture { get; set; }

        public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
        public void SetTextureScale(string propertyName, Vector2 scale) { scales[propertyName] = scale; }
        public Vector2 GetTextureOffset(string propertyName) { return offsets.TryGetValue(propertyName, out var v) ? v : new Vector2(0, 0); }
        public Vector2 GetTextureScale(string propertyName) { return scales.TryGetValue(propertyName, out var v) ? v : new Vector2(1, 1); }
    }

    public class Texture : Object {
    }

    public class Texture2D : Texture {
    }

    public class Sprite : Object {
    }

    public class Mesh : Object {
        public Vector3[] vertices = new Vector3[0];
    }

    public class MeshFilter : Component {
        public Mesh mesh;
    }

    public class AudioClip : Object {
    }

    public class AudioSource : Behaviour {
        public bool mute;
        public float pitch = 1;

        /// <summary>Prints the clip's name (nothing while muted).</summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) {
            if(!mute)
                Console.WriteLine("sound: " + clip.name + " (volume " + volumeScale + ", pitch " + pitch + ")");
        }
    }

    public class AnimationState {
        public float speed = 1;
        public float time;
        public float length;
    }

    /// <summary>Named clips that the host adds with their length; Play marks one as playing.</summary>
    public class Animation : Behaviour {
        private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public string playing { get; private set; }

        public AnimationState this[string clipName] {
            // A name never added throws KeyNotFoundException here, unlike Unity, which returns
            // null.
            get { return states[clipName]; }
        }

        public void AddClip(string clipName, float length) {
            states[clipName] = new AnimationState { length = length };
        }

        public bool Play(string clipName) {
            // Always gives true, even for a name never added, unlike Unity, which gives false when
            // there is no such clip; nothing here advances the state's time.
            playing = clipName;
            return true;
        }

        internal override Component Clone() {
            var clone = (Animation) base.Clone();
            foreach(var state in states)
                clone.states[state.Key] = new AnimationState { length = state.Value.length };
            return clone;
        }
    }

    public struct Keyframe {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value, float inTangent, float outTangent) {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    public class AnimationCurve {
        private readonly Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) {
            this.keys = keys.OrderBy(k => k.time).ToArray();
        }

        public int length { get { return keys.Length; } }

        public Keyframe this[int index] { get { return keys[index]; } }

        /// <summary>Cubic Hermite between neighbouring keys; held flat before the first and after the last.</summary>
        public float Evaluate(float time) {
            if(keys.Length == 0)
                return 0;
            if(time <= keys[0].time)
                return keys[0].value;
            if(time >= keys[keys.Length - 1].time)
                return keys[keys.Length - 1].value;
            var i = 0;
            while(time > keys[i + 1].time)
                i++;
            Keyframe a = keys[i], b = keys[i + 1];
            var span = b.time - a.time;
            var s = (time - a.time) / span;
            var s2 = s * s;
            var s3 = s2 * s;
            return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * span * a.outTangent
                   + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * span * b.inTangent;
        }
    }
}
