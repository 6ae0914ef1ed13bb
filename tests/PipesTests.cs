/*
 * Plays the Pipes scene through the host after Editor.Session sets up a game. It clicks piece
 * buttons, answers with Play.Right and Play.Wrong, and checks the 6 by 6 grid, the score text, the
 * piece buttons and the scene changes when the pipe or the clock ends. The placement tests follow
 * one path from cell (3,0), so their checks depend on the order of the clicks.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The Pipes game, P1 to P4, played through the host on a deployed game.</summary>
public class PipesTests
{
    static PipeMaster Master { get { return HostSession.Script<PipeMaster>("PipeMaster"); } }
    /// <summary>
    /// Grid children are laid out row by row, six to a row, so cell (3,1) is child 19.
    /// </summary>
    static Image Cell(int row, int column) { return GameObject.Find("Grid").transform.GetChild(row * 6 + column).GetComponent<Image>(); }
    static bool Interactable(string piece) { return GameObject.Find("Pipes/" + piece).GetComponent<Button>().interactable; }

    static string Right(HostSession s) { return Play.Right(s); }
    static string Wrong(HostSession s) { return Play.Wrong(s); }

    [Fact]
    public void P1_OpensWithTheThemeMusicTimeLimitAndGrid()
    {
        using var s = new HostSession();
        Editor.Session(s);
        s.Run("frames 1");
        Assert.Equal("Time: 01:30", GameObject.Find("TimeText/Text").GetComponent<Text>().text);
        Assert.Equal(new Color(1f, 1f, 0f), GameObject.Find("ScoreText/Text").GetComponent<Text>().color);
        Assert.Equal(4, Master.background.overrideSprite.texture.width);
        Assert.Equal("silence", Master.bgm.clip.name);
        Assert.Equal(36, GameObject.Find("Grid").transform.childCount);
        // A red channel of 0.5 marks the cell the next piece goes into: (3,0) at the start, and
        // (2,0) once DownLeft is placed.
        Assert.Equal(0.5f, Cell(3, 0).color.r);
    }

    [Fact]
    public void P2_ARightAnswerPlacesThePieceScoresAndEnablesOnlyFittingPieces()
    {
        using var s = new HostSession();
        Editor.Session(s);
        s.Run("click Pipes/DownLeft");
        Assert.NotNull(GameObject.Find("QuestionPanel"));
        Assert.False(Interactable("Horizontal"));
        Right(s);
        Assert.Null(GameObject.Find("QuestionPanel"));
        Assert.NotNull(Cell(3, 0).overrideSprite);
        Assert.Equal(0.5f, Cell(2, 0).color.r);
        Assert.Equal("Score: 10", GameObject.Find("ScoreText/Text").GetComponent<Text>().text);
        // After DownLeft, only Vertical, UpLeft and UpRight stay clickable; the booleans follow
        // the order of the names listed.
        Assert.Equal(new[] { true, false, true, true, false, false }, new[] { "Vertical", "Horizontal", "UpLeft", "UpRight", "DownLeft", "DownRight" }.Select(Interactable));
    }

    [Fact]
    public void P3_AWrongAnswerGivesOneMoreTryThenTheSaveMeOffer()
    {
        using var s = new HostSession();
        Editor.Session(s);
        s.Run("click Pipes/Horizontal");
        string wrong = "X" + Editor.Number("QuestionPanel/Question/Text");
        Wrong(s);
        Assert.Contains("Wrong answer, try again", s.Shown("answerPanel"));
        // The button for the wrong answer is found by its X-prefixed text and stays disabled for
        // the second try.
        Assert.False(GameHost.Find("QuestionPanel/AnswerPanel/=" + wrong).GetComponent<Button>().interactable);
        s.Run("call PipeMaster answerContinue");
        Right(s);
        Assert.Equal("Score: 10", GameObject.Find("ScoreText/Text").GetComponent<Text>().text);

        // Two wrong answers: the save-me offer; taking it asks another question and uses a heart.
        s.Run("click Pipes/Horizontal");
        Wrong(s);
        s.Run("call PipeMaster answerContinue");
        // The second wrong try clicks a Y answer, so it differs from the X answer that is already
        // disabled.
        s.Run("click QuestionPanel/AnswerPanel/=Y" + Editor.Number("QuestionPanel/Question/Text"));
        Assert.Contains("You have 4 Save-Me's", s.Shown("saveMePanel"));
        // Two wrong tries take the score from 10 to 8 before the save-me offer is taken.
        Assert.Equal("Score: 8", GameObject.Find("ScoreText/Text").GetComponent<Text>().text);
        s.Run("call PipeMaster anotherQuestion");
        Assert.Null(GameObject.Find("saveMes/heart4"));
        Assert.NotNull(GameObject.Find("QuestionPanel"));

        // Refusing it: a random fitting piece is placed with a deduction.
        Wrong(s);
        s.Run("call PipeMaster answerContinue");
        s.Run("click QuestionPanel/AnswerPanel/=Y" + Editor.Number("QuestionPanel/Question/Text"), "call PipeMaster wrongAnswer");
        Assert.Null(GameObject.Find("saveMePanel"));
        // Refusing through wrongAnswer takes the score from 8 to 4 and places a piece in the next
        // cell, (3,1).
        Assert.Equal("Score: 4", GameObject.Find("ScoreText/Text").GetComponent<Text>().text);
        Assert.NotNull(Cell(3, 1).overrideSprite);
    }

    [Fact]
    public void P4_TheCountdownEndsTheGameAndTheSessionMovesOn()
    {
        using var s = new HostSession();
        Editor.Session(s);
        // After 4400 frames Pipes is still open, and 110 more reach the map, which brackets when
        // the countdown and the closing delay run out.
        s.Run("frames 4400");
        Assert.Equal("PipesScene", SceneManager.GetActiveScene().name);
        s.Run("frames 110");
        Assert.Equal("valence-arousal-map", SceneManager.GetActiveScene().name);
        // getScene already names Car as the next game while the map is showing.
        Assert.Equal("Car", HostSession.Script<SuperScript>("SuperScript").getScene());
    }

    [Fact]
    public void ThePipeEndsWhenItLeavesTheGrid()
    {
        using var s = new HostSession();
        Editor.Session(s);
        // From (3,0) up to (4,0), then left: out of the grid.
        s.Run("click Pipes/UpLeft");
        Right(s);
        Assert.Equal("PipesScene", SceneManager.GetActiveScene().name);
        s.Run("click Pipes/DownLeft");
        Right(s);
        Assert.Equal("valence-arousal-map", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ThePipeEndsWhenItMeetsItself()
    {
        using var s = new HostSession();
        Editor.Session(s);
        // Right, up, left, then down into the first cell again.
        foreach (string piece in new[] { "Horizontal", "UpLeft", "DownLeft", "DownRight" })
        {
            Assert.Equal("PipesScene", SceneManager.GetActiveScene().name);
            s.Run("click Pipes/" + piece);
            Right(s);
        }
        Assert.Equal("valence-arousal-map", SceneManager.GetActiveScene().name);
    }
}
