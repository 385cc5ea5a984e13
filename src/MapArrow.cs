/*
 * Turns a UI arrow by setting its RectTransform's world rotation.
 */
using UnityEngine;

/// <summary>
/// Put on a UI Image
/// </summary>
[AddComponentMenu("MiniMap/Map arrow")]
public class MapArrow : MonoBehaviour {
    RectTransform _arrowRect;
    public RectTransform ArrowRect {
        get {
            // Unity's null check also treats a destroyed component as missing, so the lookup
            // repeats until one is found.
            if (!_arrowRect) {
                _arrowRect = GetComponent<RectTransform>();

                if (!_arrowRect) {
                    Debug.LogError("RectTransform not found. MapArrow script must by attached to an Image.");
                }
            }

            return _arrowRect;
        }
    }
    public void rotate(Quaternion quat) {
        ArrowRect.rotation = quat;
    }
}
