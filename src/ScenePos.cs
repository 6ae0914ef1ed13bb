using UnityEngine;

/// <summary>
/// Holds a position index set in the editor; no shown code reads it.
/// </summary>
public class ScenePos : MonoBehaviour {
    public int pos;
		// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
