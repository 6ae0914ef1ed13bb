/*
 * Runs one true/false sorting round. Start reads a line-based level file for the current game and
 * scene, then sets the background, music, clock, scoring and panels, and builds the first prompt
 * with its shuffled statements. The player drags statements into the Trues and Falses lists, and
 * checkAnswer scores the sort and starts a correct or incorrect feedback timer. Update advances
 * these timers. After 1.5 seconds, a correct sort moves to the next prompt, or after the last
 * prompt it awards any time bonus and hands off through the bonus or explanation panels to
 * SuperScript with "next". The started flag holds the clock while the instructions show and after
 * the round ends.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class TFMaster : MonoBehaviour {
    public string sceneName = "try2";
    public int sceneNumber = 1;
    public Image background;
    public string gameName = "Project 1";
    public bool countUp;
    public bool countDown;
    public float timeLimit;
    public bool isScore;
    public int scoreplus;
    public int scoreminus;
    public int scorebonus;
    public int timebonus;
    public bool instruct;
    public bool explain;
    public string instruction = string.Empty;
    public string explaination = string.Empty;
    public int score;
    public float time;
    /// <summary>
    /// Set false while the instruction panel is open; start() sets it true again.
    /// </summary>
    bool started = true;
    List<TFStatement> tfs = new List<TFStatement>();
    public AudioSource bgm;
    public GameObject TextQuestion;
    public GameObject ImageQuestion;
    public GameObject TextImageQuestion;
    public GameObject Statement;
    public GameObject ScoreText;
    public GameObject TimeText;
    public GameObject instructionPanel;
    public GameObject scoreBonusPanel;
    public GameObject explainationPanel;
    /// <summary>
    /// Index into tfs of the prompt on screen; it equals tfs.Count once the last prompt is done.
    /// </summary>
    public int question;
    /// <summary>
    /// Zero means idle. checkAnswer makes it positive with one frame's deltaTime, and Update then
    /// grows it until it passes 1.5 seconds.
    /// </summary>
    public float correctTimer;
    public float incorrectTimer;
		// Use this for initialization
	void Start () {
        gameName = GameObject.Find("SuperScript").GetComponent<SuperScript>().getGameName();
        sceneName = GameObject.Find("SuperScript").GetComponent<SuperScript>().getScene();
        string[] levelSections = File.ReadAllLines("Assets/Games/" + gameName + "/" + sceneName + ".esn");

        // LoadImage replaces the 2x2 size with the file's own dimensions, so the sprite rect below
        // uses the real width and height.
        Texture2D texture = new Texture2D(2, 2);
        if(!levelSections[1].Equals(string.Empty)){
            texture.LoadImage(File.ReadAllBytes("Assets/Games/" + gameName + "/Assets/" + levelSections[1]));
            background.overrideSprite = Sprite.Create(texture, new Rect(new Vector2(0, 0), new Vector2(texture.width, texture.height)), background.gameObject.GetComponent<RectTransform>().pivot);
        }

        if(!levelSections[2].Equals(string.Empty)){
            // WWW needs an absolute file URL with forward slashes, so the Assets folder is
            // resolved to a full path and its backslashes are replaced.
            DirectoryInfo dir = new DirectoryInfo("Assets/");
            string p = dir.FullName.Replace("\\","/");
            StartCoroutine(playAudio("file:///" + p + "Games/" + gameName + "/Assets/" + levelSections[2]));
        }

        countUp = bool.Parse(levelSections[3]);
        countDown = bool.Parse(levelSections[4]);
        timeLimit = float.Parse(levelSections[5]);
        isScore = bool.Parse(levelSections[6]);
        scoreplus = int.Parse(levelSections[7]);
        scoreminus = int.Parse(levelSections[8]);
        scorebonus = int.Parse(levelSections[9]);
        timebonus = int.Parse(levelSections[10]);
        instruct = bool.Parse(levelSections[11]);
        instruction = levelSections[12];
        explain = bool.Parse(levelSections[13]);
        explaination = levelSections[14];

        // Each pass reads four lines: text, image file, comma-separated true statements and
        // comma-separated false statements. The three inner increments plus the loop's own one
        // advance i by four. For example, 23 lines give two prompts, at 15 and 19. An empty
        // statement line leaves that list empty.
        for(int i = 15; i < levelSections.Length-1; i++){
            TFStatement temp = new TFStatement();
            temp.text = levelSections[i];
            i++;
            temp.image = levelSections[i];
            i++;
            if(!levelSections[i].Equals(string.Empty)){
                temp.trues = new List<string>(levelSections[i].Split(','));
            }
            i++;
            if(!levelSections[i].Equals(string.Empty)){
                temp.falses = new List<string>(levelSections[i].Split(','));
            }
            tfs.Add(temp);
        }
        // Indexing tfs[0] requires at least one prompt group in the file.
        createTF(tfs[0]);

        if(isScore){
            ScoreText.SetActive(true);
        }

        if(countUp || countDown){
            TimeText.SetActive(true);
        }

        // Counting down starts the clock at the limit and shows it before the first frame.
        if(countDown){
            TimeText.transform.Find("Text").GetComponent<Text>().text = "Time: " + timeLimit;
            time = timeLimit;
        }

        // Instructions hold the clock until start() is called.
        if(instruct){
            started = false;
            instructionPanel.SetActive(true);
            instructionPanel.transform.Find("Instruction Text").GetComponent<Text>().text = instruction;
        }

        scoreBonusPanel.transform.Find("Bonus Text").GetComponent<Text>().text = "You got a bonus of " + scorebonus.ToString() + " for finishing early!";
        if(explain){
            explainationPanel.transform.Find("Explaination Text").GetComponent<Text>().text = explaination;
        }
	}
	
	// Update is called once per frame
	void Update () {
        // The display rounds up: with 2.3 seconds left, (int)2.3 + 1 shows 3.
        if(countDown && started) {
            time -= Time.deltaTime;//seconds elapsed
            int remainingTime = (int)time + 1;
            TimeText.transform.Find("Text").GetComponent<Text>().text = "Time: " + remainingTime;
            // At zero the round ends as after the last statement, with no bonus.
            if(time < 0){
                started = false;
                bonusContinue();
            }
        }
        if(countUp && started){
            time += Time.deltaTime;
            // Counting up truncates, so 2.9 seconds shows 2.
            int elapsedTime = (int)time;
            TimeText.transform.Find("Text").GetComponent<Text>().text = "Time: " + elapsedTime;
        }

        // A timer only grows once checkAnswer has made it positive; at zero it stays idle.
        if(correctTimer > 0){
            correctTimer += Time.deltaTime;
        }

        if(incorrectTimer > 0){
            incorrectTimer += Time.deltaTime;
        }

        if(correctTimer > 1.5){
            question++;
            // After the last prompt the clock stops and an ending is chosen. Counting up, the
            // bonus needs total time under timebonus. Counting down, it needs used time, timeLimit
            // minus time, under timebonus. Example: limit 60, 45 left and timebonus 20 give 15 <
            // 20, so the bonus is paid.
            if(question == tfs.Count){
                started = false;
                if(countUp){
                    if(time < timebonus){
                        score += scorebonus;
                        ScoreText.transform.Find("Text").GetComponent<Text>().text = "Score: " + score;
                        scoreBonusPanel.SetActive(true);
                    }else if(explain){
                        explainationPanel.SetActive(true);
                    }else{
                        GameObject.Find("SuperScript").GetComponent<SuperScript>().editScene("next");
                        GameObject.Find("SuperScript").GetComponent<SuperScript>().LoadNextScene();
                    }
                }
                if(countDown){
                    if(timeLimit - time < timebonus){
                        score += scorebonus;
                        ScoreText.transform.Find("Text").GetComponent<Text>().text = "Score: " + score;
                        scoreBonusPanel.SetActive(true);
                    }else if(explain){
                        explainationPanel.SetActive(true);
                    }else{
                        GameObject.Find("SuperScript").GetComponent<SuperScript>().editScene("next");
                        GameObject.Find("SuperScript").GetComponent<SuperScript>().LoadNextScene();
                    }
                }
            }else{
                // Clears both sorted lists and the prompt holder before the next prompt is built.
                // The Statements list is already empty, because checkAnswer requires it.
                foreach(Transform t in GameObject.Find("Trues").transform.Find("Viewport").Find("Content")){
                    Destroy(t.gameObject);
                }
                foreach(Transform t in GameObject.Find("Falses").transform.Find("Viewport").Find("Content")){
                    Destroy(t.gameObject);
                }
                foreach(Transform t in GameObject.Find("QuestionPos").transform) {
                    Destroy(t.gameObject);
                }
                createTF(tfs[question]);
                GameObject.Find("Answer").transform.Find("Text").GetComponent<Text>().text = string.Empty;
            }
            // Resetting to zero stops the timer and lets checkAnswer accept input again.
            correctTimer = 0;
        }

        // A wrong sort only clears the message, so the same prompt stays for another try.
        if(incorrectTimer > 1.5){
            GameObject.Find("Answer").transform.Find("Text").GetComponent<Text>().text = string.Empty;
            incorrectTimer = 0;
        }
	}

    /// <summary>
    /// Waits for the load to finish, logs and stops on an error, and otherwise plays the clip as a
    /// streamed, non-3D clip.
    /// </summary>
    IEnumerator playAudio(string path) {//load audio file
        WWW www = new WWW(path);
        yield return www;
        if(!string.IsNullOrEmpty(www.error)){//if there is an error in reading the file
            Debug.Log(www.error);
            yield break;//exit coroutine
        }
        bgm.clip = www.GetAudioClip(false,true);
        bgm.Play ();
    }

    public void start(){
        instructionPanel.SetActive(false);
        started = true;
    }
    /// <summary>
    /// Also called from the countdown timeout in Update, where the bonus panel was never shown.
    /// With explain set, the explanation panel opens; otherwise SuperScript moves on with "next".
    /// </summary>
    public void bonusContinue(){
        if(explain){
            scoreBonusPanel.SetActive(false);
            explainationPanel.SetActive(true);
        }else{
            GameObject.Find("SuperScript").GetComponent<SuperScript>().editScene("next");
            GameObject.Find("SuperScript").GetComponent<SuperScript>().LoadNextScene();
        }
    }
    public void explainContinue(){
        GameObject.Find("SuperScript").GetComponent<SuperScript>().editScene("next");
        GameObject.Find("SuperScript").GetComponent<SuperScript>().LoadNextScene();
    }

    /// <summary>
    /// Chooses one of three prefabs by which of text and image are non-empty. If both are empty, no
    /// prompt is shown, but the statements are still created.
    /// </summary>
    void createTF(TFStatement t){
        if(!t.text.Equals(string.Empty) && t.image.Equals(string.Empty)){
            GameObject temp = Instantiate(TextQuestion);
            temp.transform.Find("Text").GetComponent<Text>().text = t.text;
            temp.transform.SetParent(GameObject.Find("QuestionPos").transform);
            temp.transform.localPosition = new Vector3(0,0,0);
        }
        if(t.text.Equals(string.Empty) && !t.image.Equals(string.Empty)){
            GameObject temp = Instantiate(ImageQuestion);
            Texture2D texture = new Texture2D(2, 2);
            texture.LoadImage(File.ReadAllBytes("Assets/Games/" + gameName + "/Assets/" + t.image));
            temp.GetComponent<Image>().overrideSprite = Sprite.Create(texture, new Rect(new Vector2(0, 0), new Vector2(texture.width, texture.height)), temp.GetComponent<RectTransform>().pivot);
            temp.transform.SetParent(GameObject.Find("QuestionPos").transform);
            temp.transform.localPosition = new Vector3(0,0,0);
        }
        if(!t.text.Equals(string.Empty) && !t.image.Equals(string.Empty)){
            GameObject temp = Instantiate(TextImageQuestion);
            temp.transform.Find("Text").GetComponent<Text>().text = t.text;
            Texture2D texture = new Texture2D(2, 2);
            texture.LoadImage(File.ReadAllBytes("Assets/Games/" + gameName + "/Assets/" + t.image));
            temp.transform.Find("Image").GetComponent<Image>().overrideSprite = Sprite.Create(texture, new Rect(new Vector2(0, 0), new Vector2(texture.width, texture.height)), temp.transform.Find("Image").GetComponent<RectTransform>().pivot);
            temp.transform.SetParent(GameObject.Find("QuestionPos").transform);
            temp.transform.localPosition = new Vector3(0,0,0);
        }

        // Each statement goes to a random index among the current children. The count already
        // includes the new child and the integer Random.Range excludes its maximum, so every
        // position, the last included, can be picked.
        foreach(string s in t.trues){
            GameObject temp = Instantiate(Statement);
            temp.transform.Find("Text").GetComponent<Text>().text = s;
            temp.transform.SetParent(GameObject.Find("Statements").transform.Find("Viewport").Find("Content"));
            temp.transform.SetSiblingIndex(Random.Range(0, GameObject.Find("Statements").transform.Find("Viewport").Find("Content").childCount));
            // The truth tag is what checkAnswer compares against the list a statement ends up in.
            temp.GetComponent<StatementScript>().truth = true;
        }

        foreach(string s in t.falses){
            GameObject temp = Instantiate(Statement);
            temp.transform.Find("Text").GetComponent<Text>().text = s;
            temp.transform.SetParent(GameObject.Find("Statements").transform.Find("Viewport").Find("Content"));
            temp.transform.SetSiblingIndex(Random.Range(0, GameObject.Find("Statements").transform.Find("Viewport").Find("Content").childCount));
            temp.GetComponent<StatementScript>().truth = false;
        }
    }

    public void checkAnswer(){
        // Judging starts only once every statement has left the Statements list.
        if(GameObject.Find("Statements").transform.Find("Viewport").Find("Content").childCount > 0){
            return;
        }

        // Ignores presses while feedback is showing or after the last statement, so a score cannot
        // be counted twice.
        if(correctTimer > 0 || incorrectTimer > 0 || question == tfs.Count){
            return;
        }

        // The sort is correct only if Trues holds no false statement and Falses holds no true one;
        // one misplaced item fails the whole sort.
        bool correct = true;
        foreach(Transform t in GameObject.Find("Trues").transform.Find("Viewport").Find("Content")){
            if(!t.GetComponent<StatementScript>().truth){
                correct = false;
                break;
            }
        }
        foreach(Transform t in GameObject.Find("Falses").transform.Find("Viewport").Find("Content")){
            if(t.GetComponent<StatementScript>().truth){
                correct = false;
                break;
            }
        }
        if(correct){
            // One frame's deltaTime makes the timer positive, which starts the 1.5-second wait in
            // Update.
            correctTimer += Time.deltaTime;
            GameObject.Find("Answer").transform.Find("Text").GetComponent<Text>().text = "Correct!";
            score += scoreplus;
            ScoreText.transform.Find("Text").GetComponent<Text>().text = "Score: " + score;
        }else{
            incorrectTimer += Time.deltaTime;
            GameObject.Find("Answer").transform.Find("Text").GetComponent<Text>().text = "Try again!";
            score -= scoreminus;
            // The score floors at zero: a score of 3 with scoreminus 5 gives 0.
            if(score < 0){
                score = 0;
            }
            ScoreText.transform.Find("Text").GetComponent<Text>().text = "Score: " + score;
        }
    }
}

/// <summary>
/// One prompt read from the level file: text, an image file name, or both, plus the statements that
/// belong in Trues and in Falses.
/// </summary>
public class TFStatement {
    public string text = string.Empty;
    public string image = string.Empty;
    public List<string> trues = new List<string>();
    public List<string> falses = new List<string>();

    public TFStatement () {
    }
}
