/*
 * Keeps one persistent object across scene loads that stores session settings in static fields and
 * routes play between scenes. Map tiles and game scenes write the deduction, time-limit, image and
 * audio choices, and getGameMechanics returns them together as one value. startPlaying builds the
 * selection engine from a prefab and copies the player, pools and bounds into it; the later
 * question and answer calls just forward to that engine. LoadNextScene loads a scene chosen by
 * currentScene, and "next" alternates Car with Pipes and LockedDoors, passing each time through
 * the valence-arousal-map scene.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;

public class SuperScript : MonoBehaviour
{
    public static string gameName;
    public static string projectName;
    public static string currentScene;
    static bool minDeduction;
    static bool maxTimeLimit;
    static string imageColor;
    static string audioType;
    static List<Question> mcq;

    public GameObject CATSelectEnginePrefab;
    public CATSelectEngine CATSelectEngine;

    public static List<Item> pool;//these will be instancteated from session save
    public static List<Item> myPool;//these will be instancteated from session save
    /// <summary>
    /// These bounds reach the engine only when startPlaying copies them, so changes made afterwards
    /// are not seen by it.
    /// </summary>
    public float LB_BC;//B is Available, C is Advanced, A is Beginner
    public float UB_CB;
    public float LB_AB;
    public float UB_BA;
    public float LB_AC;
    public float UB_CA;

    public static Player player;
    public string prevScene;//ONLY FOR THREE GAMES
    public string nextScene;//ONLY FOR THREE GAMES

    /// <summary>
    /// If another instance already exists, the newly awakened one destroys itself, so later scenes
    /// keep reaching the first one through GameObject.Find("SuperScript").
    /// </summary>
    public void Awake(){
        DontDestroyOnLoad(this);
        if(FindObjectsOfType(GetType()).Length > 1){
            Destroy(gameObject);
        }
    }

    void Start() {
        minDeduction = true;
        maxTimeLimit = true;
        imageColor = "orange";
        audioType = "normal";
    }

    public List<Question> getQuestions() {
        return mcq;
    }

    public void setImageAndAudio(string color, string type) {
        imageColor = color;
        audioType = type;
    }

    /// <summary>
    /// Only the exact string "max" counts. Any other value, "min" included, gives minDeduction true
    /// and maxTimeLimit false. For example, ("max","min") clears both flags, and ("min","max") sets
    /// both.
    /// </summary>
    public void setDeductAndTimeLim(string deduction, string timeLimit) {
        if(deduction.Equals("max")) {
            minDeduction = false;
        }
        else {
            minDeduction = true;
        }
        if(timeLimit.Equals("max")) {
            maxTimeLimit = true;
        }
        else {
            maxTimeLimit = false;
        }
    }

    public GameMechanics getGameMechanics() {
        return new GameMechanics(minDeduction, maxTimeLimit, imageColor, audioType);
    }

    /// <summary>
    /// This method and the forwarders below need startPlaying to have set CATSelectEngine first.
    /// </summary>
    public Item selectQuestion(){
        return CATSelectEngine.selectQuestion();
    }

    public List<Item> selectQuestions(){
        return CATSelectEngine.selectNineQuestions();
    }

    public void answeredCorrect(){
        CATSelectEngine.answeredCorrect();
    }

    public void answeredIncorrect(){
        CATSelectEngine.answeredIncorrect();
    }
    public void answeredCorrect(string question){
        CATSelectEngine.answeredCorrect(question);
    }

    public void answeredIncorrect(string question){
        CATSelectEngine.answeredIncorrect(question);
    }

    public Item selectWrongAnswer(){
        return CATSelectEngine.selectWrongAnswer();
    }

    void Update() {
        
    }

    public void setGameName(string s){
        gameName = s;
    }

    public string getGameName(){
        return gameName;
    }

    public void setProjectName(string s){
        projectName = s;
    }

    public string getProjectName(){
        return projectName;
    }

    public void editScene(string s) {
        currentScene = s;
    }

    public string getScene(){
        return currentScene;
    }

    public void setScene(string s){
        currentScene = s;
    }

    /// <summary>
    /// Any scene other than Pipes is sent to LockedDoorsMaster, so that object must exist in the
    /// active scene.
    /// </summary>
    public void displayGrade(string newGrade){
        if(currentScene == "Pipes"){
            GameObject.Find("PipeMaster").GetComponent<PipeMaster>().displayGrade(newGrade);
        }else{
            GameObject.Find("LockedDoorsMaster").GetComponent<LockedDoorsMaster>().displayGrade(newGrade);
        }
    }

    /// <summary>
    /// A name matching no case, null included, falls to default and loads nothing.
    /// </summary>
    public void LoadNextScene() {
        switch(currentScene){
            case "Pipes":
                SceneManager.LoadScene("PipesScene");
                break;
            case "LockedDoors":
                SceneManager.LoadScene("LockedDoorsScene");
                break;
            case "Car":
                SceneManager.LoadScene("CarScene");
                break;
            // Trace: prevScene Pipes sets Car as current and LockedDoors as next; prevScene Car
            // moves on to the stored next scene; anything else sets Car as current and Pipes as
            // next. The map scene loads in between, and its tiles later call LoadNextScene on the
            // scene chosen here.
            case "next":
            {
                if(prevScene == "Pipes"){
                    prevScene = "Car";
                    editScene("Car");
                    nextScene = "LockedDoors";
                }else if(prevScene == "Car"){
                    prevScene = nextScene;
                    editScene(nextScene);
                }else{
                    prevScene = "Car";
                    editScene("Car");
                    nextScene = "Pipes";
                }
                SceneManager.LoadScene("valence-arousal-map");
            }
            break;
            case "MainMenu":
                SceneManager.LoadScene("MainMenu");
                break;
            case "Edit":
                SceneManager.LoadScene("EditGame");
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// With prevScene Pipes, the following "next" leads to Car.
    /// </summary>
    public void abortDoors(){
        prevScene = "Pipes";
        editScene("Pipes");
        LoadNextScene();
    }

    public void endSession(){
        Debug.Log("quitting");
        Application.Quit();
    }

    public void startPlaying(){
        GameObject gofExamPanel = GameObject.Instantiate(CATSelectEnginePrefab);
        gofExamPanel.transform.SetParent(gameObject.transform);

        CATSelectEngine = gofExamPanel.GetComponent<CATSelectEngine>();
        global::CATSelectEngine.player = player;
        global::CATSelectEngine.pool = pool;
        global::CATSelectEngine.myPool = myPool;
        CATSelectEngine.LB_BC = LB_BC;
        CATSelectEngine.UB_CB = UB_CB;
        CATSelectEngine.LB_AB = LB_AB;
        CATSelectEngine.UB_BA = UB_BA;
        CATSelectEngine.LB_AC = LB_AC;
        CATSelectEngine.UB_CA = UB_CA;
        // With prevScene and nextScene both Pipes, the first "next" goes to Car. LoadNextScene
        // here acts on whatever currentScene already holds, because this method does not set it.
        prevScene = "Pipes";
        nextScene = "Pipes";
        LoadNextScene();
    }
	
}
