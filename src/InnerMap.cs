/*
 * Reports the minimap image's usable radius from its RectTransform, which is cached on first use.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("MiniMap/Inner map")]
[RequireComponent(typeof(Image))]
public class InnerMap : MonoBehaviour {

    public float getMapRadius() {
        Vector3[] v = new Vector3[4];
        InnerMapRect.GetLocalCorners(v);

        float radius;

        // Corner 0 is bottom-left relative to the pivot; with a centered 200x100 rect it is
        // (-100,-50), giving radius 50, the smaller half-size.
        if (Mathf.Abs(v[0].x) < Mathf.Abs(v[0].y)) {
            radius = Mathf.Abs(v[0].x);
        }
        else {
            radius = Mathf.Abs(v[0].y);
        }

        return radius;

    }

    RectTransform _innerMapRect;
    public RectTransform InnerMapRect {
        get {
            if (!_innerMapRect) {
                _innerMapRect = GetComponent<RectTransform>();
            }

            return _innerMapRect;
        }
    }
}
