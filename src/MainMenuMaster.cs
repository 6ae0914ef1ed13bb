using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.IO;
using UnityEngine.UI;
using System.Collections.Generic;

public class MainMenuMaster : MonoBehaviour {

	public Dropdown projects;
	public Canvas mainMenu, edit, addGame;
	public GameObject removeGame;
	public Canvas play;
	public Dropdown games;
	public SuperScript super;
	public Dropdown players;
	public GameObject userNamePanel, oldPlayerPanel;
	public InputField newUserName;
	public GameObject errorWindow;
	public GameObject successWindow;
	public List<Item> pool;
	public List<Item> myPool;

	// Use this for initialization
	void Start () {
		// The SuperScript that lives on from an earlier scene outlives this scene's own copy.
		super = GameObject.Find("SuperScript").GetComponent<SuperScript>();
		pool = new List <Item> ();
		myPool = new List <Item> ();
	}

	/// <summary>
	/// Awake runs before Start, so both dropdowns are filled before any UI callback can fire.
	/// </summary>
	void Awake(){
		string[] projectsArray = Directory.GetDirectories ("Assets/Projects");

		for (int i = 0; i < projectsArray.Length; i ++) {
			// "Assets/Projects/" is 16 characters. Cutting them leaves only the project folder
			// name shown in the dropdown.
			projectsArray [i] = projectsArray [i].Substring (16, projectsArray [i].Length - 16);
		}

		List<string> projectsList = new List <string>(projectsArray);
		projects.AddOptions (projectsList);

		projectsArray = Directory.GetDirectories ("Assets/Games");

		for (int i = 0; i < projectsArray.Length; i++) {
			// "Assets/Games/" is 13 characters, so only the game folder name remains.
			projectsArray [i] = projectsArray [i].Substring (13, projectsArray [i].Length - 13);
		}

		projectsList = new List <string> (projectsArray);
		games.AddOptions (projectsList);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void AddNewGame(){
		string name = string.Empty;

		try{
			// An empty name skips all creation. A name that is not a valid path makes the IO calls
			// throw, which is logged, and nothing is listed.
			name = GameObject.Find("NewGameName").transform.Find("Text").GetComponent<Text>().text;

			if (!name.Equals(string.Empty)) {
				System.IO.Directory.CreateDirectory("Assets/Projects/" + name + "");
				System.IO.File.WriteAllText("Assets/Projects/" + name + "/Order.txt", string.Empty);
				System.IO.Directory.CreateDirectory("Assets/Projects/" + name + "/Assets");
			}
		}catch(Exception){
			Debug.Log ("invalid name");
			return;
		}
		// The dropdown is updated only when the name is non-empty and its folders were made.
		if (!name.Equals (string.Empty)) {
			projects.AddOptions(new List <string>{name });

			edit.gameObject.SetActive (true);
			addGame.gameObject.SetActive (false);
		}
	}

	public void removeProject(){
		if (!projects.captionText.text.Equals(string.Empty)) {
			removeGame.SetActive (true);
		}
	}

	public void cancelRemove(){
		removeGame.SetActive (false);
	}

	public void deleteGame(){
		string projectPath = projects.captionText.text;
		// Options are cleared and then rebuilt from disk, so the list shows exactly the folders
		// that remain after deletion.
		projects.ClearOptions ();
		Directory.Delete ("Assets/Projects/" + projectPath, true);

		string[] projectsArray = Directory.GetDirectories ("Assets/Projects");

		for (int i = 0; i < projectsArray.Length; i ++) {
			projectsArray [i] = projectsArray [i].Substring (16, projectsArray [i].Length - 16);
		}

		List<string> projectsList = new List <string>(projectsArray);
		projects.AddOptions (projectsList);

		removeGame.SetActive (false);
	}

	public void switchToEdit(){
		mainMenu.gameObject.SetActive (false);
		edit.gameObject.SetActive (true);
	}

	public void switchToPlay(){
		mainMenu.gameObject.SetActive (false);
		play.gameObject.SetActive (true);
	}

	public void cancelEdit(){
		mainMenu.gameObject.SetActive (true);
		edit.gameObject.SetActive (false);
	}

	public void cancelAdd(){
		edit.gameObject.SetActive (true);
		addGame.gameObject.SetActive (false);
	}

	public void cancelPlay(){
		mainMenu.gameObject.SetActive (true);
		play.gameObject.SetActive (false);
	}

	public void LoadEdit(){
		//Check if value is selected
		if (!projects.captionText.text.Equals(string.Empty)) {
			super.setProjectName (projects.captionText.text);
			super.setScene ("Edit");
			super.LoadNextScene ();
		}

	}

	public void startGame(){
		// Clearing first keeps a repeated Start press from appending a second copy of every item.
		pool.Clear();
		myPool.Clear();
		//Check if value is selected
		if (!games.captionText.text.Equals(string.Empty)) {
			players.ClearOptions ();
			if (!loadAllItems (games.captionText.text)) {
				return;
			}

			//Populate old player list
			string[] projectsArray = Directory.GetDirectories ("Assets/Games/" + games.captionText.text + "/Players");
			string parentPath = "Assets/Games/" + games.captionText.text + "/Players";

			for (int i = 0; i < projectsArray.Length; i ++) {
				//Remove parent path from player directories
				projectsArray [i] = projectsArray [i].Substring (parentPath.Length+1, projectsArray [i].Length - (parentPath.Length+1));
			}

			List<string> projectsList = new List <string>(projectsArray);
			players.AddOptions (projectsList);

			//Enter name or old player
			userNamePanel.SetActive(true);
			super.setGameName (games.captionText.text);
		}
	}

	//Loads all items from items and questions; false when they are out of line
	private bool loadAllItems(string gameName){
		string[] lines = File.ReadAllLines("Assets/Games/" + gameName + "/Questions.txt");
		string[] lines2 = File.ReadAllLines("Assets/Games/" + gameName + "/Items.txt");
		string[] lines3 = File.ReadAllLines("Assets/Games/" + gameName + "/Scale.txt");

		// Questions.txt holds one row per field (question, correct, three wrong answers), with one
		// '|'-separated column per item. Every row must have at least as many columns as row 0, or
		// the indexing below throws.
		string[] Q = lines[0].Split ('|');
		string[] correct = lines[1].Split ('|');
		string[] wrong1 = lines[2].Split ('|');
		string[] wrong2 = lines[3].Split ('|');
		string[] wrong3 = lines[4].Split ('|');

		// Items.txt rows 0 and 1 repeat the question and correct answer so they can be checked
		// column by column against Questions.txt. Rows 2 to 11 hold the per-item statistics in the
		// order they are parsed below.
		string[] _Q = lines2[0].Split ('|');
		string[] _correct = lines2[1].Split ('|');
		string[] Xj = lines2[2].Split ('|');
		string[] UijA1 = lines2[3].Split ('|');
		string[] UijA2 = lines2[4].Split ('|');
		string[] UijB1 = lines2[5].Split ('|');
		string[] UijB2 = lines2[6].Split ('|');
		string[] UijC1 = lines2[7].Split ('|');
		string[] UijC2 = lines2[8].Split ('|');
		string[] DiCB = lines2[9].Split ('|');
		string[] DiBA = lines2[10].Split ('|');
		string[] DiCA = lines2[11].Split ('|');

		//Create a new item
		for (int i = 0; i < Q.Length; i ++) {
			Item item = new Item ();

			//Check in line
			if (!Q[i].Equals(_Q[i]) || !correct[i].Equals(_correct[i])) {
				errorWindow.transform.Find ("Text").GetComponent<Text> ().text = "Big Problem: Questions not in line with item questions!";
				errorWindow.SetActive (true);
				return false;
			}

			item.question = new Question (Q[i], correct[i], wrong1[i], wrong2[i], wrong3[i]);
			item.correctAnsProb = float.Parse (Xj [i]);

			item.correctAnsAProb = float.Parse (UijA1 [i]);
			item.incorrectAnsAProb = float.Parse (UijA2 [i]);

			item.correctAnsBProb = float.Parse (UijB1 [i]);
			item.incorrectAnsBProb = float.Parse (UijB2 [i]);

			item.correctAnsCProb = float.Parse (UijC1 [i]);
			item.incorrectAnsCProb = float.Parse (UijC2 [i]);

			item.DiCB = float.Parse (DiCB [i]);
			item.DiBA = float.Parse (DiBA [i]);
			item.DiCA = float.Parse (DiCA [i]);

			//Add item to pool
			pool.Add (item);
		}
		// The shared pool is set only after every column has passed the check above.
		SuperScript.pool = pool;

		//Scaling factors
		super.LB_BC = float.Parse (lines3 [3]);
		super.UB_CB = float.Parse (lines3 [4]);

		super.LB_AB = float.Parse (lines3 [5]);
		super.UB_BA = float.Parse (lines3 [6]);

		super.LB_AC = float.Parse (lines3 [7]);
		super.UB_CA = float.Parse (lines3 [8]);
		return true;
	}

	public void playGame(){
		string userName = string.Empty;

		//Check if using old player
		if (oldPlayerPanel.activeSelf) {
			if (players.captionText.text != string.Empty) {
				userName = players.captionText.text;
			} else {
				//Error
				errorWindow.transform.Find("Text").GetComponent<Text>().text = "Please choose a user name or enter a new one if you are a new player.";
				errorWindow.SetActive (true);
				return;
			}
		} else {
			userName = newUserName.text;
		}

		// The profile data must be loaded before the scene switch, because startPlaying follows
		// immediately; items out of line with the questions keep the menu open.
		if (!loadUserData (userName)) {
			return;
		}

		//Change scene and play
		super.setScene ("Pipes");
		super.startPlaying ();
	}

	//Loads the new users data; false when the player's items are out of line with the questions
	public bool loadUserData(string userName){
		// A load that stopped at an error earlier must not leave its items in the pool.
		myPool.Clear();
		string myItemsPath = "Assets/Games/" + games.captionText.text + "/Players/" + userName + "/MyItems.txt";
		string[] itemLines = File.ReadAllLines("Assets/Games/" + games.captionText.text + "/Questions.txt");

		string[] itemQ = itemLines[0].Split ('|');
		string[] itemCorrect = itemLines[1].Split ('|');
		string[] itemWrong1 = itemLines[2].Split ('|');
		string[] itemWrong2 = itemLines[3].Split ('|');
		string[] itemWrong3 = itemLines[4].Split ('|');

		string[] lines = File.ReadAllLines(myItemsPath);

		string[] Q = lines[0].Split ('|');
		string[] correct = lines[1].Split ('|');

		string[] Xj = lines[2].Split ('|');
		string[] UijA1 = lines[3].Split ('|');
		string[] UijA2 = lines[4].Split ('|');
		string[] UijB1 = lines[5].Split ('|');
		string[] UijB2 = lines[6].Split ('|');
		string[] UijC1 = lines[7].Split ('|');
		string[] UijC2 = lines[8].Split ('|');
		string[] DiCB = lines[9].Split ('|');
		string[] DiBA = lines[10].Split ('|');
		string[] DiCA = lines[11].Split ('|');
		string[] Iij = lines[12].Split ('|');
		string[] Uij_CB = lines[13].Split ('|');
		string[] Uij_BA = lines[14].Split ('|');
		string[] Uij_CA = lines[15].Split ('|');
		string[] UijA = lines[16].Split ('|');

		// Rows 0 and 1 of MyItems.txt give the question text. The full answer set is looked up in
		// Questions.txt by matching that text.
		for (int i = 0; i < Q.Length; i++) {
			Question q = new Question ();

			for (int j = 0; j < itemQ.Length; j++) {
				if (itemQ [j].Equals (Q [i])) {
					q = new Question (itemQ [j], itemCorrect [j], itemWrong1 [j], itemWrong2 [j], itemWrong3 [j]);
					break;
				}
				else if (j == itemQ.Length-1){
					errorWindow.transform.Find ("Text").GetComponent<Text> ().text = "Big Problem: Questions not in line with item pool questions!";
					errorWindow.SetActive (true);
					return false;
				}
			}

			Item item = new Item (q.question, q.correct, q.wrong1, q.wrong2, q.wrong3,
				float.Parse(Xj[i]), float.Parse(UijA1[i]), float.Parse(UijA2[i]), float.Parse(UijB1[i]), float.Parse(UijB2[i]),
				float.Parse(UijC1[i]), float.Parse(UijC2[i]), float.Parse(DiCB[i]), float.Parse(DiBA[i]), float.Parse(DiCA[i]),
				float.Parse(Iij[i]), float.Parse(Uij_CB[i]), float.Parse(Uij_BA[i]), float.Parse(Uij_CA[i]), float.Parse(UijA[i]));

			myPool.Add (item);
		}

		//Load player data as well
		string userDataPath = "Assets/Games/" + games.captionText.text + "/Players/" + userName + "/PlayerProfile.txt";
		string[] userDataLines = File.ReadAllLines (userDataPath);

		// Field order must match what saveUserName writes. Lines 8 and 9 are parsed as int and the
		// rest after line 1 as float.
		SuperScript.player = new Player (userDataLines [0], userDataLines [1], float.Parse (userDataLines [2]), float.Parse (userDataLines [3]),
			float.Parse (userDataLines [4]), float.Parse (userDataLines [5]), float.Parse (userDataLines [6]), float.Parse (userDataLines [7]),
			int.Parse (userDataLines [8]), int.Parse (userDataLines [9]), float.Parse (userDataLines [10]));

		SuperScript.myPool = myPool;
		return true;
	}

	public void saveUserName(){
		//Check if the user name is empty
		if (newUserName.text == string.Empty) {
			errorWindow.transform.Find("Text").GetComponent<Text>().text = "The username cannot be empty!";
			errorWindow.SetActive(true);
			return;
		} else {
			//Check in the user name already exists
			foreach (Dropdown.OptionData p in players.options) {
				if (p.text == newUserName.text) {
					errorWindow.transform.Find("Text").GetComponent<Text>().text = "The username already exists. Please choose a different username.";
					errorWindow.SetActive(true);
					return;
				}
			}
		}

		//Sort a copy by correct answer probability; pool keeps the column order of Items.txt
		List<Item> sortedPool = new List<Item> (pool);
		sortedPool.Sort((x, y) => x.correctAnsProb.CompareTo(y.correctAnsProb));

		//Create new player directory
		System.IO.Directory.CreateDirectory ("Assets/Games/" + games.captionText.text + "/Players/" + newUserName.text);

		//Create LoggingDataFile and Add in User name
		System.IO.File.WriteAllText ("Assets/Games/" + games.captionText.text + "/Players/" + newUserName.text + "/LoggingData.txt", (Environment.NewLine + newUserName.text + Environment.NewLine) );

		// PlayerProfile.txt has 11 lines, in the order loadUserData passes them to the Player
		// constructor: name, a level letter, three floats, three more floats, two ints, and the
		// pool median correct-answer probability.
		System.IO.File.WriteAllText ("Assets/Games/" + games.captionText.text + "/Players/" + newUserName.text + "/PlayerProfile.txt",
			newUserName.text + Environment.NewLine + "B" 
			+ Environment.NewLine + 0.5f
			+ Environment.NewLine + 0.5f
			+ Environment.NewLine + 0.5f + Environment.NewLine + 1 + Environment.NewLine + 1 + Environment.NewLine + 1 + Environment.NewLine + 0 + Environment.NewLine 
			+ 0 + Environment.NewLine + sortedPool[(int)(0.5f*sortedPool.Count)].correctAnsProb);

		//Create MyItemsFile
		createItemsFile(newUserName.text);

		//Open success window
		successWindow.SetActive(true);
	}

	public void createItemsFile(string userName){
		string path = "Assets/Games/" + games.captionText.text + "/Players/" + userName + "/MyItems.txt";

		// This writes the derived values into the shared Item objects, so pool itself now carries
		// this player's Iij and Uij values, in the column order of Items.txt.
		List<Item> sortedPool = new List<Item> (pool);
		sortedPool.Sort((x, y) => x.correctAnsProb.CompareTo(y.correctAnsProb));
		foreach (Item item in pool) {
			// Xij is the distance from the median item's correct-answer probability. The median
			// index is (int)(0.5f*Count) of the sorted copy, so with 7 items it is index 3.
			float Xij = Math.Abs(item.correctAnsProb - sortedPool[(int)(0.5f*sortedPool.Count)].correctAnsProb);
			// The small epsilon keeps the division finite when Xij is 0. The median item itself
			// gets DiCB * 10^7 instead of a division by zero.
			float Uij_CB = item.DiCB/(Xij+0.0000001f);
			float Uij_BA = item.DiBA/(Xij+0.0000001f);
			float Uij_CA = item.DiCA/(Xij+0.0000001f);
			float Uij_A = item.incorrectAnsAProb/(Xij+0.0000001f);

			item.Iij = Xij;
			item.Uij_CB = Uij_CB;
			item.Uij_BA = Uij_BA;
			item.Uij_CA = Uij_CA;
			item.UijA = Uij_A;
		}

		printItemsFile (path);
	}

	private void printItemsFile(string path){
		string Iij = string.Empty;
		string Uij_CB = string.Empty;
		string Uij_BA = string.Empty;
		string Uij_CA = string.Empty;
		string UijA_ = string.Empty;

		for (int i = 0; i < pool.Count; i++) {
			// The first value has no leading '|', so each row splits back into one entry per item.
			if (i == 0) {
				Iij = Iij + pool [i].Iij.ToString ();
				Uij_CB = Uij_CB + pool [i].Uij_CB.ToString ();
				Uij_BA = Uij_BA + pool [i].Uij_BA.ToString ();
				Uij_CA = Uij_CA + pool [i].Uij_CA.ToString ();
				UijA_ = UijA_ + pool [i].UijA.ToString ();
			} else {
				Iij = Iij + "|" + pool [i].Iij.ToString ();
				Uij_CB = Uij_CB + "|" + pool [i].Uij_CB.ToString ();
				Uij_BA = Uij_BA + "|" + pool [i].Uij_BA.ToString ();
				Uij_CA = Uij_CA + "|" + pool [i].Uij_CA.ToString ();
				UijA_ = UijA_ + "|" + pool [i].UijA.ToString ();
			}
		}

		// MyItems.txt is Items.txt (rows 0 to 11) with five rows appended (12 to 16). loadUserData
		// reads them back in exactly this order.
		File.Copy ("Assets/Games/" + games.captionText.text + "/Items.txt", path, true);
		File.AppendAllText (path, (Environment.NewLine + Iij + Environment.NewLine + Uij_CB + Environment.NewLine + Uij_BA + Environment.NewLine + Uij_CA + Environment.NewLine + UijA_));
	}

	public void switchToAdd(){
		edit.gameObject.SetActive (false);
		addGame.gameObject.SetActive (true);
	}

	public void quit(){
		Application.Quit ();
	}
}
