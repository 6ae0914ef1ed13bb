/*
 * One question card in the review of a calibration student's answers. It shows the question text
 * and a title coloured green or red for the stored answer, and its two buttons flip that answer.
 * Each flip is reported by title to the CalibStudentScript on a parent object.
 */
using UnityEngine;
using UnityEngine.UI;

public class CalibStudentAnswer : MonoBehaviour
{
    private EditorMaster editorMaster;
    public string questionTitle;
    public bool correctAnsFlag;
    public string questionText;

    public Button correctAnsButton, incorrectAnsButton;
    // Start is called before the first frame update
    void Start()
    {   
        // The button matching the current answer is disabled, so only the opposite choice can be
        // clicked; the parent sets these fields before the card is first activated, which is when
        // this runs.
        if (correctAnsFlag){
            correctAnsButton.interactable = false;
            gameObject.transform.Find("Question").transform.Find("QuestionTitle").GetComponent<Text>().text = "<color=green>" + questionTitle + "</color>";
        }
        else{
            incorrectAnsButton.interactable = false;
            gameObject.transform.Find("Question").transform.Find("QuestionTitle").GetComponent<Text>().text = "<color=red>" + questionTitle + "</color>";
        }
        editorMaster = GameObject.Find("EditorMaster").GetComponent<EditorMaster>();
        gameObject.transform.Find("Question").transform.Find("Text").GetComponent<Text>().text = questionText;
    }

    public void correctAnswer(){
        // The parent finds the answer slot by this "Question N" title, so the title must keep that
        // exact form.
        gameObject.GetComponentInParent<CalibStudentScript>().correctAnswer(questionTitle);
        gameObject.transform.Find("Question").transform.Find("QuestionTitle").GetComponent<Text>().text = "<color=green>" + questionTitle + "</color>";
        incorrectAnsButton.interactable = true;
        correctAnsButton.interactable = false;
        correctAnsFlag = true;
    }

    public void incorrectAnswer(){
        gameObject.GetComponentInParent<CalibStudentScript>().incorrectAnswer(questionTitle);
        gameObject.transform.Find("Question").transform.Find("QuestionTitle").GetComponent<Text>().text = "<color=red>" + questionTitle + "</color>";
        incorrectAnsButton.interactable = false;
        correctAnsButton.interactable = true;
        correctAnsFlag = false;
    }
}
