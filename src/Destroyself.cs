/*
 * Removes its own GameObject when DestroySelf is invoked.
 */
using UnityEngine;

public class Destroyself : MonoBehaviour
{

    void DestroySelf()
    {
        Destroy(gameObject);
    }

    
}
