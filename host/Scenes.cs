/*
 * Builds scene content on demand. Build receives each loaded scene's name and dispatches to one
 * method per scene, here or in the other Scenes files. That method creates the GameObjects,
 * components and templates the scene's scripts expect and assigns their fields. The helpers share
 * one pattern: create an object under an optional parent, set it active or not, add what it needs
 * and return it. Names and child order matter, since the host's Find locates objects by them.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds, in code, the objects each scene's scripts look up and the prefabs they copy, and wires
/// their inspector fields; no layout or art.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// The name must match the string passed to LoadScene exactly; an unknown name prints a notice
    /// and builds nothing.
    /// </summary>
    public static void Build(string scene)
    {
        switch (scene)
        {
            case "MainMenu": MainMenu(); break;
            case "EditGame": EditGame(); break;
            case "valence-arousal-map": MoodMap(); break;
            case "PipesScene": Pipes(); break;
            case "LockedDoorsScene": LockedDoors(); break;
            case "CarScene": Car(); break;
            case "TrueFalse": TrueFalse(); break;
            case "Video": Video(); break;
            default: Console.WriteLine("no such scene: " + scene); break;
        }
    }

    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        // worldPositionStays is false, so the child keeps its local position instead of being
        // moved to keep its world one.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        // Active state is set after parenting; an inactive object hides its whole subtree, which
        // is how panels and windows start hidden.
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        // The text defaults to empty, so Show prints just the name until a script fills it.
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>An object with a child "Text", such as a window or a bubble.</summary>
    static GameObject WithText(string name, GameObject parent, bool active = true, string text = "")
    {
        // The child is always named Text, so paths such as errorWindow/Text reach it.
        GameObject go = Obj(name, parent, active);
        Label("Text", go, text);
        return go;
    }

    /// <summary>A panel that starts hidden, with the Text child a script fills.</summary>
    static GameObject Panel(string name, GameObject parent, string label)
    {
        // Unlike WithText, label here is the child's name, not its content; the child starts with
        // empty text.
        GameObject panel = Obj(name, parent, false);
        Label(label, panel);
        return panel;
    }

    static InputField Field(string name, GameObject parent)
    {
        InputField field = Add<InputField>(name, parent);
        // textComponent is set to the new Text child, the component the field displays its text
        // through.
        field.textComponent = Label("Text", field.gameObject);
        return field;
    }

    static Dropdown Choice(string name, GameObject parent)
    {
        Dropdown dropdown = Add<Dropdown>(name, parent);
        // captionText is the Label child that shows the selected option.
        dropdown.captionText = Label("Label", dropdown.gameObject);
        return dropdown;
    }

    /// <summary>A button wired in the editor to call a method of a script.</summary>
    static Button Press(string name, GameObject parent, Component target, string method, object arg = null)
    {
        Button button = Add<Button>(name, parent);
        button.onClick.AddPersistentListener(target, method, arg);
        return button;
    }

    /// <summary>A template outside the scene that only its copies leave.</summary>
    static GameObject Prefab(string name)
    {
        return EngineLoop.MakeTemplate(new GameObject(name));
    }

    static void MainMenu()
    {
        // SuperScript gets the CAT select engine template, and MainMenuMaster gets a reference to
        // SuperScript.
        SuperScript super = Add<SuperScript>("SuperScript");
        GameObject engine = Prefab("CATSelectEnginePrefab");
        engine.AddComponent<CATSelectEngine>();
        super.CATSelectEnginePrefab = engine;

        MainMenuMaster master = Add<MainMenuMaster>("MainMenuMaster");
        master.super = super;
        master.mainMenu = Add<Canvas>("mainMenu");
        // Only mainMenu starts active; edit, addGame and play, and everything under them, start
        // hidden.
        master.edit = Add<Canvas>("edit", null, false);
        master.projects = Choice("projects", master.edit.gameObject);
        master.removeGame = Obj("removeGame", master.edit.gameObject, false);
        master.addGame = Add<Canvas>("addGame", null, false);
        // The name field is created but assigned to no field of the master.
        Field("NewGameName", master.addGame.gameObject);
        master.play = Add<Canvas>("play", null, false);
        master.games = Choice("games", master.play.gameObject);
        master.userNamePanel = Obj("userNamePanel", master.play.gameObject, false);
        master.newUserName = Field("newUserName", master.userNamePanel);
        // oldPlayerPanel is nested inside userNamePanel, so it can only be visible while that
        // panel is active.
        master.oldPlayerPanel = Obj("oldPlayerPanel", master.userNamePanel, false);
        master.players = Choice("players", master.oldPlayerPanel);
        // The windows are roots outside every canvas, so hiding a canvas never hides them.
        master.errorWindow = WithText("errorWindow", null, false);
        master.successWindow = Obj("successWindow", null, false);
    }

    static void EditGame()
    {
        EditorMaster master = Add<EditorMaster>("EditorMaster");
        master.title = Label("title", null);
        master.errorWindow = WithText("errorWindow", null, false);
        master.deploymentWindow = Obj("deploymentWindow", null, false);
        master.CATCalibEnginePrefab = Prefab("CATCalibEnginePrefab");
        master.CATCalibEnginePrefab.AddComponent<CATCalibEngine>();

        master.questionsPanel = Obj("questionsPanel");
        master.numOfQuestions = Label("numOfQuestions", master.questionsPanel);
        master.questionsContentPanel = Obj("questionsContentPanel", master.questionsPanel);
        master.questionPrefab = Prefab("questionPrefab");
        // The template's title reads Question until it is filled.
        WithText("QuestionTitle", master.questionPrefab, true, "Question");
        // Five input fields, each with a Text child, for the question text and its four answers.
        foreach (string field in new[] { "QuestionText", "CorrectAnswerText", "IncorrectAnswer1Text", "IncorrectAnswer2Text", "IncorrectAnswer3Text" })
            Field(field, master.questionPrefab);

        master.studentsAnswersPanel = Obj("studentsAnswersPanel", null, false);
        master.numOfStudents = Label("numOfStudents", master.studentsAnswersPanel);
        master.studentsContentPanel = Obj("studentsContentPanel", master.studentsAnswersPanel);
        master.studentPrefab = StudentPrefab();

        // scalePanel itself starts hidden; inside it, uniformScale is the only scale active at
        // first.
        GameObject scale = master.scalePanel = Obj("scalePanel", null, false);
        // nextScale and prevScale are wired by name on EditorMaster.
        master.nextButton = Press("nextButton", scale, master, "nextScale");
        master.backButton = Press("backButton", scale, master, "prevScale");
        master.uniformScale = Obj("uniformScale", scale);
        master.averageScale = Obj("averageScale", scale, false);
        master.extremityScale = Obj("extremityScale", scale, false);
        master.underdogScale = Obj("underdogScale", scale, false);
        master.excellenceScale = Obj("excellenceScale", scale, false);
        master.finalPanel = Obj("finalPanel", scale, false);
        master.cutOffAText = Label("cutOffAText", master.finalPanel);
        master.cutOffBText = Label("cutOffBText", master.finalPanel);
        master.cutOffCText = Label("cutOffCText", master.finalPanel);
        master.hardScoresPanel = Obj("hardScoresPanel", scale, false);
        GameObject stats = Obj("ScoreStats", master.hardScoresPanel);
        foreach (string stat in new[] { "Minimum", "Maximum", "Average", "Median" }) WithText(stat, stats);
        foreach (string cutOff in new[] { "CutOffA", "CutOffB" })
            Field("InputField", Obj("ScorePanel", Obj(cutOff, master.hardScoresPanel)));
    }

    /// <summary>
    /// The student template refers to a second template, studentAnswerPrefab, which is kept
    /// separate rather than built as a child.
    /// </summary>
    static GameObject StudentPrefab()
    {
        GameObject student = Prefab("studentPrefab");
        CalibStudentScript script = student.AddComponent<CalibStudentScript>();
        // Nested as StudentTitle/TextPanel/Text, reading Student.
        Label("Text", Obj("TextPanel", Obj("StudentTitle", student)), "Student");
        script.finalScorePanel = Obj("finalScorePanel", student, false);
        Label("Percentage", Obj("ScoreTextPanel", script.finalScorePanel));
        Press("BackButton", student, script, "back");
        Press("NextButton", student, script, "next");

        GameObject answer = script.studentAnswerPrefab = Prefab("studentAnswerPrefab");
        CalibStudentAnswer answerScript = answer.AddComponent<CalibStudentAnswer>();
        GameObject question = Obj("Question", answer);
        Label("QuestionTitle", question);
        Label("Text", question);
        answerScript.correctAnsButton = Press("correctAnsButton", answer, answerScript, "correctAnswer");
        answerScript.incorrectAnsButton = Press("incorrectAnsButton", answer, answerScript, "incorrectAnswer");
        return student;
    }
}
