/*
 * Deactivates its GameObject 0.7 s after Start; Start runs only once, so reactivating the object
 * does not hide it again.
 */
using System.Collections;

using UnityEngine;



public class SelfHide : MonoBehaviour

{

	

    
    void Start()
    {
        StartCoroutine(HideTime());
    }
    
    IEnumerator HideTime()

    {

        yield return new WaitForSeconds(0.7f);

		
		this.gameObject.SetActive(false);

	}
    

}
