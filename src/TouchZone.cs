/*
 * Turns UI drag gestures into per-frame axis values stored in a static dictionary, keyed by the
 * two configured axis names, for other scripts to read.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
public class TouchZone : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler {

    [SerializeField]
    private string _horizontalAxis;
    [SerializeField]
    private string _verticalAxis;
    [SerializeField]
    private float _senstivity;
    public static Dictionary<string, float> _touchPointer;

	// Use this for initialization
	void Start () {
        _touchPointer = new Dictionary<string, float>();
        // Add throws if the two names match, so the horizontal and vertical axis names must
        // differ.
        _touchPointer.Add(_horizontalAxis,0);
        _touchPointer.Add(_verticalAxis, 0);
	}

    public void OnBeginDrag(PointerEventData _localEventData)
    {
        _touchPointer[_horizontalAxis] = 0;
        _touchPointer[_verticalAxis] = 0;
    }

    public void OnDrag(PointerEventData _localEventData)
    {
        // Holds the latest pointer movement times sensitivity; readers such as WeaponMovements
        // reset it after use.
        _touchPointer[_horizontalAxis] = _localEventData.delta.x * _senstivity;
        _touchPointer[_verticalAxis] = _localEventData.delta.y * _senstivity;
    }

    public void OnEndDrag(PointerEventData _localEventData)
    {
        _touchPointer[_horizontalAxis]=0;
        _touchPointer[_verticalAxis]=0;
    }

}
