/*
 * While no UI screen is open, checks the left mouse button on every physics step. On press it
 * raycasts at the pointer to pick up a unit, an event unit or, during a boss fight, the princess,
 * then moves it with the pointer inside a clamped rectangle. On release it drops it. draggingItem
 * and draggedObject carry the pick from one step to the next. A drop turns the collider back on as
 * a trigger, restores the scale and tells the object's FSM, and a short coroutine later clears the
 * trigger.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CommonType;

public class DragAndDrop : MonoBehaviour {

	private bool draggingItem = false;
	private GameObject draggedObject;
	/// <summary>
	/// Offset from the pointer to the object's position, so the object keeps the point where it was
	/// grabbed.
	/// </summary>
	private Vector2 touchOffset;

   


   

    void FixedUpdate ()
    {

        // While a screen is open, nothing happens, so a drag in progress is only dropped after the
        // screen closes.
        if (UIControl.instance.screenOpen == false)
        {
            if (HasInput)
            {
                DragOrPickUp();
            }
            else if (draggingItem)
            {
                DropItem();

            }
        }
		
	}

	Vector2 CurrentTouchPosition
    {
        get
        {


            // ScreenToWorldPoint returns a Vector3, and the z value is dropped when it converts to
            // Vector2.
            return Camera.main.ScreenToWorldPoint(Input.mousePosition);


        }
    }


	void DragOrPickUp()
    {
		
		var inputPosition = CurrentTouchPosition;
		

		if (draggingItem)
        {
            


            // If the held object has been destroyed, the step does nothing; the drag stays set
            // until release, when DropItem clears it.
            if (draggedObject == null)
            {
                return;
            }

            if (draggedObject.tag == "Unit")
            {

           



                draggedObject.transform.position = inputPosition + touchOffset;
                // Keeps x in [-3.4, 3.4] and y in [-5.53, 4.11] while z stays the same; a pointer
                // at x = 5 puts the object at 3.4.
                draggedObject.transform.position = new Vector3(Mathf.Clamp(draggedObject.transform.position.x,-3.4f,3.4f), Mathf.Clamp(draggedObject.transform.position.y, -5.53f, 4.11f), draggedObject.transform.position.z);
                
            }
            if (draggedObject.tag == "EventUnit")
            {

               



                draggedObject.transform.position = inputPosition + touchOffset;
                draggedObject.transform.position = new Vector3(Mathf.Clamp(draggedObject.transform.position.x, -3.4f, 3.4f), Mathf.Clamp(draggedObject.transform.position.y, -5.53f, 4.11f), draggedObject.transform.position.z);
                
            }

            // The princess follows the pointer only while bossing is true, so it stops if the boss
            // fight ends mid-drag.
            if(BossManager.instance.bossing && draggedObject.tag=="Princess")
            {
                draggedObject.transform.position = inputPosition + touchOffset;
                draggedObject.transform.position = new Vector3(Mathf.Clamp(draggedObject.transform.position.x, -3.4f, 3.4f), Mathf.Clamp(draggedObject.transform.position.y, -5.53f, 4.11f), draggedObject.transform.position.z);
            }
           

        }
        else
        {
            // Any object hit first starts a drag, but only the three tags below get an offset and
            // later move.
            RaycastHit2D[] touches = Physics2D.RaycastAll(inputPosition, inputPosition, 0.5f);
            if (touches.Length > 0)
            {
                RaycastHit2D hit = touches[0];
                if (hit.transform != null)
                {

                    draggingItem = true;
                    draggedObject = hit.transform.gameObject;
                    if (draggedObject.tag == "Unit")
                    {
                        touchOffset = (Vector2)hit.transform.position - inputPosition;
                        // The unit's collider stays off until the drop turns it back on.
                        draggedObject.GetComponent<Collider2D>().enabled = false;

                        // Held objects are enlarged to 1.2, and DropItem sets them back to one.
                        draggedObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                        draggedObject.GetComponent<UnitFSM>().isDragUnit = false;
                    }
                    if (draggedObject.tag == "EventUnit")
                    {
                        touchOffset = (Vector2)hit.transform.position - inputPosition;

                        draggedObject.GetComponent<EventUnitFSM>().EventGoldUnTouch();
                        draggedObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    }

                    if (BossManager.instance.bossing && draggedObject.tag == "Princess")
                    {
                        touchOffset = (Vector2) hit.transform.position - inputPosition;
                        draggedObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    }

                }
            }
			
		}



		
	}

	bool HasInput
            {
			get
			{
				 return Input.GetMouseButton(0);

				 
			
			}
		}



	void DropItem()
    {
		// Cleared first, so a destroyed object still ends the drag.
		draggingItem = false;

		if (draggedObject == null) {
			return;
		}

		// The collider comes back as a trigger, and isTriggerCheck turns it solid again 0.05 s
		// later.
		draggedObject.GetComponent<Collider2D>().isTrigger = true;

		draggedObject.GetComponent<Collider2D>().enabled = true;

        //원래크기로돌리기
        draggedObject.transform.localScale = Vector3.one;

        if (draggedObject.tag == "Unit")
        {
            // For a unit, isDragUnit is set true for the drop, then the FSM is told to select it,
            // and isTriggerCheck sets the flag false again.
            draggedObject.GetComponent<UnitFSM>().isDragUnit = true;
            draggedObject.GetComponent<UnitFSM>().isDragUnitfalse();


            draggedObject.GetComponent<UnitFSM>().SelectPlayer();


        }

        // EventOpen is skipped for an event unit that is already eventing.
        if (draggedObject.tag == "EventUnit" && draggedObject.GetComponent<EventUnitFSM>().eventing == false)
        {
            draggedObject.GetComponent<EventUnitFSM>().EventOpen();
        }

        StartCoroutine(isTriggerCheck(draggedObject));




    }

    // Takes the dropped object, so picking up another one during the wait does not change it.
    IEnumerator isTriggerCheck(GameObject draggedObject)
    {
        yield return new WaitForSeconds(0.05f);

        // The object may have been destroyed during the wait.
        if (draggedObject != null)
        {
            draggedObject.GetComponent<Collider2D>().isTrigger = false;
            if (draggedObject.tag == "Unit")
            {
                draggedObject.GetComponent<UnitFSM>().isDragUnit = false;
            }
            

        }

    }


}
