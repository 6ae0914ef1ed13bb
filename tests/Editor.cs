using System.Collections.Generic;
using System.IO;

/// <summary>Makes a project through the editor, as a teacher does, for the tests that need one.</summary>
public static class Editor
{
    const string Students = "studentsAnswersPanel/studentsContentPanel/";

    /// <summary>Creates the project from the menu and opens it in the editor.</summary>
    public static void Open(HostSession s, string name)
    {
        s.Run("call MainMenuMaster switchToEdit", "call MainMenuMaster switchToAdd", "type NewGameName " + name,
            "call MainMenuMaster AddNewGame", "pick edit/projects " + name, "call MainMenuMaster LoadEdit");
    }

    /// <summary>Fills count questions: question i is "Qi", right answer "Ai", wrong ones "Xi", "Yi", "Zi".</summary>
    public static void Questions(HostSession s, int count)
    {
        var lines = new List<string> { "type questionsPanel/numOfQuestions " + count, "call EditorMaster instantiateQuestions" };
        for (int i = 0; i < count; i++)
        {
            string form = "type questionsPanel/questionsContentPanel/#" + i + "/";
            lines.Add(form + "QuestionText Q" + i);
            lines.Add(form + "CorrectAnswerText A" + i);
            lines.Add(form + "IncorrectAnswer1Text X" + i);
            lines.Add(form + "IncorrectAnswer2Text Y" + i);
            lines.Add(form + "IncorrectAnswer3Text Z" + i);
        }
        lines.Add("call EditorMaster saveQuestions");
        s.Run(lines.ToArray());
    }

    /// <summary>Student k answers the first rightAnswers[k] questions right, stepping through them with Next.</summary>
    public static void Mark(HostSession s, int questions, params int[] rightAnswers)
    {
        var lines = new List<string> { "type studentsAnswersPanel/numOfStudents " + rightAnswers.Length, "call EditorMaster instantiateStudents" };
        for (int k = 0; k < rightAnswers.Length; k++)
            for (int q = 0; q < questions; q++)
            {
                if (q < rightAnswers[k]) lines.Add("click \"" + Students + "#" + k + "/=Question " + (q + 1) + "/correctAnsButton\"");
                lines.Add("click " + Students + "#" + k + "/NextButton");
            }
        s.Run(lines.ToArray());
    }

    /// <summary>A whole calibrated project on the uniform scale, deployed as a game when asked.</summary>
    public static void Make(HostSession s, string name, int questions, bool deploy, params int[] rightAnswers)
    {
        Open(s, name);
        Questions(s, questions);
        Mark(s, questions, rightAnswers);
        s.Run("call EditorMaster saveStudentAnswers", "call EditorMaster determineCutOff", "call EditorMaster saveScale");
        if (!deploy) return;
        // A new project needs a Mechanics folder, and the files it names, like the sample's.
        string sample = Path.Combine(s.Folder, "Assets/Projects/Sample/"), project = Path.Combine(s.Folder, "Assets/Projects/" + name + "/");
        Directory.CreateDirectory(project + "Mechanics");
        foreach (string file in Directory.GetFiles(sample + "Mechanics")) File.Copy(file, project + "Mechanics/" + Path.GetFileName(file));
        foreach (string file in Directory.GetFiles(sample + "Assets")) File.Copy(file, project + "Assets/" + Path.GetFileName(file), true);
        s.Run("call EditorMaster deploy");
    }

    /// <summary>A game of 24 questions calibrated with six students, as the play scenes need, played by Ann: Pipes opens.</summary>
    public static void Session(HostSession s)
    {
        Make(s, "Algebra", 24, true, 23, 19, 15, 11, 7, 3);
        Play(s, "Algebra", "Ann");
        s.Run("seed 7");
    }

    /// <summary>The number of the question that the Text at the path shows: "Q7" gives 7.</summary>
    public static string Number(string path)
    {
        return UnityEngine.GameObject.Find(path).GetComponent<UnityEngine.UI.Text>().text.Substring(1);
    }

    /// <summary>Chooses the game, registers the player and plays.</summary>
    public static string Play(HostSession s, string game, string player)
    {
        return s.Run("call MainMenuMaster switchToPlay", "pick play/games " + game, "call MainMenuMaster startGame",
            "type play/userNamePanel/newUserName " + player, "call MainMenuMaster saveUserName", "call MainMenuMaster playGame");
    }
}
