using System.IO;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class VideoMode : MonoBehaviour {
    public string sceneName = "try";
    public int sceneNumber;
    public VideoPlayer player;
    public VideoClip clip;
    public AudioSource audioSource;
    public string gameName = "Project 1";
    // Use this for initialization
    void Start () {
        gameName = GameObject.Find("SuperScript").GetComponent<SuperScript>().getGameName();
        sceneName = GameObject.Find("SuperScript").GetComponent<SuperScript>().getScene();
        // The video sound goes through the given AudioSource on track 0.
        player.audioOutputMode = VideoAudioOutputMode.AudioSource;
        player.controlledAudioTrackCount = 1;
        player.SetTargetAudioSource(0, audioSource);
        player.source = VideoSource.VideoClip;
        string[] levelSections = File.ReadAllLines("Assets/Games/" + gameName + "/" + sceneName + ".esn");
        string p = levelSections[1];
        // The url is set even though source is set to VideoClip just above.
        player.url = "Assets/Games/" + gameName + "/Assets/" + p;
        player.Play ();
        print ("hi");

    }
	
	// Update is called once per frame
	void Update () {       
        // Once the last frame (frameCount - 1) is reached, the session moves on with "next", as
        // every other scene does; frameCount is 0 until the video is ready.
        if (player.frameCount > 0 && player.frame >= (long)player.frameCount - 1) {
            GameObject.Find("SuperScript").GetComponent<SuperScript>().editScene("next");
            GameObject.Find("SuperScript").GetComponent<SuperScript>().LoadNextScene();
        }
    }
}
