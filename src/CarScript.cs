/*
 * Moves the player car forward each physics step, steers it sideways from the horizontal input
 * axis and reports the forward step to the ManagerScript on the Manager object. Obstacle hits
 * lower the step down to a floor of 0.3, coins ask the manager for a question, and color() starts
 * a red-green tint pulse.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CarScript : MonoBehaviour
{
    public ManagerScript managerScript;
    private bool redUp, greenUp = false;
    public float mov = 0.3f;

    public AudioSource slowDown;

    void Awake()
    {
        managerScript = GameObject.Find("Manager").GetComponent<ManagerScript>();
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    void FixedUpdate(){

        transform.Translate(new Vector3(0,0, mov));

        // Sideways speed is replaced outright each step and vertical speed is kept; forward speed
        // is zeroed because forward motion comes from Translate.
        transform.GetComponent<Rigidbody>().velocity = new Vector3(Input.GetAxis("Horizontal") * 50, transform.GetComponent<Rigidbody>().velocity.y , 0);

        managerScript.updateScore(mov);

        if (redUp){
            Color c = transform.GetComponent<Renderer>().material.color;
            // Each step shifts 0.04 from red to green; starting from g = 0 the green phase takes
            // about 25 steps, then red rises back until r reaches 1.
            c.g -= 0.04f;
            c.r += 0.04f;
            transform.GetComponent<Renderer>().material.color = c;
            if (c.r >= 1){
                redUp = false;
            }
        }
        if (greenUp){
            Color c = transform.GetComponent<Renderer>().material.color;
            c.g += 0.04f;
            c.r -= 0.04f;
            transform.GetComponent<Renderer>().material.color = c;
            if (c.g >= 1){
                greenUp = false;
                redUp = true;
            }
        }

    }

    public void OnTriggerEnter(Collider other) {
        if (other.gameObject.tag.Equals("Obstacle")){
            mov -= 0.05f;
            // With mov at its starting 0.3, a hit gives 0.25, which is clamped back to 0.3 and
            // plays the slow-down sound.
            if (mov < 0.3){
                mov = 0.3f;
                slowDown.Play();
            }
            
        }
        if (other.gameObject.tag.Equals("Coin")){
            managerScript.makeQuestion();
            Destroy(other.gameObject);
        }
            
    }

    public void color(){
        greenUp = true;
    }
}
