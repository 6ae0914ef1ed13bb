/*
 * Runs one timed driving round: Awake queues the pre-placed ground pieces and two swamp scenery
 * pieces per side, and Start reads the round's time limit, score steps and audio file names from a
 * per-game text file that SuperScript points to. Each frame, Update extends the road as the car
 * moves forward, spawns coins and obstacles, moves scenery ahead, counts the timer down and reads
 * answer keys. makeQuestion shows a shuffled question, and the E, S, F and C keys feed answer and
 * a coroutine that colors the choices and then hides the panel. The private questionAsked flag
 * blocks coin spawning while a question is open and gates the answer keys. endGame freezes time
 * and leads to the score panel, the explanation panel or the next scene, and scoreContinue and
 * explainContinue carry on from there.
 */
#pragma warning disable 219
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class ManagerScript : MonoBehaviour {

    /// <summary>
    /// Awake replaces this with the scene object named Car, whose z position drives all spawning in
    /// Update.
    /// </summary>
    public GameObject car;
    public GameObject ground;
    public GameObject environmentL;
    public GameObject environmentR;
    public GameObject coin;
    public GameObject obstacle;
    /// <summary>
    /// Oldest piece at the front; Update removes from the front and adds new pieces at the back.
    /// </summary>
    public Queue<GameObject> grounds = new Queue<GameObject>();
    public Queue<GameObject> environmentsL = new Queue<GameObject>();
    public Queue<GameObject> environmentsR = new Queue<GameObject>();
    public Queue<GameObject> coins = new Queue<GameObject>();
    public Queue<GameObject> obstacles = new Queue<GameObject>();
    public int score;
    public float distanceTravelled;
    public float timeLimit;
    /// <summary>
    /// The car z position that triggers the next road step. It starts at 10 and rises by 10 each
    /// step.
    /// </summary>
    public float threshold = 10;
    public bool isScore;
    public int scoreplus;
    public int scoreminus;
    public bool instruct;
    public bool explain;
    public string sceneName = "try2";
    public int sceneNumber = 1;
    public string gameName = "Project 1";
    public string instruction = string.Empty;
    public string explaination = string.Empty;
    public List<Statement> statements = new List<Statement>();
    public float time;
    public int scoreperdistance;
    public AudioSource bgm;
    public GameObject ScoreText;
    public GameObject TimeText;
    public GameObject instructionPanel;
    public GameObject explainationPanel;
    public GameObject scorePanel;
    private bool questionAsked;
    public GameObject questionPanel;
    public AudioSource speedUp;
    /// <summary>
    /// The z value at which the oldest left and right scenery pieces are replaced; it rises by 72
    /// each time.
    /// </summary>
    public float envThreshold;
    private Statement current;
    private SuperScript superScript;
    private GameMechanics gameMechanics;
    public string currCorrect;
    /// <summary>
    /// Name of the answer text object holding the correct answer, one of answer1 to answer4, chosen
    /// in makeQuestion.
    /// </summary>
    public string correctKey;

    void Awake() {
    
        grounds.Enqueue(GameObject.Find("Ground"));
        grounds.Enqueue(GameObject.Find("Ground (1)"));
        grounds.Enqueue(GameObject.Find("Ground (2)"));
        grounds.Enqueue(GameObject.Find("Ground (3)"));
        grounds.Enqueue(GameObject.Find("Ground (4)"));
        grounds.Enqueue(GameObject.Find("Ground (5)"));
        grounds.Enqueue(GameObject.Find("Ground (6)"));
        grounds.Enqueue(GameObject.Find("Ground (7)"));
        grounds.Enqueue(GameObject.Find("Ground (8)"));
        grounds.Enqueue(GameObject.Find("Ground (9)"));
        grounds.Enqueue(GameObject.Find("Ground (10)"));

        environmentsL.Enqueue(GameObject.Find("SwampEnvironmentL"));
        environmentsL.Enqueue(GameObject.Find("SwampEnvironmentL (1)"));

        environmentsR.Enqueue(GameObject.Find("SwampEnvironmentR"));
        environmentsR.Enqueue(GameObject.Find("SwampEnvironmentR (1)"));

        // The threshold starts at the second left piece, so the first replacement happens once the
        // car reaches it.
        envThreshold = GameObject.Find("SwampEnvironmentL (1)").transform.localPosition.z;

        car = GameObject.Find("Car");
    }

    void Start() {
        Time.timeScale = 1;
        superScript = GameObject.Find("SuperScript").GetComponent<SuperScript>();
        gameMechanics = superScript.getGameMechanics();
        gameName = superScript.getGameName();
        sceneName = superScript.getScene();
        // Lines are read by index: 0 and 1 hold time limits, 2 the points for a right answer, 3
        // and 4 deductions, and 5 to 7 audio file names. The file needs at least eight lines, or
        // the indexing below throws.
        string[] CarSpeed = File.ReadAllLines("Assets/Games/" + gameName + "/Mechanics/" + "CarMechanics.txt");

        if (gameMechanics.audioType == "active" && CarSpeed[7] != string.Empty)
        {
            // The Assets folder's absolute path, with backslashes turned into forward slashes, is
            // used to build a file URL for playAudio.
            DirectoryInfo assetInfo = new DirectoryInfo("Assets/");
            string assetPath = assetInfo.FullName.Replace(@"\", "/");
            StartCoroutine(playAudio("file:///" + assetPath + "Games/" + gameName + "/Assets/" + CarSpeed[7]));
        }
        else if (gameMechanics.audioType == "normal" && CarSpeed[6] != string.Empty) {
            DirectoryInfo assetInfo = new DirectoryInfo("Assets/");
            string assetPath = assetInfo.FullName.Replace(@"\", "/");

            StartCoroutine(playAudio("file:///" + assetPath + "Games/" + gameName + "/Assets/" + CarSpeed[6]));
        }
        else if (CarSpeed[5] != string.Empty) {
            DirectoryInfo assetInfo = new DirectoryInfo("Assets/");
            string assetPath = assetInfo.FullName.Replace(@"\", "/");

            StartCoroutine(playAudio("file:///" + assetPath + "Games/" + gameName + "/Assets/" + CarSpeed[5]));
        }

        isScore = true;
        if (gameMechanics.maxTimeLimit) {
            timeLimit = float.Parse(CarSpeed[1]);
        }
        else {
            timeLimit = float.Parse(CarSpeed[0]);
        }
        scoreplus = int.Parse(CarSpeed[2]);
        instruct = false;
        explain = false;
        if (gameMechanics.minDeduction) {
            scoreminus = int.Parse(CarSpeed[3]);
        }
        else {
            scoreminus = int.Parse(CarSpeed[4]);
        }

        if (instruct) {
            Time.timeScale = 0;
            instructionPanel.SetActive(true);
            instructionPanel.transform.Find("Instruction Text").GetComponent<Text>().text = instruction;
        }
        if (explain) {
            explainationPanel.transform.Find("Explaination Text").GetComponent<Text>().text = explaination;
        }

        // At endGame, every 80 units of distance add one point.
        scoreperdistance = 80;

        time = timeLimit;
        // This label holds only until the first Update, which rewrites it as minutes and seconds.
        TimeText.GetComponent<Text>().text = "Time Remaining: " + ((int) timeLimit).ToString();
    }

    void Update() {
        // Example: when the car passes z 10, a ground piece is placed at z 110 and threshold
        // becomes 20. No piece is destroyed on that first step because threshold is not yet above
        // 10. From the next step on, the front piece is destroyed as each new one is added.
        if (car.transform.position.z > threshold) {
            if (threshold > 10) {
                GameObject previousGround = grounds.Dequeue();
                Destroy(previousGround);
            }
            GameObject newGround = Instantiate(ground, new Vector3(0, -0.5f, threshold + 100), new Quaternion(0, 0, 0, 0));
            grounds.Enqueue(newGround);

            // Only the front coin is checked, once per road step. Unity compares destroyed objects
            // equal to null, so a coin already removed by makeQuestion's sweep is just dropped
            // from the queue.
            if (coins.Count != 0){
                if (coins.Peek() != null){
                    if (coins.Peek().transform.position.z + 10 < car.transform.position.z){
                        Destroy(coins.Dequeue());
                    }
                }
                else {
                    coins.Dequeue();
                }
            }

            if (obstacles.Count != 0){
                // The front obstacle is removed once it is more than 10 units behind the car.
                if (obstacles.Peek().transform.position.z + 10 < car.transform.position.z){
                    Destroy(obstacles.Dequeue());
                }
            }

            // chance runs from 0 to 9. Values 0 and 1 give a coin unless a question is open, and 8
            // and 9 give an obstacle, so one step spawns at most one item. Lane position 0, 1 or 2
            // maps to x = -5, 0 or 5.
            int chance = UnityEngine.Random.Range(0, 10);
            if (chance < 2 && !questionAsked) {
                int position = UnityEngine.Random.Range(0, 3);
                var coin1 = Instantiate(coin, new Vector3(-5 + 5 * position, 0, threshold + 100), coin.transform.rotation);
                coins.Enqueue(coin1);
            }
            if (chance > 7) {
                int position = UnityEngine.Random.Range(0, 3);
                var obstacle1 = Instantiate(obstacle, new Vector3(-5 + 5 * position, 1, threshold + 100), obstacle.transform.rotation);
                obstacles.Enqueue(obstacle1);
            }

            threshold = threshold + 10;
        }

        // Example: with envThreshold 72, both oldest pieces are destroyed, new copies are placed
        // at z 144, and the threshold moves to 144.
        if (car.transform.position.z >= envThreshold) {
            GameObject prevEnvL = environmentsL.Dequeue();
            Destroy(prevEnvL);
            GameObject newEnvL = Instantiate(environmentL);
            var posL = newEnvL.transform.localPosition;
            posL.z = envThreshold + 72;
            newEnvL.transform.localPosition = posL;
            environmentsL.Enqueue(newEnvL);
            
            GameObject prevEnvR = environmentsR.Dequeue();
            Destroy(prevEnvR);
            GameObject newEnvR = Instantiate(environmentR);
            posL = newEnvR.transform.localPosition;
            posL.z = envThreshold + 72;
            newEnvR.transform.localPosition = posL;
            environmentsR.Enqueue(newEnvR);

            envThreshold += 72;
        }

        // This label shows distance, not score; points are added only in answer and endGame.
        ScoreText.GetComponent<Text>().text = "Distance Travelled: " + ((int) distanceTravelled).ToString();
        time -= Time.deltaTime;
        // Adding 1 rounds the display up: 59.3 seconds gives 60 and shows 01:00, 0.4 shows 00:01,
        // and -0.5 shows 00:00.
        string mins = (((int) (time + 1))/60) < 10? "0" + ((int) (time + 1) / 60).ToString() : ((int) (time + 1) / 60).ToString();
        string seconds = ((int) (time + 1))%60 < 10 ? "0" + ((int) (time + 1) % 60).ToString() : ((int) (time + 1) % 60).ToString();
        TimeText.GetComponent<Text>().text = "Time: " + mins + ":" + seconds;

        // endGame sets timeScale to 0, which also makes deltaTime 0, so this check ends the round
        // only once.
        if (time < 0 && Time.timeScale == 1) {
            endGame();
        }

        // Keys map to answer slots as E to answer1, S to answer2, F to answer3 and C to answer4.
        // answer clears questionAsked, so later presses are ignored until the next question.
        if (Input.GetKeyDown(KeyCode.E) && questionAsked){
            if (correctKey == "answer1"){
                answer(true);
                StartCoroutine("CorrectAnswer");
            }
            else{ 
                StartCoroutine("IncorrectAnswer", "answer1");
                answer(false);
            }
        }
        if (Input.GetKeyDown(KeyCode.C) && questionAsked) {
            if (correctKey == "answer4") {
                answer(true);
                StartCoroutine("CorrectAnswer");
            }
            else {
                StartCoroutine("IncorrectAnswer", "answer4");
                answer(false);
            }
        }
        if (Input.GetKeyDown(KeyCode.F) && questionAsked) {
            if (correctKey == "answer3") {
                answer(true);
                StartCoroutine("CorrectAnswer");
            }
            else {
                StartCoroutine("IncorrectAnswer", "answer3");
                answer(false);
            }
        }
        if (Input.GetKeyDown(KeyCode.S) && questionAsked) {
            if (correctKey == "answer2") {
                answer(true);
                StartCoroutine("CorrectAnswer");
            }
            else {
                StartCoroutine("IncorrectAnswer", "answer2");
                answer(false);
            }
        }
    }

    /// <summary>
    /// Adds to the distance that Update displays and endGame turns into points.
    /// </summary>
    public void updateScore(float mod) {
        distanceTravelled += mod;
    }

    /// <summary>
    /// Wraps the correct answer in a green rich-text tag for two seconds, then restores the saved
    /// text and hides the panel. WaitForSeconds uses scaled time, so the wait stalls while
    /// timeScale is 0.
    /// </summary>
    private IEnumerator CorrectAnswer()
    {
        string oldCorrect = questionPanel.transform.Find("AnswerPanel").transform.Find(correctKey).GetComponent<Text>().text;
        string newCorrect = "<color=green>" + questionPanel.transform.Find("AnswerPanel").transform.Find(correctKey).GetComponent<Text>().text + "</color>";

        questionPanel.transform.Find("AnswerPanel").transform.Find(correctKey).GetComponent<Text>().text = newCorrect;
        yield return new WaitForSeconds(2.0f);

        questionPanel.transform.Find("AnswerPanel").transform.Find(correctKey).GetComponent<Text>().text = oldCorrect;
        questionPanel.SetActive(false);
    }

    /// <summary>
    /// Marks the chosen answer red and the correct one green, then blinks the green off for 0.2
    /// seconds and back on for 1 second. About 2.2 seconds later it restores both saved texts and
    /// hides the panel. Saving the texts first keeps the color tags from piling up.
    /// </summary>
    private IEnumerator IncorrectAnswer(string answerKey){
        string oldText = questionPanel.transform.Find("AnswerPanel").transform.Find(answerKey).GetComponent<Text>().text;
        string newText = "<color=red>" + questionPanel.transform.Find("AnswerPanel").transform.Find(answerKey).GetComponent<Text>().text + "</color>";

        questionPanel.transform.Find("AnswerPanel").transform.Find(answerKey).GetComponent<Text>().text = newText;

        string oldCorrect = questionPanel.transform.Find("AnswerPanel").transform.Find(correctKey).GetComponent<Text>().text;
        string newCorrect = "<color=green>" + questionPanel.transform.Find("AnswerPanel").transform.Find(correctKey).GetComponent<Text>().text + "</color>";

        questionPanel.transform.Find("AnswerPanel").transform.Find(correctKey).GetComponent<Text>().text = newCorrect;
        yield return new WaitForSeconds(1);

        questionPanel.transform.Find("AnswerPanel").transform.Find(correctKey).GetComponent<Text>().text = oldCorrect;
        yield return new WaitForSeconds(0.2f);

        questionPanel.transform.Find("AnswerPanel").transform.Find(correctKey).GetComponent<Text>().text = newCorrect;
        yield return new WaitForSeconds(1);

        questionPanel.transform.Find("AnswerPanel").transform.Find(correctKey).GetComponent<Text>().text = oldCorrect;

        questionPanel.transform.Find("AnswerPanel").transform.Find(answerKey).GetComponent<Text>().text = oldText;
        questionPanel.SetActive(false);
    }

    /// <summary>
    /// Loads the clip from the file URL and streams it as a 2D clip into bgm. On an error it logs
    /// the message and leaves bgm as it is.
    /// </summary>
    IEnumerator playAudio(string path) {
        WWW www = new WWW(path);
        yield return www;
        if (!string.IsNullOrEmpty(www.error)) {
            Debug.Log(www.error);
            yield break;
        }
        bgm.clip = www.GetAudioClip(false, true);
        bgm.Play();
    }

    /// <summary>
    /// Hides the instruction panel and resumes time after Start paused it for instructions.
    /// </summary>
    public void start(){
        instructionPanel.SetActive(false);
        Time.timeScale = 1;
    }
    
    public void makeQuestion() {
        questionPanel.SetActive(true);
        questionAsked = true;
        List<string> answers = new List<string>();
        bool correctSet = false;

        // An Item with no question means none are left, so the round ends at once. endGame also
        // clears the panel and flag set above.
        Item question = superScript.selectWrongAnswer();

        if (question.question == null) {
            endGame();
            return;
        }
        Question q = question.question;

        questionPanel.transform.Find("Text").GetComponent<Text>().text = q.question;
        currCorrect = q.correct;
        answers.Add(q.correct);
        answers.Add(q.wrong1);
        answers.Add(q.wrong2);
        answers.Add(q.wrong3);

        int answerKey = 1;

        // Each slot from 1 to 4 takes a random remaining answer. The correct answer stays at index
        // 0 until it is taken, so the first pick of index 0 marks it. Example: picking 2 puts
        // wrong2 in answer1, and picking 0 next puts the correct answer in answer2. After that,
        // index 0 holds a wrong answer, which is why correctSet guards the test.
        while (answers.Count != 0) {
            int choice = UnityEngine.Random.Range(0, answers.Count);

            if (choice == 0 && !correctSet) {
                correctKey = "answer" + answerKey.ToString();
                correctSet = true;
            }

            questionPanel.transform.Find("AnswerPanel").transform.Find("answer" + answerKey.ToString()).GetComponent<Text>().text = answers[choice];
            answers.RemoveAt(choice);
            answerKey++;
        }

        // Clears every Coin-tagged object during the question. The coins queue keeps the destroyed
        // references, which Update drops through its null check.
        foreach (GameObject obj in GameObject.FindGameObjectsWithTag("Coin"))
        {
            Destroy(obj);
        }
    }

    /// <summary>
    /// A right answer adds scoreplus and raises the car's mov by 0.1 only when isScore is set, but
    /// always calls color and plays the speed-up sound. A wrong answer subtracts scoreminus and
    /// clamps at zero: score 3 with scoreminus 5 gives 0.
    /// </summary>
    public void answer(bool answer) {
        if (answer) {
            if (isScore) {
                score += scoreplus;
                car.GetComponent<CarScript>().mov += 0.1f;
            }
            car.GetComponent<CarScript>().color();
            speedUp.Play();
        }
        else {
            score -= scoreminus;
            if (score < 0) {
                score = 0;
            }
        }
        questionAsked = false;
    }

    public void endGame() {
        Time.timeScale = 0;
        questionPanel.SetActive(false);
        questionAsked = false;
        if (isScore) {
            scorePanel.SetActive(true);
            if (scoreperdistance != 0) {
                // Example: 400 units over 80 adds 5 points; the int cast truncates, so 399 adds 4.
                score += (int)(distanceTravelled / scoreperdistance);
                print((int)(distanceTravelled / scoreperdistance));
            }
            scorePanel.transform.Find("Score Text").GetComponent<Text>().text = "Your score is " + score.ToString() + "!";
        }
        else if (explain) {
            explainationPanel.SetActive(true);
        }
        else {
            superScript.editScene("next");
            superScript.LoadNextScene();
        }
    }

    /// <summary>
    /// Called after the score panel: shows the explanation when explain is set, otherwise moves to
    /// the next scene.
    /// </summary>
    public void scoreContinue() {
        if (explain) {
            scorePanel.SetActive(false);
            explainationPanel.SetActive(true);
        }
        else {
            superScript.editScene("next");
            superScript.LoadNextScene();
        }
    }

    /// <summary>
    /// Moves on after the explanation panel, in the same order as the other exits: editScene first,
    /// then LoadNextScene.
    /// </summary>
    public void explainContinue() {
        superScript.editScene("next");
        superScript.LoadNextScene();
    }
}
