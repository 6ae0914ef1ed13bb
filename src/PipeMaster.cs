/*
 * Runs one pipe-laying quiz round in a Unity scene. Start reads per-game numbers and file names
 * from a text file, picks the background, music and pipe sprites from the shared game mechanics,
 * and builds a 6 by 6 grid of cells. The player picks one of six pipe buttons, and pipeSelect then
 * shows a shuffled multiple-choice question. The answer handlers lay that pipe, or a random
 * connecting one after failure, on the current cell, move posx and posy along orientation, and
 * re-enable only the pipes that connect. Score, the countdown, trials and saveMe are shared
 * fields, and endGame closes the round when the flow leaves the grid, re-enters a filled cell or
 * time runs out.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Holds all round state in instance fields, so the public handlers below act on this one
/// component's grid and position rather than on arguments.
/// </summary>
public class PipeMaster : MonoBehaviour {
	
	/// <summary>
	/// The grade bubbles are shown for two seconds by displayGradeCo; saveMes holds children named
	/// heart plus a number that anotherQuestion hides one by one.
	/// </summary>
	public GameObject saveMes, AGradeBubble, BGradeBubble, CGradeBubble, DGradeBubble;
	/// <summary>
	/// Its overrideSprite is replaced in Start by an image file from the game's Assets folder.
	/// </summary>
	public Image background;
	
	//values that are gotten from text file
	bool countUp, countDown;
	float timeLimit;
	bool isScore;
	int scoreplus, scoreminus;
	/// <summary>
	/// Start sets both false, so the instruction panel stays hidden and endGame skips the
	/// explanation panel.
	/// </summary>
	bool instruct, explain;
	int score;
	float time;
	string sceneName = "Planets";
	int sceneNumber = 1;

	/// <summary>
	/// Receives the streamed clip loaded by playAudio.
	/// </summary>
	public AudioSource bgm;
	public GameObject ScoreText, TimeText, instructionPanel, explainationPanel;
	string gameName = "try3";
	string instruction = string.Empty;
	string explaination = string.Empty;
	/// <summary>
	/// Gates the timer in Update and the time-out check; endGame clears it so the round ends once,
	/// and start sets it again after the instruction panel.
	/// </summary>
	bool started = true;

	//pipe images
	Sprite horizontal, vertical, upLeft, upRight, downLeft, downRight;

	//pipe variables
	List<List<GameObject>> pipes = new List<List<GameObject>>();
	/// <summary>
	/// Parallel to pipes: true once a pipe has been laid in that cell, which makes flowing back
	/// into it end the round.
	/// </summary>
	List<List<bool>> full = new List<List<bool>>();
	public GameObject Image;
	/// <summary>
	/// Column and row of the cell the flow enters next; the row index grows upward because Start
	/// places row i at y = (i - 3) * 76.
	/// </summary>
	int posx, posy;
	/// <summary>
	/// Direction the flow travels into the current cell; it decides which pipe buttons connect and
	/// which way each pipe moves the position.
	/// </summary>
	string orientation = "Right";
	/// <summary>
	/// Name of the pipe last chosen, compared against the names Horizontal, Vertical, UpLeft,
	/// UpRight, DownLeft and DownRight.
	/// </summary>
	string currentSelection;

	//Question stuff
	public GameObject questionPanel, answerPanel, saveMePanel;
	public Question question;
	/// <summary>
	/// trials counts attempts on the current question (2, then 1, then 0 once the save-me offer is
	/// made); saveMe counts save-mes left and also names the next heart to hide.
	/// </summary>
	int trials = 2, saveMe = 4;
	/// <summary>
	/// Correct answer text of the current question, shown to the player after a failed attempt.
	/// </summary>
	string currcorrect;

	GameMechanics gameMechanics;
	/// <summary>
	/// Found by object name in Start; it supplies the mechanics, the game name, questions and scene
	/// changes.
	/// </summary>
	SuperScript superScript;

	public GameObject sessionEnded;

	//intilization
	void Start () {

		//Times scales
		Time.timeScale = 1f;

		//get GameMechanics
		superScript = GameObject.Find("SuperScript").GetComponent<SuperScript>();
		// The mechanics flags used below (image color, audio type, max time limit, minimum
		// deduction) come from SuperScript, so that object must exist in the scene under that
		// name.
		gameMechanics = superScript.getGameMechanics();

		gameName = superScript.getGameName();
		sceneName = superScript.getScene();

		//get Game Mechanics
		string path = "Assets/Games/" + gameName + "/Mechanics/PipesMechanics.txt";
		// The file is read by line index: 0 and 1 are time limits, 2 the score gain, 3 and 4
		// deductions, 5 to 7 audio file names and 8 to 10 background image names; Start indexes up
		// to lines[10], so the file needs that many lines for the branches taken.
		string[] lines = File.ReadAllLines(path);

		//get background image
		Texture2D texture = new Texture2D(2,2);
		//background
		string colorFolder = "Yellow";
		// Each branch needs both its color and a non-empty file name; red with an empty lines[10]
		// fails the orange test too and lands in the last branch using lines[8]. If every tested
		// name is empty, colorFolder stays Yellow and no background is loaded.
		if (gameMechanics.imageColor == "red" && lines[10] != string.Empty) {
			colorFolder = "Red";
			TimeText.transform.Find("Image").GetComponent<Image>().color = new Color(0.9803922f, 0.4431373f, 0.01568628f);
			TimeText.transform.Find("Text").GetComponent<Text>().color = new Color(0.9803922f, 0.4431373f, 0.01568628f);
			ScoreText.transform.Find("Image").GetComponent<Image>().color = new Color(0.9803922f, 0.4431373f, 0.01568628f);
			ScoreText.transform.Find("Text").GetComponent<Text>().color = new Color(0.9803922f, 0.4431373f, 0.01568628f);
			// LoadImage resizes the 2 by 2 placeholder texture to the file's real size, so the
			// sprite rect uses the loaded width and height.
			texture.LoadImage(File.ReadAllBytes("Assets/Games/" + gameName + "/Assets/" + lines[10]));
			background.overrideSprite = Sprite.Create(texture, new Rect(new Vector2(0,0), new Vector2(texture.width, texture.height)), background.gameObject.GetComponent<RectTransform>().pivot);
		}
		else if (gameMechanics.imageColor == "orange" && lines[9] != string.Empty) {
			// The orange setting reuses the Yellow pipe sprite folder.
			colorFolder = "Yellow";
			TimeText.transform.Find("Image").GetComponent<Image>().color = new Color(1f, 1f, 0f);
			TimeText.transform.Find("Text").GetComponent<Text>().color = new Color(1f, 1f, 0f);
			ScoreText.transform.Find("Image").GetComponent<Image>().color = new Color(1f, 1f, 0f);
			ScoreText.transform.Find("Text").GetComponent<Text>().color = new Color(1f, 1f, 0f);
			questionPanel.transform.Find("Panel").GetComponent<Image>().color = new Color(0.01176471f, 0.2392157f, 0.3960785f);
			questionPanel.transform.Find("Question").GetComponent<Image>().color = new Color(0.9764706f, 0.4509804f, 0.01568628f);
			// Recolours the answer buttons Answer1 to Answer4, the same names pipeSelect fills.
			for (int i = 1; i < 5; i++) {
				questionPanel.transform.Find("AnswerPanel").transform.Find("Answer" + i).GetComponent<Image>().color = new Color(0.9725491f, 0.2941177f, 0f);
				questionPanel.transform.Find("AnswerPanel").transform.Find("Answer" + i).transform.Find("Text").GetComponent<Text>().color = new Color(1f, 1f, 1f);
			}
			texture.LoadImage(File.ReadAllBytes("Assets/Games/" + gameName + "/Assets/" + lines[9]));
			background.overrideSprite = Sprite.Create(texture, new Rect(new Vector2(0,0), new Vector2(texture.width, texture.height)), background.gameObject.GetComponent<RectTransform>().pivot);
		}
		else if (lines[8] != string.Empty) {
			colorFolder = "Green";
			TimeText.transform.Find("Image").GetComponent<Image>().color = new Color(0.1582854f, 0.9150943f, 0.06474723f);
			TimeText.transform.Find("Text").GetComponent<Text>().color = new Color(0.1582854f, 0.9150943f, 0.06474723f);
			ScoreText.transform.Find("Image").GetComponent<Image>().color = new Color(0.1582854f, 0.9150943f, 0.06474723f);
			ScoreText.transform.Find("Text").GetComponent<Text>().color = new Color(0.1582854f, 0.9150943f, 0.06474723f);
			questionPanel.transform.Find("Panel").GetComponent<Image>().color = new Color(0.1411765f, 0.6509804f, 0.6078432f);
			questionPanel.transform.Find("Question").GetComponent<Image>().color = new Color(0f, 0.3019608f, 0.2352941f);
			for (int i = 1; i < 5; i++) {
				questionPanel.transform.Find("AnswerPanel").transform.Find("Answer" + i).GetComponent<Image>().color = new Color(1f, 1f, 0f);
			}
			texture.LoadImage(File.ReadAllBytes("Assets/Games/" + gameName + "/Assets/" + lines[8]));
			background.overrideSprite = Sprite.Create(texture, new Rect(new Vector2(0,0), new Vector2(texture.width, texture.height)), background.gameObject.GetComponent<RectTransform>().pivot);
		}

		//audio
		if (gameMechanics.audioType == "active" && lines[7] != string.Empty) {
			DirectoryInfo audioDir = new DirectoryInfo("Assets/");
			string audioPath = audioDir.FullName.Replace(@"\", "/");
			StartCoroutine(playAudio("file:///" + audioPath + "Games/" + gameName + "/Assets/" + lines[7]));
		}
		else if (gameMechanics.audioType == "normal" && lines[6] != string.Empty) {
			DirectoryInfo audioDir = new DirectoryInfo("Assets/");
			string audioPath = audioDir.FullName.Replace(@"\", "/");
			StartCoroutine(playAudio("file:///" + audioPath + "Games/" + gameName + "/Assets/" + lines[6]));
		}
		else if (lines[5] != string.Empty) {
			DirectoryInfo audioDir = new DirectoryInfo("Assets/");
			string audioPath = audioDir.FullName.Replace(@"\", "/");
			StartCoroutine(playAudio("file:///" + audioPath + "Games/" + gameName + "/Assets/" + lines[5]));
		}

		//time
		countUp = false;
		countDown = true;
		// float.Parse and int.Parse use the current culture and throw on non-numeric text, so
		// these file lines must hold plain numbers.
		if (gameMechanics.maxTimeLimit) {
			timeLimit = float.Parse(lines[1]);
		}
		else {
			timeLimit = float.Parse(lines[0]);
		}
		
		//score static
		isScore = true;
		scoreplus = int.Parse(lines[2]);
		if (gameMechanics.minDeduction) {
			scoreminus = int.Parse(lines[3]);
		}
		else {
			scoreminus = int.Parse(lines[4]);
		}

		//instructions
		instruct = false;
		instruction = string.Empty;
		
		//explaination
		explain = false;
		explaination = string.Empty;

		//initialize pipe sprites
		texture = Resources.Load<Texture2D>("Pipes/" + colorFolder + "/Horizontal");
		horizontal = Sprite.Create(texture, new Rect(new Vector2(0,0), new Vector2(texture.width, texture.height)), new Vector2 (0, 0));
		texture = Resources.Load<Texture2D>("Pipes/" + colorFolder + "/Vertical");
		vertical = Sprite.Create(texture, new Rect(new Vector2(0,0), new Vector2(texture.width, texture.height)), new Vector2 (0, 0));
		texture = Resources.Load<Texture2D>("Pipes/" + colorFolder + "/UpLeft");
		upLeft = Sprite.Create(texture, new Rect(new Vector2(0,0), new Vector2(texture.width, texture.height)), new Vector2 (0, 0));
		texture = Resources.Load<Texture2D>("Pipes/" + colorFolder + "/UpRight");
		upRight = Sprite.Create(texture, new Rect(new Vector2(0,0), new Vector2(texture.width, texture.height)), new Vector2 (0, 0));
		texture = Resources.Load<Texture2D>("Pipes/" + colorFolder + "/DownRight");
		downRight = Sprite.Create(texture, new Rect(new Vector2(0,0), new Vector2(texture.width, texture.height)), new Vector2 (0, 0));
		texture = Resources.Load<Texture2D>("Pipes/" + colorFolder + "/DownLeft");
		downLeft = Sprite.Create(texture, new Rect(new Vector2(0,0), new Vector2(texture.width, texture.height)), new Vector2 (0, 0));
		// The selector buttons under the Pipes object are found by these names; GameObject.Find
		// returns only active objects, so Pipes must be active here and in every later lookup.
		GameObject.Find("Pipes").transform.Find("Horizontal").GetComponent<Image>().overrideSprite = horizontal;
		GameObject.Find("Pipes").transform.Find("Vertical").GetComponent<Image>().overrideSprite = vertical;
		GameObject.Find("Pipes").transform.Find("UpRight").GetComponent<Image>().overrideSprite = upRight;
		GameObject.Find("Pipes").transform.Find("UpLeft").GetComponent<Image>().overrideSprite = upLeft;
		GameObject.Find("Pipes").transform.Find("DownRight").GetComponent<Image>().overrideSprite = downRight;
		GameObject.Find("Pipes").transform.Find("DownLeft").GetComponent<Image>().overrideSprite = downLeft;
			
		//create grid
		Vector2 size = Vector2.one * ((int) Mathf.Sqrt(25) + 1);
		for (int i = 0; i < size.y; i++) {
			List<GameObject> row = new List<GameObject>();
			List<bool> fullRow = new List<bool>();
			for (int j = 0; j < size.x; j++)	{
				// Cells sit 76 units apart with an offset of -3, so for j from 0 to 5 x runs from
				// -228 to 152; the 75-unit size leaves a 1-unit gap between cells.
				Vector3 position = new Vector3((-size.x / 2 + j)*76, (-size.y / 2 + i)*76, 0);
				GameObject temp = Instantiate(Image);
				temp.transform.SetParent(GameObject.Find("Grid").transform);
				temp.transform.localPosition = position;
				RectTransform tempRect = temp.GetComponent<RectTransform>();
				tempRect.sizeDelta = new Vector2(75f, 75f);
				row.Add(temp);
				fullRow.Add(false);
			}
			pipes.Add(row);
			full.Add(fullRow);
		}

		// The start cell is row 6 / 2 = 3 and column posx = 0, its default, on the left edge with
		// orientation Right; grey marks the cell waiting for a pipe.
		posy = ((int) size.x/2);
		pipes[posy][posx].GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f);

		//score and timeLimit
		if (isScore) ScoreText.SetActive(true);
			
		//time
		if (countUp) {
			time = 0;
			TimeText.SetActive(true);
		}
		// Only the countdown is switched on in Start, so time begins at timeLimit.
		if (countDown) {
			time = timeLimit;	
			TimeText.SetActive(true);
		}

		//instructuion
		if (instruct) {
			started = false;
			instructionPanel.SetActive(true);
			instructionPanel.transform.Find("Instruction Text").GetComponent<Text>().text = instruction;
		}
		
		//explaination
		if (explain) {
			explainationPanel.transform.Find("Explaination Text").GetComponent<Text>().text = explaination;
		}

	}
	
	/// <summary>
	/// Advances the clock each frame and ends the round once a countdown passes zero.
	/// </summary>
	void Update () {
		//time
		if (countDown && started) {
			time -= Time.deltaTime;
			// Shows time + 1 truncated, so the clock rounds the current second up: time 59.4 gives
			// 60 and reads 01:00, while time -0.5 gives 0 and reads 00:00 on the frame the round
			// ends.
			string minutes = ((int) (time + 1)/60) < 10 ? "0" + ((int) (time + 1)/60).ToString() : ((int) (time + 1)/60).ToString();
			string seconds = ((int) (time + 1)%60) < 10 ? "0" + ((int) (time + 1)%60).ToString() : ((int) (time + 1)%60).ToString();
			TimeText.transform.Find("Text").GetComponent<Text>().text = "Time: " + minutes + ":" + seconds ;
		}
		if (countUp && started) {
			time += Time.deltaTime;
			string minutes = ((int) (time + 1)/60) < 10 ? "0" + ((int) (time + 1)/60).ToString() : ((int) (time + 1)/60).ToString();
			string seconds = ((int) (time + 1)%60) < 10 ? "0" + ((int) (time + 1)%60).ToString() : ((int) (time + 1)%60).ToString();
			TimeText.transform.Find("Text").GetComponent<Text>().text = "Time: " + minutes + ":" + seconds ;
		}
		
		// A countdown that has gone below zero ends the round once: endGame clears started.
		if (started && time < 0) {
			endGame();
		}
	}

	/// <summary>
	/// Takes the chosen pipe name, opens the question panel, fetches the next question from
	/// superScript, shuffles its answers onto the four buttons and locks the pipe buttons until the
	/// question is resolved. A null question ends the session instead.
	/// </summary>
	public void pipeSelect(string s) {
		currentSelection = s;

		//get question
		questionPanel.SetActive(true);
		List<string> answers = new List<string>();
		bool inserted = false;

		Item item = superScript.selectQuestion();	
		if (item.question == null) {
			Debug.Log("END");
			endSession();
			return;
		}
		question = item.question;
		questionPanel.transform.Find("Question").Find("Text").GetComponent<Text>().text = question.question;
		currcorrect = question.correct;
		answers.Add(question.correct);
		answers.Add(question.wrong1);
		answers.Add(question.wrong2);
		answers.Add(question.wrong3);
		// Each pass puts a random remaining answer on button count. The correct answer starts at
		// index 0, so the first draw of 0 is it; after removal index 0 holds a wrong answer, which
		// inserted guards. Example: draws 2, 0, 1, 0 on [C, W1, W2, W3] give Answer1 W2, Answer2
		// C, Answer3 W3, Answer4 W1.
		int count = 1;
		while (answers.Count != 0) {
			int num = UnityEngine.Random.Range(0, answers.Count);
			if (num == 0 && !inserted) {
				// Listeners are cleared first because the same buttons serve every question;
				// otherwise handlers from earlier questions would also fire.
				questionPanel.transform.Find("AnswerPanel").transform.Find("Answer" + count).GetComponent<Button>().onClick.RemoveAllListeners();
				questionPanel.transform.Find("AnswerPanel").transform.Find("Answer" + count).GetComponent<Button>().onClick.AddListener(delegate{correctAnswer();});	
				inserted = true;
			}
			else {
				questionPanel.transform.Find("AnswerPanel").transform.Find("Answer" + count).GetComponent<Button>().onClick.RemoveAllListeners();
				questionPanel.transform.Find("AnswerPanel").transform.Find("Answer" + count).GetComponent<Button>().onClick.AddListener(delegate{wrongAnswer();});				
			}
			questionPanel.transform.Find("AnswerPanel").transform.Find("Answer" + count).Find("Text").GetComponent<Text>().text = answers[num];
			answers.RemoveAt(num);
			count++;
		}

		//get pipe image
		if (s.Equals("Horizontal")) questionPanel.transform.Find("Chosen").GetComponent<Image>().overrideSprite = horizontal;
		if (s.Equals("Vertical")) questionPanel.transform.Find("Chosen").GetComponent<Image>().overrideSprite = vertical;
		if (s.Equals("UpLeft")) questionPanel.transform.Find("Chosen").GetComponent<Image>().overrideSprite = upLeft;
		if (s.Equals("UpRight")) questionPanel.transform.Find("Chosen").GetComponent<Image>().overrideSprite = upRight;
		if (s.Equals("DownLeft")) questionPanel.transform.Find("Chosen").GetComponent<Image>().overrideSprite = downLeft;
		if (s.Equals("DownRight")) questionPanel.transform.Find("Chosen").GetComponent<Image>().overrideSprite = downRight;

		// Locks all six pipe buttons so no second pipe can be chosen while the question is open;
		// the answer handlers re-enable the connecting ones.
		GameObject.Find("Pipes").transform.Find("Horizontal").GetComponent<Button>().interactable = false;
		GameObject.Find("Pipes").transform.Find("Vertical").GetComponent<Button>().interactable = false;
		GameObject.Find("Pipes").transform.Find("UpLeft").GetComponent<Button>().interactable = false;
		GameObject.Find("Pipes").transform.Find("UpRight").GetComponent<Button>().interactable = false;
		GameObject.Find("Pipes").transform.Find("DownLeft").GetComponent<Button>().interactable = false;
		GameObject.Find("Pipes").transform.Find("DownRight").GetComponent<Button>().interactable = false;
	}

	//Audio
	IEnumerator playAudio(string path) {
		// Loads the clip from the file URL; on a load error the coroutine ends and no music plays.
		// GetAudioClip(false, true) asks for a 2D, streamed clip.
		var www = new WWW(path);     
		yield return www;
        if (!string.IsNullOrEmpty(www.error)) {
			yield break; // If there is an error, exit
		}
		bgm.clip = www.GetAudioClip(false, true);
        bgm.Play();
		yield break;
	}

	//Question method
	public void correctAnswer() {
		// Only a first-try answer is reported as correct; after a wrong first try trials is 1, so
		// the report is skipped and trials is reset for the next question.
		if (trials == 2) superScript.answeredCorrect();
		trials = 2;
		//generic actions
		pipes[posy][posx].GetComponent<Image>().color = new Color(1f, 1f, 1f);
		full[posy][posx] = true;
		
		//get next row and column
		if (currentSelection.Equals("Horizontal")) {
			pipes[posy][posx].GetComponent<Image>().overrideSprite = horizontal;
			if (orientation.Equals("Left"))	posx--;
			else posx++;
		}
		if (currentSelection.Equals("Vertical")) {
			pipes[posy][posx].GetComponent<Image>().overrideSprite = vertical;
			if (orientation.Equals("Up")) posy++;
			else posy--;
		}
		if (currentSelection.Equals("UpLeft")) {
			pipes[posy][posx].GetComponent<Image>().overrideSprite = upLeft;
			if (orientation.Equals("Down")) {
				posx--;
				orientation = "Left";
			}
			else {
				posy++;
				orientation = "Up";
			}
		}
		if (currentSelection.Equals("UpRight")) {
			pipes[posy][posx].GetComponent<Image>().overrideSprite = upRight;
			if (orientation.Equals("Down")) {
				posx++;
				orientation = "Right";
			}
			else {
				posy++;
				orientation = "Up";
			}
		}
		if (currentSelection.Equals("DownLeft")) {
			pipes[posy][posx].GetComponent<Image>().overrideSprite = downLeft;
			if (orientation.Equals("Up")) {
				posx--;
				orientation = "Left";
			}
			else {
				posy--;
				orientation = "Down";
			}
		}
		if (currentSelection.Equals("DownRight")) {
			pipes[posy][posx].GetComponent<Image>().overrideSprite = downRight;
			if (orientation.Equals("Up")) {
				posx++;
				orientation = "Right";
			}
			else {
				posy--;
				orientation = "Down";
			}
		}

		//score 
		if (isScore) {
			// Score text is rewritten after every change so the display matches the field.
			score += scoreplus;
			ScoreText.transform.Find("Text").GetComponent<Text>().text = "Score: " + score;
		}

		//check if game is over
		if (posx < 0 || posx == pipes.Count || posy < 0 || posy == pipes.Count || full[posy][posx]) {
			endGame();
		}
		else {
			//game is not over so settup for input
			if (orientation.Equals("Up")) {
				GameObject.Find("Pipes").transform.Find("Horizontal").GetComponent<Button>().interactable = false;
				GameObject.Find("Pipes").transform.Find("Vertical").GetComponent<Button>().interactable = true;
				GameObject.Find("Pipes").transform.Find("UpLeft").GetComponent<Button>().interactable = false;
				GameObject.Find("Pipes").transform.Find("UpRight").GetComponent<Button>().interactable = false;
				GameObject.Find("Pipes").transform.Find("DownLeft").GetComponent<Button>().interactable = true;
				GameObject.Find("Pipes").transform.Find("DownRight").GetComponent<Button>().interactable = true; 
			}
			if (orientation.Equals("Down")) {
				GameObject.Find("Pipes").transform.Find("Horizontal").GetComponent<Button>().interactable = false;
				GameObject.Find("Pipes").transform.Find("Vertical").GetComponent<Button>().interactable = true;
				GameObject.Find("Pipes").transform.Find("UpLeft").GetComponent<Button>().interactable = true;
				GameObject.Find("Pipes").transform.Find("UpRight").GetComponent<Button>().interactable = true;
				GameObject.Find("Pipes").transform.Find("DownLeft").GetComponent<Button>().interactable = false;
				GameObject.Find("Pipes").transform.Find("DownRight").GetComponent<Button>().interactable = false; 
			}
			if (orientation.Equals("Left")) {
				GameObject.Find("Pipes").transform.Find("Horizontal").GetComponent<Button>().interactable = true;
				GameObject.Find("Pipes").transform.Find("Vertical").GetComponent<Button>().interactable = false;
				GameObject.Find("Pipes").transform.Find("UpLeft").GetComponent<Button>().interactable = false;
				GameObject.Find("Pipes").transform.Find("UpRight").GetComponent<Button>().interactable = true;
				GameObject.Find("Pipes").transform.Find("DownLeft").GetComponent<Button>().interactable = false;
				GameObject.Find("Pipes").transform.Find("DownRight").GetComponent<Button>().interactable = true;
			}
			if (orientation.Equals("Right")) {
				GameObject.Find("Pipes").transform.Find("Horizontal").GetComponent<Button>().interactable = true;
				GameObject.Find("Pipes").transform.Find("Vertical").GetComponent<Button>().interactable = false;
				GameObject.Find("Pipes").transform.Find("UpLeft").GetComponent<Button>().interactable = true;
				GameObject.Find("Pipes").transform.Find("UpRight").GetComponent<Button>().interactable = false;
				GameObject.Find("Pipes").transform.Find("DownLeft").GetComponent<Button>().interactable = true;
				GameObject.Find("Pipes").transform.Find("DownRight").GetComponent<Button>().interactable = false;
			}

			// Greys the next cell to show where the following pipe will go.
			pipes[posy][posx].GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f);
		}

		//generic endQuestion 
		resetButtons();
		questionPanel.SetActive(false);
	}

	/// <summary>
	/// Handles a wrong answer in three stages driven by trials: the first miss allows a retry, the
	/// second deducts points and offers a save-me while any remain, and otherwise a connecting pipe
	/// is laid automatically. The last stage runs with trials 1 when no save-mes are left, or with
	/// trials 0.
	/// </summary>
	public void wrongAnswer() {
		
		//checking for trial
		if (trials == 2) {
			
			//Deactive wrong button
			EventSystem.current.currentSelectedGameObject.GetComponent<Button>().interactable = false;

			//answerPanel
			answerPanel.SetActive(true);
			answerPanel.transform.Find("AnswerText").GetComponent<Text>().text = "Wrong answer, try again";
			// Only the first miss on a question is reported to superScript.
			superScript.answeredIncorrect();

			//close off second trial
			trials--;
		}

		//requesting save me
		else if (trials == 1 && saveMe > 0) {
			//score
			if (isScore) {
				// The deduction is clamped so the score never goes below 0: score 5 with
				// scoreminus 10 becomes 0.
				score -= scoreminus;
				if (score < 0) {
					score = 0;
				}
				ScoreText.transform.Find("Text").GetComponent<Text>().text = "Score: " + score; 
			}
			//open save me
			saveMePanel.SetActive(true);
			// Shows the question with the correct answer in green through Unity rich text, plus
			// the number of save-mes left.
			saveMePanel.transform.Find("DescriptionText").GetComponent<Text>().text = question.question + "<color=green>" + currcorrect + "</color>. \n" + 
			"<b>You have " + saveMe + " Save-Me's.</b>" + "\n Would you like to take another Question?";

			//close off second trial
			trials--;
		}
		
		//no trials left 
		else {
			//get random direction
			List<string> available = new List<string>();
			// Builds the three pipes that connect to the current orientation, the same sets the
			// buttons enable.
			if (orientation.Equals("Up")) {
				available.Add("Vertical");
				available.Add("DownLeft");
				available.Add("DownRight");
			}
			if (orientation.Equals("Down")) {
				available.Add("Vertical");
				available.Add("UpLeft");
				available.Add("UpRight");
			}
			if (orientation.Equals("Left")) {
				available.Add("Horizontal");
				available.Add("UpRight");
				available.Add("DownRight");
			}
			if (orientation.Equals("Right")) {
				available.Add("Horizontal");
				available.Add("UpLeft");
				available.Add("DownLeft");
			}
			// Removing the player's pick leaves the other two connecting pipes; Random.Range with
			// int arguments excludes its maximum, so it returns index 0 or 1.
			available.Remove(currentSelection);
			int rand = UnityEngine.Random.Range(0, 2);
			currentSelection = available[rand];

			//generic actions
			pipes[posy][posx].GetComponent<Image>().color = new Color(1f, 1f, 1f);
			full[posy][posx] = true;
			
			//get next row and column
			if (currentSelection.Equals("Horizontal")) {
				pipes[posy][posx].GetComponent<Image>().overrideSprite = horizontal;
				if (orientation.Equals("Left"))	posx--;
				else posx++;
			}
			if (currentSelection.Equals("Vertical")) {
				pipes[posy][posx].GetComponent<Image>().overrideSprite = vertical;
				if (orientation.Equals("Up")) posy++;
				else posy--;
			}
			if (currentSelection.Equals("UpLeft")) {
				pipes[posy][posx].GetComponent<Image>().overrideSprite = upLeft;
				if (orientation.Equals("Down")) {
					posx--;
					orientation = "Left";
				}
				else {
					posy++;
					orientation = "Up";
				}
			}
			if (currentSelection.Equals("UpRight")) {
				pipes[posy][posx].GetComponent<Image>().overrideSprite = upRight;
				if (orientation.Equals("Down")) {
					posx++;
					orientation = "Right";
				}
				else {
					posy++;
					orientation = "Up";
				}
			}
			if (currentSelection.Equals("DownLeft")) {
				pipes[posy][posx].GetComponent<Image>().overrideSprite = downLeft;
				if (orientation.Equals("Up")) {
					posx--;
					orientation = "Left";
				}
				else {
					posy--;
					orientation = "Down";
				}
			}
			if (currentSelection.Equals("DownRight")) {
				pipes[posy][posx].GetComponent<Image>().overrideSprite = downRight;
				if (orientation.Equals("Up")) {
					posx++;
					orientation = "Right";
				}
				else {
					posy--;
					orientation = "Down";
				}
			}

			//score 
			if (isScore) {
				// Deducts again, clamped at 0; when the save-me offer came first, this question
				// has already cost one deduction.
				score -= scoreminus;
				if (score < 0) {
					score = 0;
				}
				ScoreText.transform.Find("Text").GetComponent<Text>().text = "Score: " + score;
			}

			//check if game is over
			if (posx < 0 || posx == pipes.Count || posy < 0 || posy == pipes.Count || full[posy][posx]) {
				endGame();
			}
			else {
				//game is not over so settup for input
				if (orientation.Equals("Up")) {
					GameObject.Find("Pipes").transform.Find("Horizontal").GetComponent<Button>().interactable = false;
					GameObject.Find("Pipes").transform.Find("Vertical").GetComponent<Button>().interactable = true;
					GameObject.Find("Pipes").transform.Find("UpLeft").GetComponent<Button>().interactable = false;
					GameObject.Find("Pipes").transform.Find("UpRight").GetComponent<Button>().interactable = false;
					GameObject.Find("Pipes").transform.Find("DownLeft").GetComponent<Button>().interactable = true;
					GameObject.Find("Pipes").transform.Find("DownRight").GetComponent<Button>().interactable = true; 
				}
				if (orientation.Equals("Down")) {
					GameObject.Find("Pipes").transform.Find("Horizontal").GetComponent<Button>().interactable = false;
					GameObject.Find("Pipes").transform.Find("Vertical").GetComponent<Button>().interactable = true;
					GameObject.Find("Pipes").transform.Find("UpLeft").GetComponent<Button>().interactable = true;
					GameObject.Find("Pipes").transform.Find("UpRight").GetComponent<Button>().interactable = true;
					GameObject.Find("Pipes").transform.Find("DownLeft").GetComponent<Button>().interactable = false;
					GameObject.Find("Pipes").transform.Find("DownRight").GetComponent<Button>().interactable = false; 
				}
				if (orientation.Equals("Left")) {
					GameObject.Find("Pipes").transform.Find("Horizontal").GetComponent<Button>().interactable = true;
					GameObject.Find("Pipes").transform.Find("Vertical").GetComponent<Button>().interactable = false;
					GameObject.Find("Pipes").transform.Find("UpLeft").GetComponent<Button>().interactable = false;
					GameObject.Find("Pipes").transform.Find("UpRight").GetComponent<Button>().interactable = true;
					GameObject.Find("Pipes").transform.Find("DownLeft").GetComponent<Button>().interactable = false;
					GameObject.Find("Pipes").transform.Find("DownRight").GetComponent<Button>().interactable = true;
				}
				if (orientation.Equals("Right")) {
					GameObject.Find("Pipes").transform.Find("Horizontal").GetComponent<Button>().interactable = true;
					GameObject.Find("Pipes").transform.Find("Vertical").GetComponent<Button>().interactable = false;
					GameObject.Find("Pipes").transform.Find("UpLeft").GetComponent<Button>().interactable = true;
					GameObject.Find("Pipes").transform.Find("UpRight").GetComponent<Button>().interactable = false;
					GameObject.Find("Pipes").transform.Find("DownLeft").GetComponent<Button>().interactable = true;
					GameObject.Find("Pipes").transform.Find("DownRight").GetComponent<Button>().interactable = false;
				}

				pipes[posy][posx].GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f);
			}
				
			//checking for save me start
			if (trials == 0) {
				saveMePanel.SetActive(false);
			}
			else {
				//answerPanel
				answerPanel.SetActive(true);
				answerPanel.transform.Find("AnswerText").GetComponent<Text>().text = question.question + "<color=green>" + currcorrect + "</color>. \n";
			}

			//generic endQuestion
			resetButtons();
			// Restores both attempts for the next question.
			trials = 2;
			questionPanel.SetActive(false);
		}
	}

	/// <summary>
	/// Closes the feedback panel; after a first miss the question panel behind it stays open for
	/// the retry.
	/// </summary>
	public void answerContinue() {
		answerPanel.SetActive(false);
	}

	//display grade bubble
	public void displayGrade(string newGrade) {
		// Calls are not cancelled, so overlapping grades each show their own bubble for two
		// seconds.
		StartCoroutine("displayGradeCo", newGrade);
	}

	IEnumerator displayGradeCo(string newGrade) {
		// Any grade other than A, B or C, including null or empty, shows the D bubble.
		if (newGrade == "A") {
			AGradeBubble.SetActive(true);
			yield return new WaitForSeconds(2);
			AGradeBubble.SetActive(false);
		}
		else if (newGrade == "B") {
			BGradeBubble.SetActive(true);
			yield return new WaitForSeconds(2);
			BGradeBubble.SetActive(false);
		}
		else if (newGrade == "C") {
			CGradeBubble.SetActive(true);
			yield return new WaitForSeconds(2);
			CGradeBubble.SetActive(false);
		}
		else {
			DGradeBubble.SetActive(true);
			yield return new WaitForSeconds(2);
			DGradeBubble.SetActive(false);
		}
	}

	//if game ends, do this
	void endGame() {
		// Clearing started stops the timer and keeps Update from calling endGame again on later
		// frames.
		started = false;
		if (explain) {
			explainationPanel.SetActive(true);
		}
		else {
			// Without an explanation the scene advances at once; with one, explainContinue moves
			// to Car when the player continues.
			superScript.editScene("next");
			superScript.LoadNextScene();
		}

	}

	void endSession() {
		StartCoroutine("endSessionCo");
	}

	/// <summary>
	/// Shows the session-ended notice for two seconds of scaled time, then hands over to
	/// superScript; Start set Time.timeScale to 1.
	/// </summary>
	IEnumerator endSessionCo() {
		sessionEnded.SetActive(true);
		yield return new WaitForSeconds(2);
		sessionEnded.SetActive(false);
		superScript.endSession();
	}

	/// <summary>
	/// Closes the instruction panel and starts the timer; Unity calls Start, not this lower-case
	/// start, so it runs only when invoked.
	/// </summary>
	public void start() {
		instructionPanel.SetActive(false);
		started = true;
	}

	public void explainContinue() {
		// Moves to the Car scene rather than the next one, unlike the path in endGame.
		superScript.editScene("Car");
		superScript.LoadNextScene();
	}

	/// <summary>
	/// Spends one save-me: hides the heart named by the current count (4 hides heart4) before
	/// decrementing, restores both attempts and asks a new question for the same pipe.
	/// </summary>
	public void anotherQuestion() {
		saveMePanel.SetActive(false);
		resetButtons();
		questionPanel.SetActive(false);
		saveMes.transform.Find("heart" + saveMe).gameObject.SetActive(false);
		saveMe--;
		trials = 2;
		pipeSelect(currentSelection);
	}

	/// <summary>
	/// Finds the answer buttons through the object named QuestionPanel each time; GameObject.Find
	/// returns only active objects, so that panel must be active when this runs.
	/// </summary>
	public void resetButtons() {
		for (int i=1; i < 5; i++) {
			GameObject.Find("QuestionPanel").transform.Find("AnswerPanel").transform.Find("Answer" + i).GetComponent<Button>().interactable = true;
		}
	}
}
