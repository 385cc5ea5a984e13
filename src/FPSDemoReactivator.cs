/*
 * Repeatedly switches its GameObject off and on to replay it.
 */
using UnityEngine;

public class FPSDemoReactivator : MonoBehaviour
{
    public float StartDelay;
    public float TimeDelayToReactivate = 3;
    // Use this for initialization
    void Start()
    {
        // Fires first after StartDelay seconds, then every TimeDelayToReactivate seconds.
        InvokeRepeating("Reactivate", StartDelay, TimeDelayToReactivate);
    }

    void Reactivate()
    {
        gameObject.SetActive(false);
        gameObject.SetActive(true);
    }

}
