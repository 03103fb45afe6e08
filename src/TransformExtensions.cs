using UnityEngine;

public static class TransformExtensions {
    /// <summary>
    /// The topmost parent of the hierarchy; the transform itself when it has none.
    /// </summary>
    public static Transform TopParent(this Transform transform) {
        while(transform.parent != null)
            transform = transform.parent;
        return transform;
    }
}
