// Stand-in for the Unity engine: Transform, the hierarchy and the local and world placement of
// each object (scale is applied per axis, without shear).
using System.Collections.Generic;

namespace UnityEngine {
    public class Transform : Component {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentValue;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        /// <summary>Setting the parent keeps the world position and rotation.</summary>
        public Transform parent {
            get { return parentValue; }
            // Only world position and rotation are kept: localScale stays as it was, while Unity's
            // parent setter also changes localScale to keep the world scale.
            set {
                var worldPosition = position;
                var worldRotation = rotation;
                if(parentValue != null)
                    parentValue.children.Remove(this);
                parentValue = value;
                if(value != null)
                    value.children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        /// <summary>
        /// Internal here, while Unity's lossyScale is public.
        /// </summary>
        internal Vector3 lossyScale {
            get { return parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale); }
        }

        public Vector3 position {
            get { return parentValue == null ? localPosition : parentValue.TransformPoint(localPosition); }
            set {
                if(parentValue == null) {
                    localPosition = value;
                } else {
                    var scale = parentValue.lossyScale;
                    var local = Quaternion.Inverse(parentValue.rotation) * (value - parentValue.position);
                    localPosition = new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
                }
            }
        }

        public Quaternion rotation {
            get { return parentValue == null ? localRotation : parentValue.rotation * localRotation; }
            set { localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
        }

        public Vector3 localEulerAngles {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 right {
            get { return rotation * Vector3.right; }
        }

        public int childCount {
            get { return children.Count; }
        }

        /// <summary>
        /// Private here, while Unity's TransformPoint is public.
        /// </summary>
        private Vector3 TransformPoint(Vector3 point) {
            return position + rotation * Vector3.Scale(lossyScale, point);
        }

        /// <summary>Turns about an axis given in local space.</summary>
        public void Rotate(Vector3 axis, float angle) {
            localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle) {
            var turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }

        public Transform GetChild(int index) {
            return children[index];
        }

        public Transform FindChild(string name) {
            return children.Find(child => child.name == name);
        }

        internal void CopyLocal(Transform original, Transform newParent) {
            parentValue = newParent;
            if(newParent != null)
                newParent.children.Add(this);
            localPosition = original.localPosition;
            localRotation = original.localRotation;
            localScale = original.localScale;
        }
    }
}
