/*
 * Drives the review of one calibration student's answers as a paged series of question cards,
 * tracking the visible card by index. Start creates one card per recorded answer and shows the
 * first. next and back page through the cards; paging past the last card computes a percentage
 * score, stores it on the student and shows the score panel. Cards report each answer change
 * through correctAnswer and incorrectAnswer, which update answersCorrect, and saveAnswers encodes
 * the cards' flags as a string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

public class CalibStudentScript : MonoBehaviour
{
    public GameObject studentAnswerPrefab;
    public GameObject finalScorePanel;

    public CaliberationStudent calibStudent;
    public List<Question> questions;
    private EditorMaster editorMaster;
    
    public List<GameObject> studentAnswerGameObjs;
    private int questionIndex;
    public float score;
    public bool scoreComputed;
    // Start is called before the first frame update
    void Start()
    {
        editorMaster = GameObject.Find("EditorMaster").GetComponent<EditorMaster>();
        // Question text is taken by index, so EditorMaster's questions needs at least as many
        // entries as the student has answers.
        questions = editorMaster.questions;

        studentAnswerGameObjs = new List<GameObject>();

        // Cards are created hidden and get their fields before their Start runs on first
        // activation; index 0 is shown afterwards, so a student with no answers makes Start throw.
        for (int i = 0; i < calibStudent.answersCorrect.Count; i++){
            GameObject _studentAnswer = Instantiate(studentAnswerPrefab);
            _studentAnswer.transform.SetParent(this.gameObject.transform);
            _studentAnswer.GetComponent<RectTransform>().offsetMin = new Vector2(0f, 0f);
            _studentAnswer.GetComponent<RectTransform>().offsetMax = new Vector2(0f, -54f);
            // Moves each card to child position 2, ahead of the cards created before it, which
            // shift down; only one card is active at a time.
            _studentAnswer.transform.SetSiblingIndex(2);
            _studentAnswer.GetComponent<CalibStudentAnswer>().questionTitle = "Question " + (i + 1);
            _studentAnswer.GetComponent<CalibStudentAnswer>().questionText = questions[i].question;
            _studentAnswer.GetComponent<CalibStudentAnswer>().correctAnsFlag = calibStudent.answersCorrect[i];
            studentAnswerGameObjs.Add(_studentAnswer);
            _studentAnswer.SetActive(false);
        }

        questionIndex = 0;
        studentAnswerGameObjs[0].SetActive(true);
        gameObject.transform.Find("BackButton").gameObject.SetActive(false);

    }

    public void correctAnswer(string questionTitle){
        
        for (int i = 0; i < questions.Count; i++){
            // Maps a title back to its slot, so "Question 3" matches at i = 2; a title that
            // matches nothing changes no answer.
            if (questionTitle.Equals("Question " + (i + 1))){
                calibStudent.answersCorrect[i] = true;
                break;
            }
        }
    }

    public void incorrectAnswer(string questionTitle){
        
        for (int i = 0; i < questions.Count; i++){
            if (questionTitle.Equals("Question " + (i + 1))){
                calibStudent.answersCorrect[i] = false;
                break;
            }
        }
    }

    public void next(){
        studentAnswerGameObjs[questionIndex].SetActive(false);
        questionIndex += 1;
        // An index equal to the card count means the view is past the last card; the index stays
        // there so back can tell the score panel is showing.
        if (questionIndex == studentAnswerGameObjs.Count){
            computeScore();
            calibStudent.score = score;
            scoreComputed = true;
            finalScorePanel.SetActive(true);
            // Rounded to one decimal place, so 2 of 3 correct, 66.666..., shows as 66.7%.
            finalScorePanel.transform.Find("ScoreTextPanel").transform.Find("Percentage").GetComponent<Text>().text = Math.Round(score, 1).ToString() + "%";
            gameObject.transform.Find("NextButton").gameObject.SetActive(false);
            gameObject.transform.Find("BackButton").gameObject.SetActive(false);
        }
        else{
            if (!gameObject.transform.Find("BackButton").gameObject.activeSelf){
                gameObject.transform.Find("BackButton").gameObject.SetActive(true);
            }
            studentAnswerGameObjs[questionIndex].SetActive(true);
        }
    }

    public void back(){
        // From the score panel the index drops to the last card, and that case hides the panel and
        // restores both buttons; it skips the else branch, since no card sits after the last.
        // Otherwise the card just left, at the new index plus one, is hidden.
        questionIndex -= 1;
        studentAnswerGameObjs[questionIndex].SetActive(true);
        if (questionIndex == 0){
            gameObject.transform.Find("BackButton").gameObject.SetActive(false);
        }
        if (questionIndex == studentAnswerGameObjs.Count - 1){
            finalScorePanel.SetActive(false);
            scoreComputed = false;
            gameObject.transform.Find("NextButton").gameObject.SetActive(true);
            gameObject.transform.Find("BackButton").gameObject.SetActive(true);
        }
        else{
            studentAnswerGameObjs[questionIndex + 1].SetActive(false);
        }
        
    }

    private void computeScore(){
        int correctQuestions = 0;
        foreach (bool x in calibStudent.answersCorrect){
            if (x){
                correctQuestions += 1;
            }
        }
        // Percentage of true entries: 3 of 4 gives 75.
        score = (correctQuestions * 100f) / calibStudent.answersCorrect.Count;
    }

    public void skipToScore(){
        studentAnswerGameObjs[questionIndex].SetActive(false);
        // Pointing at the last card lets next() hide it and step into the score state, whichever
        // card was showing.
        questionIndex = studentAnswerGameObjs.Count - 1;
        next();
    }

    public string saveAnswers(){
        string answersString = string.Empty;
        for (int i = 0; i < studentAnswerGameObjs.Count; i++){
            if (i == studentAnswerGameObjs.Count - 1){
                answersString += studentAnswerGameObjs[i].GetComponent<CalibStudentAnswer>().correctAnsFlag ? "C" : "I";
            }
            else{
                answersString += studentAnswerGameObjs[i].GetComponent<CalibStudentAnswer>().correctAnsFlag ? "C|" : "I|";
            }
        }
        return answersString;
    }
}
