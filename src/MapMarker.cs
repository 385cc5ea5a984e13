using UnityEngine;

[AddComponentMenu("MiniMap/Map marker")]
public class MapMarker : MonoBehaviour {

    public bool isActive = true;

    public void hide() {
    }
}
