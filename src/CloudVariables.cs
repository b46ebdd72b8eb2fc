using UnityEngine;
using UnityEngine.UI;

public class CloudVariables : MonoBehaviour
{
    /// <summary>
    /// Static, so every scene and object reads and writes the same high-score value.
    /// </summary>
    public static int Highscore { get; set; }
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
