using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>Moves a session on through the games, answering as a player who knows the answers.</summary>
public static class Play
{
    public static string Scene { get { return SceneManager.GetActiveScene().name; } }

    public static string Text(string path) { return GameHost.Find(path).GetComponent<Text>().text; }

    /// <summary>Answers the open Pipes question right ("Ai" answers "Qi").</summary>
    public static string Right(HostSession s) { return s.Run("click QuestionPanel/AnswerPanel/=A" + Editor.Number("QuestionPanel/Question/Text")); }
    public static string Wrong(HostSession s) { return s.Run("click QuestionPanel/AnswerPanel/=X" + Editor.Number("QuestionPanel/Question/Text")); }

    /// <summary>Ends Pipes with two pieces that leave the grid; the first `missed` questions are first answered wrong.</summary>
    public static void EndPipes(HostSession s, int missed)
    {
        foreach (string piece in new[] { "UpLeft", "DownLeft" })
        {
            s.Run("click Pipes/" + piece);
            if (missed-- > 0) { Wrong(s); s.Run("call PipeMaster answerContinue"); }
            Right(s);
        }
    }

    /// <summary>Runs frames, a few at a time, until the condition holds or the frames run out.</summary>
    public static bool Until(HostSession s, Func<bool> condition, int frames)
    {
        for (int i = 0; i < frames && !condition(); i += 10) s.Run("frames 10");
        return condition();
    }

    /// <summary>Answers the open Car question with the key of the slot that shows the right (or a wrong) answer.</summary>
    public static string Key(HostSession s, bool right)
    {
        string number = Editor.Number("questionPanel/Text");
        for (int slot = 1; slot <= 4; slot++)
        {
            bool isRight = Text("questionPanel/AnswerPanel/answer" + slot) == "A" + number;
            if (isRight == right) return s.Run("key " + "ESFC"[slot - 1]);
        }
        return "";
    }

    /// <summary>From Pipes through the mood map into the Car run, with the given tile.</summary>
    public static void ToCar(HostSession s, int missed, string mood)
    {
        EndPipes(s, missed);
        s.Run("click " + mood);
    }

    /// <summary>From Pipes through the Car run (ended at once by a coin or the clock) into the doors.</summary>
    public static void ToDoors(HostSession s, string mood)
    {
        ToCar(s, 0, "boredom");
        Until(s, () => GameObject.Find("Canvas/scorePanel") != null, 2000);
        s.Run("call Manager scoreContinue", "click " + mood);
    }
}
