using UnityEngine;

/// <summary>
/// Put on a unit shown on the minimap; MiniMap gives it its icon and places it.
/// </summary>
[AddComponentMenu("MiniMap/Map marker")]
public class MapMarker : MonoBehaviour {

    public bool isActive = true;

    [HideInInspector]
    public RectTransform markerIcon;

    public void hide() {
        if (markerIcon) {
            markerIcon.gameObject.SetActive(false);
        }
    }
}
