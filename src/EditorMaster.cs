/*
 * Drives a three-step editor for one project: questions, then calibration students and their
 * scores, then a grading scale, with each panel opened by the save or skip of the step before it.
 * Start loads any saved Questions.txt and CalibStudents.txt from the project folder. The questions
 * and calibStudents lists are the state every step reads and rewrites, and each student's answer
 * list is kept as long as the question count. The scale step takes two cut-off scores from the
 * score-sorted students or from typed input, derives boundary values from them, writes Scale.txt
 * and hands the data to a spawned CATCalibEngine. deploy then copies the project folder into the
 * games folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class EditorMaster : MonoBehaviour
{
    public Text title;
    public GameObject errorWindow;
    public GameObject deploymentWindow;

    /// <summary>
    /// Read once in Start from the SuperScript object; every file path in this class is built from
    /// Assets/Projects/ plus this name.
    /// </summary>
    private String projectName;
    private SuperScript superScript;

    public GameObject CATCalibEnginePrefab;

    /// <summary>
    /// Rebuilt from the input fields in saveQuestions; its Count sets how many answer slots a newly
    /// added student gets.
    /// </summary>
    public List<Question> questions;
    /// <summary>
    /// Sorted in place by score in calculateScoreStats and determineCutOff and back by title in
    /// saveScale, so its order depends on the last of these to run.
    /// </summary>
    public List<CaliberationStudent> calibStudents;

    //questions
    public Text numOfQuestions;
    public GameObject questionsContentPanel;
    public GameObject questionPrefab;
    public GameObject questionsPanel;
    /// <summary>
    /// One UI panel per question, in display order; its Count is the number of questions on screen,
    /// which can differ from questions until saveQuestions runs.
    /// </summary>
    private List<GameObject> questionGameObjs;

    //students and answers
    public GameObject studentsAnswersPanel;
    public Text numOfStudents;
    public GameObject studentsContentPanel;
    public GameObject studentPrefab;
    /// <summary>
    /// One UI row per student, index-aligned with calibStudents; instantiateStudents relies on both
    /// lists having the same Count.
    /// </summary>
    public List<GameObject> calibStudentGameObjs;

    //scale refinement
    public GameObject scalePanel;
    public Button nextButton;
    public Button backButton;
    public GameObject uniformScale;
    public GameObject averageScale;
    public GameObject extremityScale;
    public GameObject excellenceScale;
    public GameObject underdogScale;
    public GameObject finalPanel;
    public GameObject hardScoresPanel;
    /// <summary>
    /// Score thresholds; in the preset scales cutOffA is never below cutOffB, since it is read from
    /// an earlier position in the descending list.
    /// </summary>
    private float cutOffA;
    private float cutOffB;
    /// <summary>
    /// Score statistics filled by calculateScoreStats and shown on the hard-scores panel.
    /// </summary>
    private float minimum;
    private float maximum;
    private float average;
    private float median;
    public Text cutOffAText;
    public Text cutOffBText;
    public Text cutOffCText;
    /// <summary>
    /// Boundary values derived from the two cut-offs in calculateLRBoundaries; in this class they
    /// are only written to Scale.txt.
    /// </summary>
    private float LB_BC;
    private float UB_CB;
    private float LB_AB;
    private float UB_BA;
    private float LB_AC;
    private float UB_CA;

    /// <summary>
    /// Name of the scale panel on show; nextScale and prevScale step it through a fixed chain, and
    /// determineCutOff and saveScale branch on it.
    /// </summary>
    private String activeScale = "UniformScale";

    // Start is called before the first frame update
    void Start()
    {
        // Requires a GameObject named SuperScript in the scene carrying that component.
        superScript = GameObject.Find("SuperScript").GetComponent<SuperScript>();
        projectName = superScript.getProjectName();
        questionGameObjs = new List<GameObject>();
        calibStudentGameObjs = new List<GameObject>();
        questions = new List<Question>();
        calibStudents = new List<CaliberationStudent>();
        //if questions and students already in file, load them
        if (File.Exists("Assets/Projects/" + projectName + "/" + "Questions.txt"))
        {
            String[] lines = File.ReadAllLines("Assets/Projects/" + projectName + "/" + "Questions.txt");
            // Questions.txt has five lines, question texts, correct answers, then the three
            // wrong-answer sets, each '|'-separated, so entry i of every line forms question i; a
            // file with fewer than five lines throws here.
            String[] q = lines[0].Split('|');
            String[] co = lines[1].Split('|');
            String[] wr1 = lines[2].Split('|');
            String[] wr2 = lines[3].Split('|');
            String[] wr3 = lines[4].Split('|');

            // The first line sets the count, and a later line with fewer entries throws when
            // indexed.
            for (int i = 0; i < q.Length; i++)
            {
                questions.Add(new Question(q[i], co[i], wr1[i], wr2[i], wr3[i]));
            }
            for (int i = 0; i < questions.Count; i++)
            {
                GameObject newQuestion = Instantiate(questionPrefab);
                Text questionTitle = newQuestion.transform.Find("QuestionTitle").transform.Find("Text").GetComponent<Text>();
                // Appends the 1-based index, so the third panel's title gains " 3".
                questionTitle.text += " " + (i + 1);
                newQuestion.transform.Find("QuestionText").GetComponent<InputField>().text = questions[i].question;
                newQuestion.transform.Find("CorrectAnswerText").GetComponent<InputField>().text = questions[i].correct;
                newQuestion.transform.Find("IncorrectAnswer1Text").GetComponent<InputField>().text = questions[i].wrong1;
                newQuestion.transform.Find("IncorrectAnswer2Text").GetComponent<InputField>().text = questions[i].wrong2;
                newQuestion.transform.Find("IncorrectAnswer3Text").GetComponent<InputField>().text = questions[i].wrong3;
                newQuestion.transform.SetParent(questionsContentPanel.transform);
                newQuestion.GetComponent<RectTransform>().sizeDelta = new Vector2(693f, 447f);
                questionGameObjs.Add(newQuestion);
            }
        }
        if (File.Exists("Assets/Projects/" + projectName + "/" + "CalibStudents.txt"))
        {
            String[] lines = File.ReadAllLines("Assets/Projects/" + projectName + "/" + "CalibStudents.txt");
            // Each student record takes six lines, title, answers, score and three blank lines as
            // printStudent writes them, so integer division drops an incomplete trailing record.
            int numOfStudents = (lines.Length / 6);
            for (int i = 0; i < numOfStudents; i++)
            {
                String studentTitle = lines[i * 6];
                String answers = lines[i * 6 + 1];
                // Throws if the third line of a record is not a number.
                float score = float.Parse(lines[i * 6 + 2]);
                // Students loaded here get their UI rows only later, in startStudents.
                calibStudents.Add(new CaliberationStudent(studentTitle, answers, score));
            }
        }
    }

    /// <summary>
    /// Moves to the next step without saving, so the students step works with whatever
    /// calibStudents already holds.
    /// </summary>
    public void skip() {
        if (questionsPanel.activeSelf)
        {
            questionsPanel.SetActive(false);
            startStudents();
            studentsAnswersPanel.SetActive(true);
            changeTitle("Please enter students performance:");
        }
        else if (studentsAnswersPanel.activeSelf)
        {
            // Needs at least one student, since calculateScoreStats reads the first and last
            // sorted scores.
            calculateScoreStats();
            scalePanel.SetActive(true);
            studentsAnswersPanel.SetActive(false);
            changeTitle("Please choose a scale or type in the cut-off scores.");
            backButton.interactable = false;
        }
    }

    public void instantiateQuestions() {
        // Int32.Parse throws on empty or non-numeric text in the count field.
        int num = Int32.Parse(this.numOfQuestions.text);
        // Shrinking removes panels from the end and, with each one, the last answer of every
        // student, keeping answer lists aligned with the remaining questions; going from 5 to 3
        // removes two panels and two answers per student.
        if (num < this.questionGameObjs.Count)
        {
            //destroy
            for (int i = this.questionGameObjs.Count; i > num; i--)
            {
                Destroy(this.questionGameObjs[this.questionGameObjs.Count - 1]);
                this.questionGameObjs.RemoveAt(this.questionGameObjs.Count - 1);

                //update all student question counts to current number of questions
                foreach (CaliberationStudent s in this.calibStudents) {
                    // Keeps a student whose list is already empty from throwing.
                    if (s.answersCorrect.Count > 0)
                    {
                        s.answersCorrect.RemoveAt(s.answersCorrect.Count - 1);
                    }
                }
            }

        }
        else
        {
            //instantiate
            for (int i = this.questionGameObjs.Count; i < num; i++)
            {
                // Growing appends blank panels numbered on from the current count, and every
                // student gains a false answer for each new question.
                GameObject newQuestion = Instantiate(this.questionPrefab);
                Text questionTitle = newQuestion.transform.Find("QuestionTitle").transform.Find("Text").GetComponent<Text>();
                questionTitle.text += " " + (i + 1);
                newQuestion.transform.SetParent(this.questionsContentPanel.transform);
                newQuestion.GetComponent<RectTransform>().sizeDelta = new Vector2(693f, 447f);
                this.questionGameObjs.Add(newQuestion);

                //update all student question counts to current number of questions
                foreach (CaliberationStudent s in this.calibStudents) {
                    s.answersCorrect.Add(false);
                }
            }
        }
    }

    public void instantiateStudents() {
        // Int32.Parse throws on empty or non-numeric text in the count field.
        int num = Int32.Parse(this.numOfStudents.text);
        if (num < this.calibStudentGameObjs.Count)
        {
            //destroy
            for (int i = this.calibStudentGameObjs.Count; i > num; i--)
            {
                Destroy(this.calibStudentGameObjs[this.calibStudentGameObjs.Count - 1]);
                this.calibStudentGameObjs.RemoveAt(this.calibStudentGameObjs.Count - 1);
                // Removes the student data along with its row so both lists keep the same length.
                this.calibStudents.RemoveAt(this.calibStudents.Count - 1);
            }

        }
        else
        {
            //instantiate
            for (int i = this.calibStudentGameObjs.Count; i < num; i++)
            {
                GameObject newCalibStudent = Instantiate(this.studentPrefab);
                Text studentTitle = newCalibStudent.transform.Find("StudentTitle").transform.Find("TextPanel").transform.Find("Text").GetComponent<Text>();
                studentTitle.text += " " + (i + 1);

                // New students start with every answer false, one per question in questions, which
                // reflects the last save or load rather than unsaved panels.
                this.calibStudents.Add(new CaliberationStudent("Student " + (i + 1), this.questions.Count));
                // Indexing by i relies on calibStudents having held exactly i entries before the
                // Add above, that is, on the two lists being aligned.
                newCalibStudent.GetComponent<CalibStudentScript>().calibStudent = this.calibStudents[i];

                newCalibStudent.transform.SetParent(this.studentsContentPanel.transform);
                this.calibStudentGameObjs.Add(newCalibStudent);
            }
        }
    }

    /// <summary>
    /// Checks every field first and stops at the first empty one, showing the error window and
    /// leaving the file and lists untouched.
    /// </summary>
    public void saveQuestions() {
        //look at all questions and make sure each one has a question, correct answer, and three incorrect answers
        foreach (GameObject question in this.questionGameObjs)
        {
            // Reads the InputField's child Text, the text it displays, rather than the
            // InputField's own value.
            if (question.transform.Find("QuestionText").transform.Find("Text").GetComponent<Text>().text.Equals(String.Empty))
            {
                this.errorWindow.transform.Find("Text").GetComponent<Text>().text = "Please don't leave any fields empty";
                this.errorWindow.SetActive(true);
                return;
            }
            if (question.transform.Find("CorrectAnswerText").transform.Find("Text").GetComponent<Text>().text.Equals(String.Empty))
            {
                this.errorWindow.transform.Find("Text").GetComponent<Text>().text = "Please don't leave any fields empty";
                this.errorWindow.SetActive(true);
                return;
            }
            if (question.transform.Find("IncorrectAnswer1Text").transform.Find("Text").GetComponent<Text>().text.Equals(String.Empty))
            {
                this.errorWindow.transform.Find("Text").GetComponent<Text>().text = "Please don't leave any fields empty";
                this.errorWindow.SetActive(true);
                return;
            }
            if (question.transform.Find("IncorrectAnswer2Text").transform.Find("Text").GetComponent<Text>().text.Equals(String.Empty))
            {
                this.errorWindow.transform.Find("Text").GetComponent<Text>().text = "Please don't leave any fields empty";
                this.errorWindow.SetActive(true);
                return;
            }
            if (question.transform.Find("IncorrectAnswer3Text").transform.Find("Text").GetComponent<Text>().text.Equals(String.Empty))
            {
                this.errorWindow.transform.Find("Text").GetComponent<Text>().text = "Please don't leave any fields empty";
                this.errorWindow.SetActive(true);
                return;
            }
        }

        //delete the questions file and update the question local questions list
        if (File.Exists("Assests/Projects/" + projectName + "/Questions.txt")) {
            File.Delete("Assests/Projects/" + projectName + "/Questions.txt");
        }
        // Rebuilt from the panels below, so its order and count then match questionGameObjs.
        this.questions.Clear();

        
        String q = String.Empty;
        String co = String.Empty;
        String wr1 = String.Empty;
        String wr2 = String.Empty;
        String wr3 = String.Empty;

        //take the questions and answers and add it to the new/blank questions file
        for (int i = 0; i < this.questionGameObjs.Count; i++)
        {
            String question = this.questionGameObjs[i].transform.Find("QuestionText").transform.Find("Text").GetComponent<Text>().text;
            // Newlines become spaces because each field type occupies one line of Questions.txt; a
            // newline would split a field across lines when Start reads it back.
            question = question.Replace(Environment.NewLine, " ");

            String correct = this.questionGameObjs[i].transform.Find("CorrectAnswerText").transform.Find("Text").GetComponent<Text>().text;
            correct = correct.Replace(Environment.NewLine, " ");


            String wrong1 = this.questionGameObjs[i].transform.Find("IncorrectAnswer1Text").transform.Find("Text").GetComponent<Text>().text;
            wrong1 = wrong1.Replace(Environment.NewLine, " ");

            String wrong2 = this.questionGameObjs[i].transform.Find("IncorrectAnswer2Text").transform.Find("Text").GetComponent<Text>().text;
            wrong2 = wrong2.Replace(Environment.NewLine, " ");

            String wrong3 = this.questionGameObjs[i].transform.Find("IncorrectAnswer3Text").transform.Find("Text").GetComponent<Text>().text;
            wrong3 = wrong3.Replace(Environment.NewLine, " ");

            this.questions.Add(new Question(question, correct, wrong1, wrong2, wrong3));
            // The last entry gets no trailing '|', so three questions give "a|b|c", which splits
            // back into exactly three entries.
            if (i == this.questionGameObjs.Count - 1)
            {
                q += question;
                co += correct;
                wr1 += wrong1;
                wr2 += wrong2;
                wr3 += wrong3;
            }
            else
            {
                q += question + "|";
                co += correct + "|";
                wr1 += wrong1 + "|";
                wr2 += wrong2 + "|";
                wr3 += wrong3 + "|";
            }
        }


        // Overwrites the file with the five-line layout that Start reads.
        File.WriteAllText("Assets/Projects/" + projectName + "/" + "Questions.txt",
                    q + Environment.NewLine
                    + co + Environment.NewLine
                    + wr1 + Environment.NewLine
                    + wr2 + Environment.NewLine
                    + wr3);

        //close questions and start students
        questionsPanel.SetActive(false);
        // Builds rows for students already in calibStudents, such as those loaded from
        // CalibStudents.txt, before the panel is shown.
        startStudents();
        studentsAnswersPanel.SetActive(true);
        changeTitle("Please enter students performance:");
    }

    /// <summary>
    /// Creates one row per existing student and links it to that student object, so rows and data
    /// start aligned for instantiateStudents to extend or trim from the end.
    /// </summary>
    private void startStudents() {
        for (int i = 0; i < this.calibStudents.Count; i++)
        {
            GameObject newCalibStudent = Instantiate(this.studentPrefab);
            Text studentTitle = newCalibStudent.transform.Find("StudentTitle").transform.Find("TextPanel").transform.Find("Text").GetComponent<Text>();
            studentTitle.text += " " + (i + 1);
            newCalibStudent.GetComponent<CalibStudentScript>().calibStudent = this.calibStudents[i];
            newCalibStudent.transform.SetParent(this.studentsContentPanel.transform);
            this.calibStudentGameObjs.Add(newCalibStudent);
        }
    }

    /// <summary>
    /// Blocks saving until every row reports a computed score, then writes all students and moves
    /// on to the scale step.
    /// </summary>
    public void saveStudentAnswers() {
        //check for scores to have been computed
        foreach (GameObject studenAnswer in this.calibStudentGameObjs)
        {
            if (!studenAnswer.GetComponent<CalibStudentScript>().scoreComputed)
            {
                this.errorWindow.transform.Find("Text").GetComponent<Text>().text = "Please make sure all the student scores are displayed";
                this.errorWindow.SetActive(true);
                return;
            }

        }
        for (int i = 0; i < this.calibStudentGameObjs.Count; i++)
        {
            // Row i is saved under the title Student i+1, with the answer string its own
            // saveAnswers builds.
            String studentAnswers = this.calibStudentGameObjs[i].GetComponent<CalibStudentScript>().saveAnswers();
            String score = this.calibStudentGameObjs[i].GetComponent<CalibStudentScript>().score.ToString();
            this.printStudent("Student" + (i + 1), studentAnswers, score);
        }

        //calculate scoring stats including median, min, max, average
        calculateScoreStats();

        //close students and start scales
        scalePanel.SetActive(true);
        studentsAnswersPanel.SetActive(false);
        changeTitle("Please choose a scale or type in the cut-off scores.");
        backButton.interactable = false;

    }

    /// <summary>
    /// A record titled Student1 overwrites the file and any other title appends, so Student1 must
    /// be written first; each record is title, answers, score and three empty lines, six lines in
    /// all.
    /// </summary>
    private void printStudent(String studentTitle, String studentAnswers, String score) {
        if (studentTitle.Equals("Student1"))
        {
            File.WriteAllText("Assets/Projects/" + projectName + "/" + "CalibStudents.txt",
                studentTitle + Environment.NewLine
                + studentAnswers + Environment.NewLine
                + score + Environment.NewLine + Environment.NewLine + Environment.NewLine + Environment.NewLine);
        }
        else
        {
            File.AppendAllText("Assets/Projects/" + projectName + "/" + "CalibStudents.txt",
                studentTitle + Environment.NewLine
                + studentAnswers + Environment.NewLine
                + score + Environment.NewLine + Environment.NewLine + Environment.NewLine + Environment.NewLine);
        }
    }

    /// <summary>
    /// Sorting uses CompareTo, so scores run highest first and the minimum is the last element.
    /// </summary>
    private void calculateScoreStats() {
        float[] scores =  new float[calibStudents.Count];
        int i = 0;
        calibStudents.Sort();
        foreach (CaliberationStudent s in calibStudents)
        {
            scores[i] = s.score;
            i++;
        }
        // Takes the element at rank round(n/2), midpoints rounded up, counted from the top: 5
        // students give round(2.5)=3, index 2; 4 students give index 1, the higher of the two
        // middle scores.
        this.median = scores[(int)Math.Round(0.50f * calibStudents.Count, MidpointRounding.AwayFromZero) - 1];
        this.minimum = scores[calibStudents.Count - 1];
        this.maximum = scores[0];
        float sum = 0;
        int size = calibStudents.Count;
        for (i =  0; i < scores.Length; i++)
        {
            sum += scores[i];
        }
        this.average = sum / size;
        // Shown values are rounded to two decimals with a percent sign, while the fields keep full
        // precision.
        this.hardScoresPanel.transform.Find("ScoreStats").transform.Find("Minimum").transform.Find("Text").GetComponent<Text>().text = Math.Round(this.minimum, 2) + "%";
        this.hardScoresPanel.transform.Find("ScoreStats").transform.Find("Maximum").transform.Find("Text").GetComponent<Text>().text = Math.Round(this.maximum, 2) + "%";
        this.hardScoresPanel.transform.Find("ScoreStats").transform.Find("Average").transform.Find("Text").GetComponent<Text>().text = Math.Round(this.average, 2) + "%";
        this.hardScoresPanel.transform.Find("ScoreStats").transform.Find("Median").transform.Find("Text").GetComponent<Text>().text = Math.Round(this.median, 2) + "%";
    }
    /// <summary>
    /// Scales run Uniform, Average, Extremity, Underdog, Excellence, then HardScores; back is
    /// disabled at the first and next at the last, and a call on HardScores matches no case.
    /// </summary>
    public void nextScale() {
        switch (activeScale)
        {
            case "UniformScale":
                this.activeScale = "AverageScale";
                this.uniformScale.SetActive(false);
                this.averageScale.SetActive(true);
                this.backButton.interactable = true;
                break;
            case "AverageScale":
                this.activeScale = "ExtremityScale";
                this.averageScale.SetActive(false);
                this.extremityScale.SetActive(true);
                break;
            case "ExtremityScale":
                this.activeScale = "UnderdogScale";
                this.extremityScale.SetActive(false);
                this.underdogScale.SetActive(true);
                break;
            case "UnderdogScale":
                this.activeScale = "ExcellenceScale";
                this.underdogScale.SetActive(false);
                this.excellenceScale.SetActive(true);
                break;
            case "ExcellenceScale":
                this.activeScale = "HardScores";
                this.excellenceScale.SetActive(false);
                this.hardScoresPanel.SetActive(true);
                this.nextButton.interactable = false;
                break;
        }
    }

    /// <summary>
    /// Mirror of nextScale; on UniformScale no case matches, so nothing changes.
    /// </summary>
    public void prevScale() {
        switch (activeScale)
        {
            case "AverageScale":
                this.activeScale = "UniformScale";
                this.averageScale.SetActive(false);
                this.uniformScale.SetActive(true);
                this.backButton.interactable = false;
                break;
            case "ExtremityScale":
                this.activeScale = "AverageScale";
                this.extremityScale.SetActive(false);
                this.averageScale.SetActive(true);
                break;
            case "UnderdogScale":
                this.activeScale = "ExtremityScale";
                this.underdogScale.SetActive(false);
                this.extremityScale.SetActive(true);
                break;
            case "ExcellenceScale":
                this.activeScale = "UnderdogScale";
                this.underdogScale.SetActive(true);
                this.excellenceScale.SetActive(false);
                break;
            case "HardScores":
                this.activeScale = "ExcellenceScale";
                this.excellenceScale.SetActive(true);
                this.hardScoresPanel.SetActive(false);
                this.nextButton.interactable = true;
                break;
        }
    }

    /// <summary>
    /// Sorts students highest score first and picks two by rank, the active scale fixing what
    /// fraction of the class sits at or above each cut-off.
    /// </summary>
    public void determineCutOff() {
        this.calibStudents.Sort();
        // Each size is fraction times student count, rounded with midpoints away from zero; with
        // 12 students Uniform gives 4 and 8, Average 3 and 9, Excellence 2 and 6, Extremity 5 and
        // 7, Underdog 6 and 10.
        int cutOffASufficientSize = (int)Math.Round(0.33333334f * calibStudents.Count, MidpointRounding.AwayFromZero);
        int cutOffBSufficientSize = (int)Math.Round(0.6666667f * calibStudents.Count, MidpointRounding.AwayFromZero);
        int cutOffAAverageSize = (int)Math.Round(0.25f * calibStudents.Count, MidpointRounding.AwayFromZero);
        int cutOffBAverageSize = (int)Math.Round(0.75f * calibStudents.Count, MidpointRounding.AwayFromZero);
        int cutOffAExcellenceSize = (int)Math.Round(0.16666667f * calibStudents.Count, MidpointRounding.AwayFromZero);
        int cutOffBExcellenceSize = (int)Math.Round(0.5f * calibStudents.Count, MidpointRounding.AwayFromZero);
        int cutOffAExtremitySize = (int)Math.Round(0.41666666f * calibStudents.Count, MidpointRounding.AwayFromZero);
        int cutOffBExtremitySize = (int)Math.Round(0.5833333f * calibStudents.Count, MidpointRounding.AwayFromZero);
        int cutOffAUnderdogSize = (int)Math.Round(0.5f * calibStudents.Count, MidpointRounding.AwayFromZero);
        int cutOffBUnderdogSize = (int)Math.Round(0.8333333f * calibStudents.Count, MidpointRounding.AwayFromZero);

        // Size k selects the k-th highest score at index k-1, so with 12 students on the uniform
        // scale cutOffA is the 4th highest score and cutOffB the 8th; with HardScores active no
        // case matches and earlier values stay.
        switch (activeScale)
        {
            case "UniformScale":
                this.cutOffA = this.calibStudents[cutOffASufficientSize - 1].score;
                this.cutOffB = this.calibStudents[cutOffBSufficientSize - 1].score;
                break;
            case "AverageScale":
                this.cutOffA = this.calibStudents[cutOffAAverageSize - 1].score;
                this.cutOffB = this.calibStudents[cutOffBAverageSize - 1].score;
                break;
            case "ExcellenceScale":
                this.cutOffA = this.calibStudents[cutOffAExcellenceSize - 1].score;
                this.cutOffB = this.calibStudents[cutOffBExcellenceSize - 1].score;
                break;
            case "UnderdogScale":
                this.cutOffA = this.calibStudents[cutOffAUnderdogSize - 1].score;
                this.cutOffB = this.calibStudents[cutOffBUnderdogSize - 1].score;
                break;
            case "ExtremityScale":
                this.cutOffA = this.calibStudents[cutOffAExtremitySize - 1].score;
                this.cutOffB = this.calibStudents[cutOffBExtremitySize - 1].score;
                break;
        }
        this.cutOffAText.text = this.cutOffA + "%";
        this.cutOffBText.text = this.cutOffB + "%";
        this.cutOffCText.text = this.cutOffB + "%";
        this.finalPanel.SetActive(true);
    }

    /// <summary>
    /// For HardScores the cut-offs come from the typed fields; for any other scale they are
    /// whatever determineCutOff last set, so that must run first.
    /// </summary>
    public void saveScale() {
        //save cutOff A, B, and activeScale in project
        if (activeScale == "HardScores")
        {
            // float.Parse throws on empty or non-numeric input.
            this.cutOffA = float.Parse(this.hardScoresPanel.transform.Find("CutOffA").transform.Find("ScorePanel").transform.Find("InputField").transform.Find("Text").GetComponent<Text>().text);
            this.cutOffB = float.Parse(this.hardScoresPanel.transform.Find("CutOffB").transform.Find("ScorePanel").transform.Find("InputField").transform.Find("Text").GetComponent<Text>().text);
        }

        // Boundaries are computed once the cut-offs are final and before they are written.
        this.calculateLRBoundaries();

        // Nine lines: scale name, cutOffA, cutOffB, then LB_BC, UB_CB, LB_AB, UB_BA, LB_AC, UB_CA.
        File.WriteAllText("Assets/Projects/" + projectName + "/" + "Scale.txt",
        activeScale + Environment.NewLine
        + cutOffA + Environment.NewLine
        + cutOffB + Environment.NewLine
        + LB_BC + Environment.NewLine
        + UB_CB + Environment.NewLine
        + LB_AB + Environment.NewLine
        + UB_BA + Environment.NewLine
        + LB_AC + Environment.NewLine
        + UB_CA + Environment.NewLine);

        //start caliberation simulation(copy) and pass in students and questions and cutOffs
        GameObject calibEngineCopy = Instantiate(this.CATCalibEnginePrefab);
        // Restores title order after the score sorts, with length compared first so Student 10
        // follows Student 9.
        this.calibStudents.Sort(CaliberationStudent.CompareStudentTitles);
        // The engine gets this class's own list objects, not copies, so changes on either side are
        // shared; it also gets a reference back to this GameObject.
        calibEngineCopy.GetComponent<CATCalibEngine>().calibStudents = this.calibStudents;
        calibEngineCopy.GetComponent<CATCalibEngine>().questions = this.questions;
        calibEngineCopy.GetComponent<CATCalibEngine>().cutOffA = this.cutOffA;
        calibEngineCopy.GetComponent<CATCalibEngine>().cutOffB = this.cutOffB;
        calibEngineCopy.GetComponent<CATCalibEngine>().projName = this.projectName;
        calibEngineCopy.GetComponent<CATCalibEngine>().editorMaster = gameObject;

        
    }

    /// <summary>
    /// Turns the two cut-offs into six boundary values using an agreement level alpha of 0.9, with
    /// zone lengths taken from points spaced half the cut-off gap apart.
    /// </summary>
    private void calculateLRBoundaries() {
        /*
         * Levels for each scale
         * ------ cutOffA -------------
         * ------ (cutOffA + cutoffB)/2 ------ (based on the midpoint of the sa and sb)
         * ------ cutOffB -------------
         * 
         * where (sa  - sb) / 2 is the buffer range, and
         * sb - (sa-sb)/2 and sa + (sa-sb)/2 are the outer ends of the zones
         */

        float sb = this.cutOffB;
        float sa = this.cutOffA;
        // With cutOffA 80 and cutOffB 60 the buffer is 10, giving a C end of 50, a midpoint of 70
        // and a B end of 90.
        float buffer = (sa - sb) / 2;

        float temp_cutOff_C_END = sb - buffer;
        float temp_MIDPOINT = sb + buffer;
        float temp_cutOff_B_END = sa + buffer;

        float alpha = 0.90f; //agreement parameter/alpha

        /* Calculate lengths of each zone based on points
         * ------ a2-------------
         * ------ a1------------ (based on the midpoint of the sa and sb)
         * ------ co -------------
         * 
         * a1 - co
         * a2 - co 
         * a2 - a1
         */
        float yc_a = temp_cutOff_B_END - temp_cutOff_C_END;
        // In that example yc_a is 40 while yb_c and ya_b are 20 each; the three copies below
        // repeat these lengths under the other direction's names.
        float yb_c = temp_MIDPOINT - temp_cutOff_C_END;
        float ya_b = temp_cutOff_B_END - temp_MIDPOINT;

        float ya_c = yc_a;
        float yc_b = yb_c;
        float yba = ya_b;

        /* Then calculate Alpha level intervals within the two sides/areas
         */

        float ybai = 1 / yb_c + 1 / yc_a;
        float yabi = 1 / yc_b + 1 / ya_b;
        float yacai = 1 / ya_c + 1 / yba;

        // Each share is (1 - alpha) times one reciprocal over a sum; the example gives yata 0.05,
        // yatb and yatc about 0.0667, ytb 0.05, yba_a and yca_b about 0.0333.
        float yata = (1 - alpha) * (1 / yc_b) / yabi;
        float yatb = (1 - alpha) * (1 / yb_c) / ybai;
        float yatc = (1 - alpha) * (1 / yba) / yacai;

        float ytb = (1 - alpha) * (1 / ya_b) / yabi;
        float yba_a = (1 - alpha) * (1 / ya_c) / yacai;
        float yca_b = (1 - alpha) * (1 / yc_a) / ybai;

        // LB values divide alpha by a share and UB values divide a share by alpha; the example
        // gives LB_BC 18, UB_CB about 0.074, LB_AB 13.5, UB_BA about 0.056, LB_AC 27 and UB_CA
        // about 0.037.
        this.LB_BC = alpha / yata;
        this.UB_CB = yatb / alpha;

        this.LB_AB = alpha / yatc;
        this.UB_BA = ytb / alpha;

        this.LB_AC = alpha / yba_a;
        this.UB_CA = yca_b / alpha;

    }

    /// <summary>
    /// Hides the final panel and shows the deployment window.
    /// </summary>
    public void finished() {
        this.finalPanel.SetActive(false);
        this.deploymentWindow.SetActive(true);
    }

    /// <summary>
    /// Copies the whole project folder into Assets/Games under the same name, overwriting existing
    /// files, adds a Players folder and loads the MainMenu scene.
    /// </summary>
    public void deploy() {
        DirectoryCopy("Assets/Projects/" + projectName + "/", "Assets/Games/" + projectName + "/",true);
        Directory.CreateDirectory("Assets/Games/" + projectName + "/Players");
        SceneManager.LoadScene("MainMenu");
    }

    /// <summary>
    /// Copies every file, overwriting existing ones, and, when copySubDirs is set, recurses into
    /// every subfolder; a missing source throws before any folder is created.
    /// </summary>
    private static void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
    {
        // Get the subdirectories for the specified directory.
        DirectoryInfo dir = new DirectoryInfo(sourceDirName);

        if (!dir.Exists)
        {
            throw new DirectoryNotFoundException(
                $"Source directory does not exist or could not be found: " + sourceDirName);
        }
        DirectoryInfo[] dirs = dir.GetDirectories();
        if (!Directory.Exists(destDirName))
        {
            Directory.CreateDirectory(destDirName);
        }

        // Get the files in the directory and copy them to the new location
        FileInfo[] files = dir.GetFiles();
        foreach (FileInfo file in files)
        {
            string download = Path.Combine(destDirName, file.Name);
            file.CopyTo(download, true);
        }

        // If copying subdirectories, copy them and their contents to new location.
        if (copySubDirs)
        {
            foreach (DirectoryInfo subdir in dirs)
            {
                string temppath = Path.Combine(destDirName, subdir.Name);
                DirectoryCopy(subdir.FullName, temppath, copySubDirs);
            }
        }
    }
    
    /// <summary>
    /// Sets the heading text shown above the current step.
    /// </summary>
    public void changeTitle(String newTitle)
    {
        title.text = newTitle;
    }
}
