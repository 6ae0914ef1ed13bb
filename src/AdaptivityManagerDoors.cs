using UnityEngine;

/// <summary>
/// Sprites for the green bubble states, assigned in the Inspector.
/// </summary>
public class AdaptivityManagerDoors : MonoBehaviour
{
    public Sprite greenQuestionBubble, greenCorrectBubble;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
