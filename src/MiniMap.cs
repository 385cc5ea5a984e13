using UnityEngine;

/// <summary>
/// Each frame turns the arrow with the player's heading and places each active marker's icon on
/// the inner map at its unit's place relative to the player, kept within the map's radius.
/// </summary>
[AddComponentMenu("MiniMap/Mini map")]
public class MiniMap : MonoBehaviour {

    [SerializeField]
    InnerMap _innerMap;

    [SerializeField]
    MapArrow _mapArrow;

    [SerializeField]
    RectTransform _markerIconPrefab;

    //MAP UNITS PER WORLD UNIT
    [SerializeField]
    float _mapScale;

    Transform _player;

    void Start() {
        _player = GameObject.FindGameObjectWithTag("Player").transform;
    }

    void LateUpdate() {
        _mapArrow.rotate(Quaternion.Euler(0, 0, -_player.eulerAngles.y));
        float radius = _innerMap.getMapRadius();

        foreach (MapMarker marker in FindObjectsOfType<MapMarker>()) {
            if (!marker.isActive) {
                continue;
            }
            if (!marker.markerIcon) {
                marker.markerIcon = Instantiate(_markerIconPrefab);
                marker.markerIcon.parent = _innerMap.transform;
            }
            Vector3 offset = marker.transform.position - _player.position;
            Vector2 place = new Vector2(offset.x, offset.z) * _mapScale;
            if (place.magnitude > radius) {
                place = place * (radius / place.magnitude);
            }
            marker.markerIcon.localPosition = place;
        }
    }
}
