/*
 * Plays named clips on the first Animation component found on the object or its children,
 * crossfading to whatever clip ChangeAni receives; Start must run before ChangeAni.
 */
using UnityEngine;

public class UnitAni : MonoBehaviour
{
    public const string IDLE = "idle";
    public const string WALK = "walk";
    public const string ATTACK = "attack1_new";
    public const string DIE = "death1";

    Animation anim;

    void Start()
    {
        anim = GetComponentInChildren<Animation>();
    }

    public void ChangeAni(string aniName)
    {
        anim.CrossFade(aniName);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
