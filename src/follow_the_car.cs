using UnityEngine;

public class follow_the_car : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The object is looked up by name every frame. Only the local position is copied, so it
        // lines up only when both objects share a parent space.
        this.transform.localPosition = GameObject.Find("Car").transform.localPosition;
    }
}
