/*
 * Sets the sprite's sorting order from local height so lower objects draw in front. It can trigger
 * "Change" or destroy thisObj. For y = 0.35, the order is -3.
 */
using UnityEngine;

public class EffectAni : MonoBehaviour {
    Animator effani;
    SpriteRenderer spr;

    public GameObject thisObj;

    // Use this for initialization
    void Start () {

        effani = GetComponent<Animator>();
        spr = gameObject.GetComponent<SpriteRenderer>();

        float tempDepth = transform.localPosition.y * 10f;
        spr.sortingOrder = -(int)tempDepth;
    }


    public void changeAni()
    {
        effani.SetTrigger("Change");

        float tempDepth = transform.localPosition.y * 10f;
        spr.sortingOrder = -(int)tempDepth;

    }

    public void selfDestroy()
    {
        Destroy(thisObj.gameObject);

    }
}
