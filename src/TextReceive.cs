using UnityEngine;
using UnityEngine.UI;

public class TextReceive : MonoBehaviour
{
    /// <summary>
    /// Text component assigned in the Inspector.
    /// </summary>
    public Text dialogueText;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
