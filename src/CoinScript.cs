using UnityEngine;

public class CoinScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Rotates by 1 degree per frame, so the speed follows the frame rate.
        transform.Rotate(new Vector3(0, 0, 1));
    }
}
