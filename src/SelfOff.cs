/*
 * Deactivates its GameObject 5 s after StartFactory is called; nothing happens before that call,
 * and each call starts its own timer.
 */
using System.Collections;

using UnityEngine;



public class SelfOff : MonoBehaviour

{


	
    void Start()
    {
		

	}

    public void StartFactory()
    {
       
        StartCoroutine(Factory());

    }

    IEnumerator Factory()

    {
        yield return new WaitForSeconds(5f);

        this.gameObject.SetActive(false);
    }
    
  

 
    // Update is called once per frame

    void Update()

    {

      

       

    }

}
