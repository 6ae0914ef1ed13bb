/*
 * Makes a map tile grow to 1.5 times its size and show its first child while hovered. On click, it
 * sets SuperScript's deduction, time-limit, image and audio choices by the tile's name, then loads
 * the scene SuperScript currently points to.
 */
using UnityEngine;
using UnityEngine.UI;

public class TileScript : MonoBehaviour {
    Vector3 originalScale;
    SuperScript superScript;
    //for each tile

	// Use this for initialization
	void Start () {
        // Kept so OnMouseExit can restore the exact starting scale.
        originalScale = GetComponent<Transform>().localScale;
        superScript = GameObject.Find("SuperScript").GetComponent<SuperScript>();
	}

    void OnMouseOver() {
        GetComponent<Transform>().localScale = Vector3.one * 1.5f;
        GetComponent<Transform>().GetChild(0).gameObject.SetActive(true);
    }

    void OnMouseExit() {
        GetComponent<Transform>().localScale = originalScale;
        GetComponent<Transform>().GetChild(0).gameObject.SetActive(false);
    }

    /// <summary>
    /// Boredom and relaxation both clear minDeduction and maxTimeLimit, and frustration sets both.
    /// Any other name changes nothing but still loads the next scene.
    /// </summary>
    private void OnMouseDown() {
        switch(this.name){
            case "boredom":
                superScript.setDeductAndTimeLim("max","min");
                superScript.setImageAndAudio("red", "active");//contains cards with active images
                break;
            case "frustration":
                superScript.setDeductAndTimeLim("min","max");
                superScript.setImageAndAudio("green","relaxing");//contains cards with relaxing images
                Debug.Log("frustration");
                break;
            case "relaxation":
                superScript.setDeductAndTimeLim("max","min");
                superScript.setImageAndAudio("orange","normal");
                break;
            default:
                break;
        }

        GameObject.Find("SuperScript").GetComponent<SuperScript>().LoadNextScene();
    }
}
