/*
 * Destroys its GameObject _interval seconds after each time it is enabled.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour
{
    [SerializeField]
    private float _interval;

    void OnEnable()
    {
        Destroy(gameObject, _interval);
    }
	
}
