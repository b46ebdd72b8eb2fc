/*
 * Holds the animation state names as constants and caches the legacy Animation component when the
 * object starts.
 */
using UnityEngine;

public class EnemyAni : MonoBehaviour {

    public const string IDLE = "idle";

    public const string WALK = "walk";

    public const string ATTACK = "attack1_new";

    public const string DIE = "death1";

    Animation anim;

    void Start () {
        anim = GetComponent<Animation>();
    }
	
    public void ChangeAni(string aniName)
    {
    }

    // Update is called once per frame
    void Update () {
		
	}
}
