/*
 * Each time the object is enabled, it turns by a random whole-degree angle on every axis whose
 * flag is set.
 */
using UnityEngine;

public class FPSRandomRotateAngle : MonoBehaviour
{

    public bool RotateX = false;
    public bool RotateY = false;
    public bool RotateZ = true;

    Transform t;
    // Use this for initialization
    void Awake()
    {
        t = transform;
    }

    void OnEnable()
    {
        Vector3 rotationAngle = Vector3.zero;
        if (RotateX)
            rotationAngle.x = Random.Range(0, 360);
        if (RotateY)
            rotationAngle.y = Random.Range(0, 360);
        if (RotateZ)
            rotationAngle.z = Random.Range(0, 360);
        // Rotate is relative, so these angles add onto the current orientation.
        t.Rotate(rotationAngle);
    }
}
