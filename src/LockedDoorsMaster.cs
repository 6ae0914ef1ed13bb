/*
 * Builds one level of a locked-doors quiz map: it reads the game's DoorsMechanics.txt, tints the
 * timer and score bars, loads a background image and music, and lays out nine question doors in
 * three rows. Start runs a fixed order: createHierarchy builds the template, assignQuestions gives
 * each door a question and four shuffled answer keys, and createDependencies copies some doors'
 * keys into other doors' rewards. Start then creates the door prefabs row by row and links each
 * parent to its children. Update draws the connecting lines once, on its second frame, and
 * advances the timer while started is true. freeDependencies unlocks doors whose keys match a
 * block of rewards, and the score and end methods advance through SuperScript.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Scene component that owns one level. Start overwrites the gameName, sceneName, timer, score,
/// instruction and explanation fields from SuperScript, the mechanics file or fixed values, so
/// inspector values for those do not carry into play.
/// </summary>
public class LockedDoorsMaster : MonoBehaviour
{    
    /// <summary>
    /// Replaced in Start by SuperScript's values; gameName then names the folder under Assets/Games
    /// that every data file here is read from.
    /// </summary>
    public string sceneName = "try";
    public string gameName = "Project 1";
    public GameObject AGradeBubble;       // Grade Bubble
    public GameObject BGradeBubble;       // Grade Bubble
    public GameObject CGradeBubble;       // Grade Bubble
    public GameObject DGradeBubble;       // Grade Bubble
    public int sceneNumber;               // Scene number to play next (starts at 0)
    public Image background;              // Background image of scene
    public bool countUp;                  // True value if bottom bar timer counts up
    public bool countDown;                // True value if bottom bar timer counts down
    public float timeLimit;               // Time limit in bottom bar for faster completion, formatted in seconds
    public bool isScore;                  // True value if Score appears on top right bar
    public int scoreplus;                 // If Score appears, score gained with every locked door correctly answered
    public int scoreminus;                // If Score appears, score subtracted with every locked door incorrectly answered
    public int scorebonus;                // If Score appears, score bonus gained for completing game map before timeLImit
    public bool instruct;                 // True value if instruction starts every level
    public string instruction = string.Empty;            // Instruction given every level
    public bool explain;                  // True value if explanation ends every level
    public string explaination = string.Empty;           // Explanation given every level
    /// <summary>
    /// Starts at zero and changes only through addScore, subtractScore and the finishing bonus in
    /// endGame.
    /// </summary>
    public int score;                     // Final score of game
    public float time;                    // Time elapsed in seconds
    public AudioSource bgm;         // Source of background music, changed in editor

    public GameObject TextDoor;           // Super prefab of locked door with text
    public GameObject ImageDoor;          // Super prefab of locked door with images
    public GameObject TextImageDoor;      // Super prefab of locked door with text and images

    public GameObject ScoreText;          // Scoreboard UI, appears if isScore is true
    public GameObject TimeText;           // Timer UI, appears if countUp or countDown is true
    public GameObject instructionPanel;   // Panel for instructions, appears at the start if instruct is true
    public GameObject scoreBonusPanel;    // Panel for score bonus, appears at the end if time is less than timeLimit
    public GameObject explainationPanel;  // Panel for explanation, appears at the very end if explain is true

    public GameObject image;              // Image for dependency line

    public GameObject key;                // Image for key testing (ignore this)

    GameObject test;                      // Test image for editing (ignore this)
    /// <summary>
    /// Holds 0 during the first Update and 1 during the second, when the dependency lines are
    /// drawn, then 2 for the rest of the level.
    /// </summary>
    int framecount;                       // Frame count to distinguish Start from Update (ignore this)
    /// <summary>
    /// Also cleared by endGame, which stops both timers and keeps the timeout check from calling
    /// endGame again.
    /// </summary>
    private bool started = true;          // Only false at the start of each level/scene when instructions popup

    // Creates lists of doors for mapping
    private List<GameObject> top = new List <GameObject>();
    private List<GameObject> mid = new List <GameObject>();
    private List<GameObject> bottom = new List <GameObject>();

    /// <summary>
    /// Found by object name in Start. Game name, scene, mechanics flags, question selection, scene
    /// changes and aborts all go through it.
    /// </summary>
    private SuperScript superScript;
    private GameMechanics gameMechanics;

    private List <string> startKeys = new List<string>(); // Keys for start bar (dependant for simulation)

    public bool doorsClickable = true;

    public void Awake()
    {
        Time.timeScale = 1; // Sets time scale back to 1 after pausing game
    }

    // Start of Locked Doors map
    void Start()
    {
        // Start depends on an object named SuperScript existing in the scene, because every later
        // step reads the game name or mechanics flags from it.
        superScript = GameObject.Find("SuperScript").GetComponent<SuperScript>();
        gameName = superScript.getGameName();
        sceneName = superScript.getScene();
        gameMechanics = superScript.getGameMechanics();
        string[] mechanics = System.IO.File.ReadAllLines("Assets/Games/" + gameName + "/Mechanics/DoorsMechanics.txt");

        // Placeholder size only; LoadImage replaces the texture's size and pixels with the decoded
        // file. The sprite below then spans the full loaded width and height and uses the
        // background's own pivot.
        Texture2D fileBackgroundImage = new Texture2D(2, 2);
        if(gameMechanics.imageColor == "red" && mechanics[12] != string.Empty)
        {
            TimeText.transform.Find("Image").GetComponent<Image>().color = new Color(0.9803922f, 0.4431373f, 0.01568628f);
            TimeText.transform.Find("Text").GetComponent<Text>().color = new Color(0.9803922f, 0.4431373f, 0.01568628f);


            ScoreText.transform.Find("Image").GetComponent<Image>().color = new Color(0.9803922f, 0.4431373f, 0.01568628f);
            ScoreText.transform.Find("Text").GetComponent<Text>().color = new Color(0.9803922f, 0.4431373f, 0.01568628f);
            ImageConversion.LoadImage(fileBackgroundImage, System.IO.File.ReadAllBytes("Assets/Games/" + gameName + "/Assets/" + mechanics[12]));
            background.overrideSprite = Sprite.Create(fileBackgroundImage, new Rect(new Vector2(0, 0),
                new Vector2(fileBackgroundImage.width, fileBackgroundImage.height)), background.gameObject.GetComponent<RectTransform>().pivot);
        }
        else if(gameMechanics.imageColor == "orange" && mechanics[11] != string.Empty)
        {
            TimeText.transform.Find("Image").GetComponent<Image>().color = new Color(1, 1, 0);
            TimeText.transform.Find("Text").GetComponent<Text>().color = new Color(1, 1, 0);

            ScoreText.transform.Find("Image").GetComponent<Image>().color = new Color(1, 1, 0);
            ScoreText.transform.Find("Text").GetComponent<Text>().color = new Color(1, 1, 0);
            ImageConversion.LoadImage(fileBackgroundImage, System.IO.File.ReadAllBytes("Assets/Games/" + gameName + "/Assets/" + mechanics[11]));
            background.overrideSprite = Sprite.Create(fileBackgroundImage, new Rect(new Vector2(0, 0),
            new Vector2(fileBackgroundImage.width, fileBackgroundImage.height)), background.gameObject.GetComponent<RectTransform>().pivot);
        }
        else if(mechanics[10] != string.Empty)
        {
            TimeText.transform.Find("Image").GetComponent<Image>().color = new Color(0.1582854f, 0.9150943f, 0.06474723f);
            TimeText.transform.Find("Text").GetComponent<Text>().color = new Color(0.1582854f, 0.9150943f, 0.06474723f);


            ScoreText.transform.Find("Image").GetComponent<Image>().color = new Color(0.1582854f, 0.9150943f, 0.06474723f);
            ScoreText.transform.Find("Text").GetComponent<Text>().color = new Color(0.1582854f, 0.9150943f, 0.06474723f);
            ImageConversion.LoadImage(fileBackgroundImage, System.IO.File.ReadAllBytes("Assets/Games/" + gameName + "/Assets/" + mechanics[10]));
            background.overrideSprite = Sprite.Create(fileBackgroundImage, new Rect(new Vector2(0, 0),
            new Vector2(fileBackgroundImage.width, fileBackgroundImage.height)), background.gameObject.GetComponent<RectTransform>().pivot);
        }


        if(gameMechanics.audioType == "active" && mechanics[9] != string.Empty)
        {
            System.IO.DirectoryInfo dirInfo = new System.IO.DirectoryInfo("Assets/");
            string filePath = dirInfo.FullName.Replace("\\", "/");
            StartCoroutine(playAudio("file:///" + filePath + "Games/" + gameName + "/Assets/" + mechanics[9]));
        }
        else if(gameMechanics.audioType == "normal" && mechanics[8] != string.Empty)
        {
            System.IO.DirectoryInfo dirInfo = new System.IO.DirectoryInfo("Assets/");
            string filePath = dirInfo.FullName.Replace("\\", "/");
            StartCoroutine(playAudio("file:///" + filePath + "Games/" + gameName + "/Assets/" + mechanics[8]));
        }
        else if(mechanics[7] != string.Empty)
        {
            System.IO.DirectoryInfo dirInfo = new System.IO.DirectoryInfo("Assets/");
            string filePath = dirInfo.FullName.Replace("\\", "/");
            StartCoroutine(playAudio("file:///" + filePath + "Games/" + gameName + "/Assets/" + mechanics[7]));
        }



        // These are set here whatever the inspector holds: the timer counts up, the score bar
        // shows, and no instruction or explanation panel is used, so started stays true from the
        // first frame.
        countUp = true;
        countDown = false;
        if(gameMechanics.maxTimeLimit)
        {
            timeLimit = float.Parse(mechanics[2]);
        }
        else
        {
            timeLimit = float.Parse(mechanics[1]);
        }
        isScore = true;
        scoreplus = int.Parse(mechanics[3]);
        if(gameMechanics.minDeduction)
        {
            scoreminus = int.Parse(mechanics[4]);
        }
        else
        {
            scoreminus = int.Parse(mechanics[5]);
        }
        scorebonus = int.Parse(mechanics[6]);
        instruct = false;
        instruction = string.Empty;
        explain = false;
        explaination = string.Empty;

        // If score is true, score appears
        if (isScore)
            ScoreText.SetActive(true);

        // If timer is true, time appears
        if (countUp || countDown)
            TimeText.SetActive(true);

        // If countDown is true, time counts from timeLimit
        if (countDown)
        {
            TimeText.transform.Find("Text").GetComponent<Text>().text = "Time: " + timeLimit;
            time = timeLimit;
        }

        // If instruct is true, the instruction popup appears
        if (instruct)
        {
            started = false;
            instructionPanel.SetActive(true);
            instructionPanel.transform.Find("Instruction Text").GetComponent<Text>().text = instruction;
        }

        // Defines the score bonus text
        scoreBonusPanel.transform.Find("Bonus Text").GetComponent<Text>().text = "You got a bonus of " + scorebonus + " for finishing early!";

        // If explain is true, the explanation text is defined
        if (explain)
            explainationPanel.transform.Find("Explaination Text").GetComponent<Text>().text = explaination;


        // The order matters. The template must exist before questions fill each door's keys, and
        // the keys must be filled before createDependencies copies them into rewards.
        List<Door> hierarchy = new List<Door>();
        hierarchy = createHierarchy();

        // selectQuestions' list is consumed: assignQuestions removes one item per door.
        assignQuestions(hierarchy, superScript.selectQuestions());
        createDependencies(hierarchy);

        List<Door> topDoors = new List<Door>();
        List<Door> midDoors = new List<Door>();
        List<Door> bottomDoors = new List<Door>();

        // Top row: doors with parent 0, which are hierarchy indices 0, 1 and 2. All of them start
        // Locked with true as the last setDoorVariables argument. Only indices 0 and 2 get true as
        // the fourth argument.
        for (int i = 0; i < hierarchy.Count; i++)
        {
            if (hierarchy[i].parent == 0)
            {
                Door d0 = hierarchy[i];
                topDoors.Add(hierarchy[i]);
                GameObject door = new GameObject();
                door = GameObject.Instantiate(TextDoor) as GameObject;
                DoorScript data = door.GetComponent<DoorScript>();

                bool state = false;
                if(i == 0 || i == 2)
                {
                    state = true;
                }
                data.setDoorVariables(d0.question, d0.rewards, d0.keys, state, d0.correctKey, DoorState.Locked, d0.isGoal, true);
                // Doors with eight rewards (indices 1 and 6 after createDependencies) fill slots
                // Reward1 to Reward8 under child 6. The others, with four rewards or none, use
                // child 2, and with none the loop leaves the panel's slots untouched. Each reward
                // string goes to both the slot text and its bubble text.
                if(d0.rewards.Count == 8)
                {
                    data.rewardsPanel = door.transform.GetChild(6).gameObject;

                    for(int j = 0; j < d0.rewards.Count; j++)
                    {
                        door.transform.GetChild(6).transform.Find("Reward" + (j + 1)).transform.Find("Text").GetComponent<Text>().text = d0.rewards[j];
                        door.transform.GetChild(6).transform.Find("Reward" + (j + 1)).transform.Find("Bubble").transform.Find("Text").GetComponent<Text>().text = d0.rewards[j];
                    }
                }
                else
                {
                    data.rewardsPanel = door.transform.GetChild(2).gameObject;

                    for(int j = 0; j < d0.rewards.Count; j++)
                    {
                        door.transform.GetChild(2).transform.Find("Reward" + (j + 1)).transform.Find("Text").GetComponent<Text>().text = d0.rewards[j];
                        door.transform.GetChild(2).transform.Find("Reward" + (j + 1)).transform.Find("Bubble").transform.Find("Text").GetComponent<Text>().text = d0.rewards[j];
                    }
                }
                door.transform.Find("Question").transform.Find("Text").GetComponent<Text>().text = d0.question;
                // The correct variant appends the correct key wrapped in a rich-text colour tag;
                // the incorrect variant shows only the question.
                door.transform.Find("QuestionCorrect").transform.Find("Text").GetComponent<Text>().text = d0.question + " <color=green>" + d0.correctKey + "</color>";
                door.transform.Find("QuestionIncorrect").transform.Find("Text").GetComponent<Text>().text = d0.question;
                door.transform.SetParent(GameObject.Find("TopRow").transform);
                top.Add(door);
            }
        }

        // Middle row: a door's parent value is its parent's hierarchy index plus one, so id is
        // computed from topDoors[i]'s index. With the template this puts index 3 under 0, index 4
        // under 1 and index 5 under 2.
        for (int i = 0; i < topDoors.Count; i++)
        {
            int id = hierarchy.IndexOf(topDoors[i]) + 1;
            for (int j = 0; j < hierarchy.Count; j++)
            {
                if (hierarchy[j].parent == id)
                {
                    Door d1 = hierarchy[j];
                    midDoors.Add(hierarchy[j]);
                    GameObject door = new GameObject();
                    door = GameObject.Instantiate(TextDoor) as GameObject;
                    DoorScript data = door.GetComponent<DoorScript>();
                    // Doors below the top row start Blocked, with false for both flags.
                    data.setDoorVariables(d1.question, d1.rewards, d1.keys, false, d1.correctKey, DoorState.Blocked, d1.isGoal, false);
                    if (d1.rewards.Count == 8)
                    {
                        data.rewardsPanel = door.transform.GetChild(6).gameObject;

                        for (int k = 0; k < d1.rewards.Count; k++)
                        {
                            door.transform.GetChild(6).transform.Find("Reward" + (k + 1)).transform.Find("Text").GetComponent<Text>().text = d1.rewards[k];
                            door.transform.GetChild(6).transform.Find("Reward" + (k + 1)).transform.Find("Bubble").transform.Find("Text").GetComponent<Text>().text = d1.rewards[k];
                        }
                    }
                    else
                    {
                        data.rewardsPanel = door.transform.GetChild(2).gameObject;

                        for (int k = 0; k < d1.rewards.Count; k++)
                        {
                            door.transform.GetChild(2).transform.Find("Reward" + (k + 1)).transform.Find("Text").GetComponent<Text>().text = d1.rewards[k];
                            door.transform.GetChild(2).transform.Find("Reward" + (k + 1)).transform.Find("Bubble").transform.Find("Text").GetComponent<Text>().text = d1.rewards[k];
                        }
                    }
                    door.transform.Find("Question").transform.Find("Text").GetComponent<Text>().text = d1.question;
                    door.transform.Find("QuestionCorrect").transform.Find("Text").GetComponent<Text>().text = d1.question + " <color=green>" + d1.correctKey + "</color>";
                    door.transform.Find("QuestionIncorrect").transform.Find("Text").GetComponent<Text>().text = d1.question;
                    door.transform.SetParent(GameObject.Find("MiddleRow").transform);
                    // top[i] is the object for topDoors[i] because both lists are appended in the
                    // same step. The children link made here is what Update walks to draw lines.
                    top[i].GetComponent<DoorScript>().children.Add(door);
                    mid.Add(door);
                }
            }
        }


        // Bottom row: the same lookup over midDoors puts indices 6 and 7 under index 4, and index
        // 8, the goal, under index 5. mid[i] pairs with midDoors[i] the same way.
        for (int i = 0; i < midDoors.Count; i++)
        {
            int id = hierarchy.IndexOf(midDoors[i]) + 1;
            for (int j = 0; j < hierarchy.Count; j++)
            {
                if (hierarchy[j].parent == id)
                {
                    Door d2 = hierarchy[j];
                    bottomDoors.Add(hierarchy[j]); 
                    GameObject door = new GameObject();
                    door = GameObject.Instantiate(TextDoor) as GameObject;
                    DoorScript data = door.GetComponent<DoorScript>();
                    data.setDoorVariables(d2.question, d2.rewards, d2.keys, false, d2.correctKey, DoorState.Blocked, d2.isGoal, false);
                    if (d2.rewards.Count == 8)
                    {
                        data.rewardsPanel = door.transform.GetChild(6).gameObject;

                        for (int k = 0; k < d2.rewards.Count; k++)
                        {
                            door.transform.GetChild(6).transform.Find("Reward" + (k + 1)).transform.Find("Text").GetComponent<Text>().text = d2.rewards[k];
                            door.transform.GetChild(6).transform.Find("Reward" + (k + 1)).transform.Find("Bubble").transform.Find("Text").GetComponent<Text>().text = d2.rewards[k];
                        }
                    }
                    else
                    {
                        data.rewardsPanel = door.transform.GetChild(2).gameObject;

                        for (int k = 0; k < d2.rewards.Count; k++)
                        {
                            door.transform.GetChild(2).transform.Find("Reward" + (k + 1)).transform.Find("Text").GetComponent<Text>().text = d2.rewards[k];
                            door.transform.GetChild(2).transform.Find("Reward" + (k + 1)).transform.Find("Bubble").transform.Find("Text").GetComponent<Text>().text = d2.rewards[k];
                        }
                    }
                    door.transform.Find("Question").transform.Find("Text").GetComponent<Text>().text = d2.question;
                    door.transform.Find("QuestionCorrect").transform.Find("Text").GetComponent<Text>().text = d2.question + " <color=green>" + d2.correctKey + "</color>";
                    door.transform.Find("QuestionIncorrect").transform.Find("Text").GetComponent<Text>().text = d2.question;
                    door.transform.SetParent(GameObject.Find("BottomRow").transform);
                    mid[i].GetComponent<DoorScript>().children.Add(door);
                    bottom.Add(door);
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Runs once, on the second Update, so the lines use door positions as they stand on that
        // frame rather than at instantiation.
        if(framecount == 1)
        {
            foreach(GameObject d0 in top)
            {
                foreach(GameObject d1 in d0.GetComponent<DoorScript>().children)
                {
                    // Each line starts at the parent, with its pivot at the left middle. Its width
                    // equals the parent-to-child distance, its height is 5, and it is rotated by
                    // atan2 of the offset. For example, an offset of (100, 100) gives a length of
                    // about 141.4 at 45 degrees, so the far end lands on the child.
                    Vector3 diff = d1.transform.GetComponent<RectTransform>().position - d0.transform.GetComponent<RectTransform>().position;
                    GameObject newImage = GameObject.Instantiate(image) as GameObject;
                    newImage.transform.SetParent(GameObject.Find("Canvas").transform);
                    RectTransform rectCom = newImage.GetComponent<RectTransform>();
                    rectCom.sizeDelta = new Vector2(diff.magnitude, 5);
                    rectCom.pivot = new Vector2(0, 0.5f);
                    rectCom.position = d0.GetComponent<RectTransform>().position;
                    float angle = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
                    rectCom.eulerAngles = new Vector3(0, 0, angle);
                    // Sibling index 1 places the line just after the Canvas's first child, so it
                    // is drawn beneath every sibling that comes after it.
                    newImage.transform.SetSiblingIndex(1);
                    newImage.GetComponent<Image>().color = new Color(1, 0, 0);
                    // One line is stored per child, in the same order as the parent's children
                    // list.
                    d0.GetComponent<DoorScript>().lines.Add(newImage);
                    foreach(GameObject d2 in d1.GetComponent<DoorScript>().children)
                    {
                        diff = d2.transform.GetComponent<RectTransform>().position - d1.transform.GetComponent<RectTransform>().position;
                        newImage = GameObject.Instantiate(image) as GameObject;
                        newImage.transform.SetParent(GameObject.Find("Canvas").transform);
                        rectCom = newImage.GetComponent<RectTransform>();
                        rectCom.sizeDelta = new Vector2(diff.magnitude, 5);
                        rectCom.pivot = new Vector2(0, 0.5f);
                        rectCom.position = d1.GetComponent<RectTransform>().position;
                        angle = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
                        rectCom.eulerAngles = new Vector3(0, 0, angle);
                        newImage.transform.SetSiblingIndex(1);
                        newImage.GetComponent<Image>().color = new Color(1, 0, 0);
                        d1.GetComponent<DoorScript>().lines.Add(newImage);
                    }
                }
            }
            framecount += 1;
        }

        // If countdown happens, countdown ticks from whole integer
        if (countDown && started)
        {
            // The shown value rounds up: 2.3 seconds left displays 3, and 0.4 displays 1.
            time -= Time.deltaTime;
            int intTime = (int)time + 1;
            TimeText.transform.Find("Text").GetComponent<Text>().text = "Time: " + intTime;
        }
        // If count up happens, time ticks from whole integer
        if (countUp && started)
        {
            // The cast truncates, so 59.9 elapsed seconds displays 59. Both timers pause whenever
            // started is false.
            time += Time.deltaTime;
            int intTime = (int)(time);
            TimeText.transform.Find("Text").GetComponent<Text>().text = "Time: " + intTime;
        }

        if(framecount < 1)
        {
            framecount += 1;
        }

        // Checks if game time is up, once: endGame clears started
        if (started && time < 0)
        {
            // Only a countdown can take time below zero; counting up starts at 0 and only grows.
            endGame();
        }
    }

    // Starts game
    public void start()
    {
        // Clears the gate that Start sets when an instruction is shown, so the timers and the
        // timeout check resume on the next Update. The time scale is also forced back to 1.
        instructionPanel.SetActive(false);
        started = true;
        Time.timeScale = 1;
    }

    // Adds score after correct answer
    public void addScore()
    {
        // No upper bound; the bar text is rewritten on every call.
        score += scoreplus;
        ScoreText.transform.Find("Text").GetComponent<Text>().text = "Score: " + score;
    }

    // Subtracts score after wrong answer
    public void subtractScore()
    {
        // The deduction clamps at zero, e.g. a score of 5 minus 10 gives 0, so this method never
        // leaves the score negative.
        score -= scoreminus;
        if (score < 0)
            score = 0;
        ScoreText.transform.Find("Text").GetComponent<Text>().text = "Score: " + score;
    }

    // Final score processing, popup appears of grade/scene reset

    public void endGame()
    {
        // Stops both timers, so time and its display stay at the finishing value.
        started = false;
        if(countUp)
        { 
            // The bonus applies only when finishing strictly under the limit. For example, with a
            // limit of 120, a time of 95.4 adds scorebonus and shows the bonus panel, and the
            // level then waits for bonusContinue. At 120 or more the level shows the explanation
            // panel or goes straight to the next scene.
            if(time < timeLimit)
            {
                score += scorebonus;
                ScoreText.transform.Find("Text").GetComponent<Text>().text = "Score: " + score;
                scoreBonusPanel.SetActive(true);
            }
            else if(explain)
            {
                explainationPanel.SetActive(true);
            }
            else
            {
                superScript.editScene("next");
                superScript.LoadNextScene();
            }
        }
        if(countDown)
        {
            // A countdown gives no bonus; it shows the explanation panel or moves straight on.
            if(explain)
            {
                explainationPanel.SetActive(true);
            }
            else
            {
                superScript.editScene("next");
                superScript.LoadNextScene();
            }
        }
    }

    /// <summary>
    /// Runs after the bonus panel. The bonus panel is hidden only when the explanation follows;
    /// otherwise the next scene replaces this one.
    /// </summary>
    public void bonusContinue()
    {
        if(explain)
        {
            scoreBonusPanel.SetActive(false);
            explainationPanel.SetActive(true);
        }
        else
        {
            superScript.editScene("next");
            superScript.LoadNextScene();
        }
    }

    /// <summary>
    /// Every exit here uses the same pair of calls: editScene with "next", then LoadNextScene.
    /// </summary>
    public void explainContinue()
    {
        superScript.editScene("next");
        superScript.LoadNextScene();
    }

    // Moves on to the next scene
    public void reset()
    {
        superScript.editScene("next");
        superScript.LoadNextScene();
    }

    // Plays audio from audio source as AudioClip
    IEnumerator playAudio(string path)
    {
        // Waits for the load to finish. On any error bgm is left untouched. GetAudioClip(false,
        // true) requests a non-3D, streaming clip, and playback starts as soon as the clip is
        // assigned.
        var www = new WWW(path);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
            yield break;
        bgm.clip = www.GetAudioClip(false, true);
        bgm.Play();
    }

    // Creates basic template to map out doors
    private List <Door> createHierarchy()
    {
        // Fixed nine-door template. Parent 0 marks a top-row door; any other value is one plus the
        // index of the parent in this list. This gives 0, 1 and 2 on top; 3 under 0, 4 under 1 and
        // 5 under 2; 6 and 7 under 4; and 8, the goal, under 5. createDependencies refers to these
        // same indices, so the two must change together.
        List<Door> result = new List<Door>();
        for (int i = 1; i <= 3; i++)
        {
            Door d0 = new Door(0);
            result.Add(d0);
        }
        Door d1 = new Door(1);
        result.Add(d1);
        Door d2 = new Door(2);
        result.Add(d2);
        Door d3 = new Door(3);
        result.Add(d3);
        Door d7 = new Door(5);
        result.Add(d7);
        Door d8 = new Door(5);
        result.Add(d8);
        Door d9 = new Door(6);
        d9.isGoal = true;
        result.Add(d9);
        return result;
    }

    // Assigns questions to each door
    private void assignQuestions(List <Door> doors, List <Item> nineItems)
    {
        // The check runs before any door is filled, so one missing question leaves every door
        // unassigned rather than some of them.
        foreach(Item item in nineItems)
        {
            // Abort if any item has no question
            if (item.question == null)
            {
                abort();
                return;
            }
        }

        // Processes keys, not optional
        foreach (Door d in doors)
        {
            // Draws without replacement: Random.Range excludes its upper bound, and each door
            // removes the item it took, so the nine doors use up nine items from the caller's
            // list.
            int i = Random.Range(0, nineItems.Count);
            Question q = nineItems[i].question;
            nineItems.RemoveAt(i);
            d.question = q.question;
            d.correctKey = q.correct;
            List<string> answers = new List<string>();
            answers.Add(q.correct);
            answers.Add(q.wrong1);
            answers.Add(q.wrong2);
            answers.Add(q.wrong3);
            // Shuffles the four answers by repeatedly taking a random remaining one, so the
            // correct key can land in any slot. rewardKeys later copies this exact order, which
            // freeDependencies compares.
            while (answers.Count != 0)
            {
                i = Random.Range(0, answers.Count);
                d.keys.Add(answers[i]);
                answers.RemoveAt(i);
            }
        }
    }

    // Gives doors the keys of the doors that depend on them as rewards, not optional
    private void createDependencies(List <Door> doors)
    {
        // Each call appends the second door's four keys to the first door's rewards. Door 1
        // collects the keys of doors 4 and 6, and door 6 those of doors 5 and 7, so each ends with
        // eight rewards. Doors 0, 3 and 7 get four each, and door 3 holds the goal's keys. Doors
        // 2, 4, 5 and 8 get none.
        rewardKeys(doors[0], doors[1]);
        rewardKeys(doors[1], doors[4]);
        rewardKeys(doors[1], doors[6]);

        rewardKeys(doors[3], doors[8]);

        rewardKeys(doors[6], doors[5]);
        rewardKeys(doors[6], doors[7]);

        rewardKeys(doors[7], doors[3]);
    }

    // Adds rewards based on keys provided from connections
    private void rewardKeys(Door source, Door dependee)
    {
        // Appends rather than replaces, so a second call for the same source fills slots 4 to 7.
        foreach(string s in dependee.keys)
        {
            source.rewards.Add(s);
        }
    }

    // Frees locked/blocked doors depending on keys obtained, not optional
    public void freeDependencies(List <string> rewards)
    {
        // The same test runs over the top, middle and bottom doors. A door unlocks when its four
        // keys, in order, equal rewards[0..3]. If its first key differs from rewards[0] and there
        // are more than four rewards, the door unlocks when its keys equal rewards[4..7]. For
        // example, door 1's rewards hold door 4's keys and then door 6's, so passing that list
        // unlocks door 4 through the first block and door 6 through the second.
        foreach(GameObject toCheck in top)
        {
            bool openCheck = false;
            DoorScript running = toCheck.GetComponent<DoorScript>();
            // When the first key matches rewards[0], the second block is not tried even if the
            // later keys differ. This branch reads rewards[0] through rewards[3].
            if(running.keys[0].Equals(rewards[0]))
            {
                openCheck = true;
                for (int i = 0; i < 4; i++)
                {
                    if(!running.keys[i].Equals(rewards[i]))
                    {
                        openCheck = false;
                    }
                }
            }
            else if(rewards.Count > 4 && running.keys[0].Equals(rewards[4]))
            {
                openCheck = true;
                int k = 0;
                for (int i = 4; i < 8; i ++)
                {
                    if(!running.keys[k].Equals(rewards[i]))
                    {
                        openCheck = false;
                    }
                    k += 1;
                }
            }

            if(openCheck)
            {
                running.unlockKeys();
            }
        }
        foreach (GameObject toCheck in mid)
        {
            bool openCheck = false;
            DoorScript running = toCheck.GetComponent<DoorScript>();
            if (running.keys[0].Equals(rewards[0]))
            {
                openCheck = true;
                for (int i = 0; i < 4; i++)
                {
                    if(!running.keys[i].Equals(rewards[i]))
                    {
                        openCheck = false;
                    }
                }
            }
            else if(rewards.Count > 4 && running.keys[0].Equals(rewards[4]))
            {
                openCheck = true;
                int k = 0;
                for (int i = 4; i < 8; i ++)
                {
                    if(!running.keys[k].Equals(rewards[i]))
                    {
                        openCheck = false;
                    }
                    k += 1;
                }
            }
            if (openCheck)
            {
                running.unlockKeys();
            }
        }
        foreach (GameObject toCheck in bottom)
        {
            bool openCheck = false;
            DoorScript running = toCheck.GetComponent<DoorScript>();
            if (running.keys[0].Equals(rewards[0]))
            {
                openCheck = true;
                for (int i = 0; i < 4; i++)
                {
                    if(!running.keys[i].Equals(rewards[i]))
                    {
                        openCheck = false;
                    }
                }
            }
            else if(rewards.Count > 4 && running.keys[0].Equals(rewards[4]))
            {
                int k = 0;
                openCheck = true;
                for (int i = 4; i < 8; i ++)
                {
                    if(!running.keys[k].Equals(rewards[i]))
                    {
                        openCheck = false;
                    }
                    k += 1;
                }
            }
            if (openCheck)
            {
                running.unlockKeys();
            }
        }
    }

    // Displays score grade, used for testing
    public void displayGrade(string newGrade)
    {
        // Each call starts a separate coroutine, so calls made close together can show bubbles at
        // the same time.
        StartCoroutine("displayGradeCo", newGrade);
    }

    // Pop up of grade
    IEnumerator displayGradeCo (string newGrade)
    {
        // Any grade other than "A", "B" or "C" shows the D bubble. Each bubble hides itself after
        // two seconds of scaled time, so while Time.timeScale is 0 the bubble stays open.
        if (newGrade == "A")
        {
            AGradeBubble.SetActive(true);
            yield return new WaitForSeconds(2);
            AGradeBubble.SetActive(false);
        }
        else if (newGrade == "B")
        {
            BGradeBubble.SetActive(true);
            yield return new WaitForSeconds(2);
            BGradeBubble.SetActive(false);
        }
        else if (newGrade == "C")
        {
            CGradeBubble.SetActive(true);
            yield return new WaitForSeconds(2);
            CGradeBubble.SetActive(false);
        }
        else
        {
            DGradeBubble.SetActive(true);
            yield return new WaitForSeconds(2);
            DGradeBubble.SetActive(false);
        }
    }

    // Abort goes back to activity start
    void abort()
    {
        // Reached from assignQuestions when an item has no question.
        superScript.abortDoors();
    }
}

/// <summary>
/// Plain data for one template slot. assignQuestions and createDependencies fill it, and Start then
/// passes it to setDoorVariables.
/// </summary>
public class Door
{
    public string question;
    public int parent;
    /// <summary>
    /// keys holds the door's four answers in shuffled order; rewards holds the key lists of the
    /// doors this one opens, concatenated in call order.
    /// </summary>
    public List<string> keys = new List<string>();
    public List<string> rewards = new List<string>();
    public string correctKey;
    public bool isGoal;

    public Door(int parent)
    {
        this.parent = parent;
        this.isGoal = false;
    }
}
