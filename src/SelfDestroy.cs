/*
 * Destroys its GameObject one second after Start; if the object is deactivated first, the
 * coroutine stops and the object remains.
 */
using System.Collections;

using UnityEngine;



public class SelfDestroy : MonoBehaviour

{

	

    
    void Start()
    {
        StartCoroutine(DestroyTime());
    }
    
    IEnumerator DestroyTime()

    {

        yield return new WaitForSeconds(1f);

        Destroy(this.gameObject);

    }
    
    // Update is called once per frame

    void Update()

    {

    }

}
