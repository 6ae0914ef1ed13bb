/*
 * Drives the editor through the host and reads back both the shown UI and the files it writes
 * under the session's Folder. Sample starts a session whose Sample project gets the given
 * Questions.txt and CalibStudents.txt, then opens it in the editor. The other tests make a fresh
 * project with Editor.Open and fill it with Editor.Questions and Editor.Mark. In Questions.txt
 * each of the five lines is one field (question, right answer and three wrong answers), with the
 * questions' values separated by "|". A student in CalibStudents.txt takes six lines: a title, its
 * answers as C or I, a score and three more lines that saveScale fills. The tests follow the
 * editor's order: questions, then students, then scales, then saving the scale, then deploying.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The editor's jobs, E1 to E10, and the calibration rules they rest on, run through the host.</summary>
public class EditorTests
{
    /// <summary>
    /// Path prefix of the first student's panel in the students list.
    /// </summary>
    const string Student0 = "studentsAnswersPanel/studentsContentPanel/#0/";

    static EditorMaster Master { get { return HostSession.Script<EditorMaster>("EditorMaster"); } }

    static string Text(string path) { return GameHost.Find(path).GetComponent<Text>().text; }

    /// <summary>Opens the Sample project in the editor with the given Questions.txt and CalibStudents.txt.</summary>
    static HostSession Sample(string questions, string students)
    {
        // The callback gets the session folder and overwrites the Sample project's two files
        // there.
        var s = new HostSession(dir =>
        {
            File.WriteAllText(Path.Combine(dir, "Assets/Projects/Sample/Questions.txt"), questions);
            File.WriteAllText(Path.Combine(dir, "Assets/Projects/Sample/CalibStudents.txt"), students);
        });
        s.Run("call MainMenuMaster switchToEdit", "call MainMenuMaster LoadEdit", "frames 1");
        return s;
    }

    [Fact]
    public void E1_OpensAProjectWithItsQuestionsAndStudents()
    {
        // Two questions and one student who got the first right and the second wrong. Form titles
        // count from 1, while form paths count from #0.
        using var s = Sample("Q0|Q1\nA0|A1\nX0|X1\nY0|Y1\nZ0|Z1", "Student1\nC|I\n50\n\n\n\n");
        Assert.Equal("Q1", GameHost.Find("questionsPanel/questionsContentPanel/#1/QuestionText").GetComponent<InputField>().text);
        Assert.Equal("Question 2", Text("questionsPanel/questionsContentPanel/#1/QuestionTitle/Text"));
        Assert.Equal(new[] { true, false }, Master.calibStudents.Single().answersCorrect);
    }

    [Fact]
    public void E2_TheNumberOfQuestionsAddsOrRemovesFormsAndTheStudentsAnswersFollow()
    {
        using var s = Sample("Q0|Q1\nA0|A1\nX0|X1\nY0|Y1\nZ0|Z1", "Student1\nC|C\n100\n\n\n\nStudent2\nI|C\n50\n\n\n\n");
        // Shrinking to one question removes the second form and trims every student's answer list
        // to one entry.
        s.Run("type questionsPanel/numOfQuestions 1", "call EditorMaster instantiateQuestions");
        Assert.Equal(1, Master.questionsContentPanel.transform.childCount);
        Assert.All(Master.calibStudents, st => Assert.Single(st.answersCorrect));
        // Growing to four adds forms up to "Question 4" and lengthens each student's answers to
        // four.
        s.Run("type questionsPanel/numOfQuestions 4", "call EditorMaster instantiateQuestions");
        Assert.Equal(4, Master.questionsContentPanel.transform.childCount);
        Assert.Equal("Question 4", Text("questionsPanel/questionsContentPanel/#3/QuestionTitle/Text"));
        Assert.All(Master.calibStudents, st => Assert.Equal(4, st.answersCorrect.Count));
    }

    [Fact]
    public void E3_SavesTheQuestionsOnlyWithEveryFieldFilled()
    {
        using var s = new HostSession();
        Editor.Open(s, "Algebra");
        // Only the question field of the one form is filled, so saving is refused with an error
        // and no file is written.
        s.Run("type questionsPanel/numOfQuestions 1", "call EditorMaster instantiateQuestions",
            "type questionsPanel/questionsContentPanel/#0/QuestionText 2+2", "call EditorMaster saveQuestions");
        Assert.Contains("Please don't leave any fields empty", s.Shown("errorWindow"));
        Assert.False(s.Exists("Assets/Projects/Algebra/Questions.txt"));

        // The error window is closed before the full forms are filled in.
        s.Run("call errorWindow SetActive false");
        Editor.Questions(s, 2);
        // Carriage returns are stripped so the check holds whichever line ending the file was
        // written with.
        Assert.Equal("Q0|Q1\nA0|A1\nX0|X1\nY0|Y1\nZ0|Z1", s.File("Assets/Projects/Algebra/Questions.txt").Replace("\r", ""));
        // A successful save moves from the questions panel to the students panel.
        Assert.NotNull(GameObject.Find("studentsAnswersPanel"));
        Assert.Null(GameObject.Find("questionsPanel"));
    }

    [Fact]
    public void E4_TheNumberOfStudentsAddsOrRemovesStudents()
    {
        using var s = new HostSession();
        Editor.Open(s, "Algebra");
        Editor.Questions(s, 2);
        // Three students are made, then cut to one and grown to two. The second student is a new
        // CalibStudent tied to its panel's CalibStudentScript.
        s.Run("type studentsAnswersPanel/numOfStudents 3", "call EditorMaster instantiateStudents");
        Assert.Equal("Student 3", Text("studentsAnswersPanel/studentsContentPanel/#2/StudentTitle/TextPanel/Text"));
        s.Run("type studentsAnswersPanel/numOfStudents 1", "call EditorMaster instantiateStudents");
        Assert.Equal(1, Master.studentsContentPanel.transform.childCount);
        Assert.Single(Master.calibStudents);
        s.Run("type studentsAnswersPanel/numOfStudents 2", "call EditorMaster instantiateStudents");
        Assert.Equal(2, Master.calibStudents.Count);
        Assert.Same(Master.calibStudents[1], GameHost.Find("studentsAnswersPanel/studentsContentPanel/#1").GetComponent<CalibStudentScript>().calibStudent);
    }

    [Fact]
    public void E5_MarksAStudentsAnswersAndShowsTheScore()
    {
        using var s = new HostSession();
        Editor.Open(s, "Algebra");
        Editor.Questions(s, 3);
        s.Run("type studentsAnswersPanel/numOfStudents 1", "call EditorMaster instantiateStudents");
        // An unmarked question's title shows in red, and marking it right turns it green.
        Assert.Equal("<color=red>Question 1</color>", Text(Student0 + "=Question 1/Question/QuestionTitle"));
        // After the first click the right button is no longer interactable, so the second click is
        // refused.
        string shown = s.Run("click \"" + Student0 + "=Question 1/correctAnsButton\"", "click \"" + Student0 + "=Question 1/correctAnsButton\"");
        Assert.Contains("correctAnsButton is not interactable", shown);
        Assert.Equal("<color=green>Question 1</color>", Text(Student0 + "=Question 1/Question/QuestionTitle"));
        // Question 2 is marked right and then wrong, so it ends wrong. Back then returns to
        // question 1.
        s.Run("click " + Student0 + "NextButton", "click \"" + Student0 + "=Question 2/correctAnsButton\"",
            "click \"" + Student0 + "=Question 2/incorrectAnsButton\"", "click " + Student0 + "BackButton");
        Assert.Equal("Q0", Text(Student0 + "=Question 1/Question/Text"));
        // skipToScore jumps past the unanswered question 3: one right of three shows as 33.3%, and
        // Next is hidden.
        s.Run("call " + Student0.TrimEnd('/') + " skipToScore");
        Assert.Equal("33.3%", Text(Student0 + "finalScorePanel/ScoreTextPanel/Percentage"));
        Assert.False(GameHost.Find(Student0 + "NextButton").activeSelf);
    }

    [Fact]
    public void E6_SavesTheStudentsOnlyWhenEveryScoreShowsAndShowsTheStatistics()
    {
        using var s = new HostSession();
        Editor.Open(s, "Algebra");
        Editor.Questions(s, 4);
        // No student has been marked, so no score is shown yet and saving is refused without
        // writing the file.
        s.Run("type studentsAnswersPanel/numOfStudents 2", "call EditorMaster instantiateStudents", "call EditorMaster saveStudentAnswers");
        Assert.Contains("Please make sure all the student scores are displayed", s.Shown("errorWindow"));
        Assert.False(s.Exists("Assets/Projects/Algebra/CalibStudents.txt"));

        // Students 1 to 4 get 3, 1, 4 and 2 of the four questions right, which is 75, 25, 100 and
        // 50.
        Editor.Mark(s, 4, 3, 1, 4, 2);
        s.Run("call EditorMaster saveStudentAnswers");
        string[] lines = File.ReadAllLines(Path.Combine(s.Folder, "Assets/Projects/Algebra/CalibStudents.txt"));
        // The first student's block starts with its title, its answers in question order and its
        // score.
        Assert.Equal(new[] { "Student1", "C|C|C|I", "75" }, lines.Take(3));
        // Four students at six lines each make 24 lines. The average shown below is (100 + 75 + 50
        // + 25) / 4 = 62.5.
        Assert.Equal(24, lines.Length);
        // Four students scored 100, 75, 50 and 25: the median is the upper of the two middle ones.
        Assert.Equal(new[] { "25%", "100%", "62.5%", "75%" },
            new[] { "Minimum", "Maximum", "Average", "Median" }.Select(st => Master.hardScoresPanel.transform.Find("ScoreStats/" + st + "/Text").GetComponent<Text>().text));
    }

    [Fact]
    public void E7_SkipsAStepWithoutSaving()
    {
        // skip moves on one step without writing: from questions to students, then to the scale
        // panel.
        using var s = Sample("Q0\nA0\nX0\nY0\nZ0", "Student1\nC\n100\n\n\n\n");
        s.Run("call EditorMaster skip");
        Assert.Equal("Student 1", Text("studentsAnswersPanel/studentsContentPanel/#0/StudentTitle/TextPanel/Text"));
        s.Run("call EditorMaster skip");
        Assert.NotNull(GameObject.Find("scalePanel"));
        Assert.Equal("Please choose a scale or type in the cut-off scores.", Text("title"));
        Assert.Equal("Q0\nA0\nX0\nY0\nZ0", s.File("Assets/Projects/Sample/Questions.txt"));
    }

    [Fact]
    public void E8_StepsThroughTheScalesAndShowsTheirCutOffs()
    {
        using var s = new HostSession();
        Editor.Open(s, "Algebra");
        Editor.Questions(s, 12);
        // Twelve students score 12/12 down to 1/12, so the n-th best has (13 - n) * 100 / 12.
        Editor.Mark(s, 12, 12, 11, 10, 9, 8, 7, 6, 5, 4, 3, 2, 1);
        s.Run("call EditorMaster saveStudentAnswers");
        // Back cannot be used on the first scale.
        Assert.False(Master.backButton.interactable);
        // For each scale these are the ranks of the students whose scores become cut-offs A and B.
        // For the uniform scale the 4th and 8th best give (13 - 4) * 100 / 12 = 75% and (13 - 8) *
        // 100 / 12, about 41.67%.
        var sizes = new (string scale, int a, int b)[] { ("uniformScale", 4, 8), ("averageScale", 3, 9), ("extremityScale", 5, 7), ("underdogScale", 6, 10), ("excellenceScale", 2, 6) };
        foreach (var (scale, a, b) in sizes)
        {
            Assert.NotNull(GameObject.Find("scalePanel/" + scale));
            s.Run("call EditorMaster determineCutOff");
            Assert.Equal((13 - a) * 100f / 12 + "%", Text("scalePanel/finalPanel/cutOffAText"));
            Assert.Equal((13 - b) * 100f / 12 + "%", Text("scalePanel/finalPanel/cutOffBText"));
            // Next steps through the scales in the listed order. After the fifth comes the
            // hard-scores panel, where Next is disabled.
            s.Run("click scalePanel/nextButton");
        }
        Assert.NotNull(GameObject.Find("scalePanel/hardScoresPanel"));
        Assert.Contains("nextButton (not interactable)", s.Shown("scalePanel"));
        // Two Back clicks from the hard-scores panel land on the underdog scale, the fourth.
        s.Run("click scalePanel/backButton", "click scalePanel/backButton");
        Assert.NotNull(GameObject.Find("scalePanel/underdogScale"));
    }

    [Fact]
    public void E9_SavesTheScaleAndCalibratesTheItems()
    {
        using var s = new HostSession();
        Editor.Open(s, "Algebra");
        Editor.Questions(s, 2);
        // Scores 100, 50, 50 and 0 against hard cut-offs 80 and 60: one A student and three C students.
        Editor.Mark(s, 2, 2, 1, 1, 0);
        // Five Next clicks pass the five scales and reach the hard-scores panel, where the
        // cut-offs are typed in.
        s.Run("call EditorMaster saveStudentAnswers", "click scalePanel/nextButton", "click scalePanel/nextButton", "click scalePanel/nextButton",
            "click scalePanel/nextButton", "click scalePanel/nextButton");
        s.Run("type scalePanel/hardScoresPanel/CutOffA/ScorePanel/InputField 80", "type scalePanel/hardScoresPanel/CutOffB/ScorePanel/InputField 60",
            "call EditorMaster saveScale", "frames 1");
        string[] scale = File.ReadAllLines(Path.Combine(s.Folder, "Assets/Projects/Algebra/Scale.txt"));
        Assert.Equal(new[] { "HardScores", "80", "60" }, scale.Take(3));
        Assert.Equal(18f, float.Parse(scale[3]), 3);
        Assert.Equal(13.5f, float.Parse(scale[5]), 3);
        Assert.Equal(27f, float.Parse(scale[7]), 3);

        string[] students = File.ReadAllLines(Path.Combine(s.Folder, "Assets/Projects/Algebra/CalibStudents.txt"));
        // With cut-offs 80 and 60, the first student's three flags after saveScale read True,
        // False, False for a score of 100. The second student, at 50, reads False, False, True.
        Assert.Equal(new[] { "True", "False", "False" }, students.Skip(3).Take(3));
        Assert.Equal(new[] { "False", "False", "True" }, students.Skip(9).Take(3));

        // Question 1 is right for the A student and both C students who got one right; question 2 only for the A student.
        string[] items = File.ReadAllLines(Path.Combine(s.Folder, "Assets/Projects/Algebra/Items.txt"));
        // Items.txt has 12 lines, and the first holds the question texts.
        Assert.Equal(12, items.Length);
        Assert.Equal("Q0|Q1", items[0]);
        // The expected values fit (right + 1) / (students + 2): all four students for items[2], so
        // question 1 gives (3 + 1) / (4 + 2) = 4/6. The one A student gives 2/3 for items[3], and
        // the three C students give (2 + 1) / (3 + 2) = 3/5 for items[7].
        Assert.Equal(new[] { 4f / 6, 2f / 6 }, items[2].Split('|').Select(float.Parse), new Close());
        Assert.Equal(new[] { 2f / 3, 2f / 3 }, items[3].Split('|').Select(float.Parse), new Close());
        Assert.Equal(new[] { 3f / 5, 1f / 5 }, items[7].Split('|').Select(float.Parse), new Close());
        Assert.NotNull(GameObject.Find("deploymentWindow"));
    }

    [Fact]
    public void E10_DeploysTheProjectAsAGameThatCanBePlayedInTheSameRun()
    {
        using var s = new HostSession();
        // Three questions and three students, deployed, which leaves the menu showing.
        Editor.Make(s, "Algebra", 3, true, 3, 1, 0);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        // Deploying gives the game a Players folder and an Items.txt identical to the project's.
        Assert.True(s.Exists("Assets/Games/Algebra/Players"));
        Assert.Equal(s.File("Assets/Projects/Algebra/Items.txt"), s.File("Assets/Games/Algebra/Items.txt"));
        // The deployed game is played in the same run and opens on Pipes.
        Editor.Play(s, "Algebra", "Ann");
        Assert.Equal("PipesScene", SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Compares floats parsed from text within 1e-4. GetHashCode returns 0 for every value, so
    /// values that compare equal always hash alike.
    /// </summary>
    class Close : System.Collections.Generic.IEqualityComparer<float>
    {
        public bool Equals(float a, float b) { return System.Math.Abs(a - b) < 1e-4; }
        public int GetHashCode(float f) { return 0; }
    }
}
