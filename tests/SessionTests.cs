/*
 * Plays whole sessions through the host. It checks the order of the games, the end of a session,
 * abortDoors, and the engine's grading and missed-question queue as they work inside Pipes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The session around the games (S1, S2) and the adaptive engine's rules.</summary>
public class SessionTests
{
    static SuperScript Super { get { return HostSession.Script<SuperScript>("SuperScript"); } }

    [Fact]
    public void S1_TheSessionRotatesTheGamesAndQuitsWhenItsQuestionsRunOut()
    {
        using var s = new HostSession();
        Editor.Session(s);
        var scenes = new List<string> { Play.Scene };
        Play.ToCar(s, 0, "boredom");
        scenes.Add(Play.Scene);
        Play.Until(s, () => GameObject.Find("Canvas/scorePanel") != null, 2000);
        s.Run("call Manager scoreContinue", "click relaxation");
        scenes.Add(Play.Scene);
        // Calling reset on LockedDoorsMaster and then clicking a tile moves the doors on into the
        // next Car run.
        s.Run("call LockedDoorsMaster reset", "click relaxation");
        scenes.Add(Play.Scene);
        Play.Until(s, () => GameObject.Find("Canvas/scorePanel") != null, 2000);
        s.Run("call Manager scoreContinue", "click relaxation");
        scenes.Add(Play.Scene);
        Assert.Equal(new[] { "PipesScene", "CarScene", "LockedDoorsScene", "CarScene", "PipesScene" }, scenes);

        // The session's length is an inspector value of the engine: one question is left.
        Super.CATSelectEngine.sessionNum = 1;
        s.Run("click Pipes/Horizontal");
        Play.Right(s);
        // The second click has no question left, so END and the sessionEnded object show, and 110
        // frames later the host reports the quit.
        string end = s.Run("click Pipes/Horizontal", "show sessionEnded", "frames 110");
        Assert.Contains("END", end);
        Assert.Contains("sessionEnded", end);
        Assert.Contains("the game asked to quit", end);
    }

    [Fact]
    public void S1_AbortDoorsGoesBackToTheRotation()
    {
        using var s = new HostSession();
        Editor.Session(s);
        // After abortDoors the scene is Pipes, and once Pipes ends the next game is still Car.
        s.Run("call SuperScript abortDoors");
        Assert.Equal("PipesScene", Play.Scene);
        Play.EndPipes(s, 0);
        Assert.Equal("Car", Super.getScene());
    }

    [Fact]
    public void S2_TheEngineAsksGradesLogsAndQueuesMissedQuestions()
    {
        using var s = new HostSession();
        Editor.Session(s);
        string log = "Assets/Games/Algebra/Players/Ann/LoggingData.txt";
        s.Run("click Pipes/Horizontal");
        string first = Editor.Number("QuestionPanel/Question/Text");
        Play.Wrong(s);
        s.Run("call PipeMaster answerContinue");
        Play.Right(s);
        // A missed question is logged as its name, with INCORRECT on the following line.
        Assert.Contains("Q" + first + Environment.NewLine + "INCORRECT", s.File(log));
        Assert.NotEqual(0.5f, SuperScript.player.prevProbA);
        Assert.Equal(SuperScript.player.prevProbA / SuperScript.player.prevProbB, SuperScript.player.likeliRatioAB, 4);

        // A path that stays on the grid for ten more answers; the grading comes by the tenth answer.
        bool graded = false;
        foreach (string piece in new[] { "Horizontal", "Horizontal", "Horizontal", "Horizontal", "UpLeft", "DownLeft", "Horizontal", "Horizontal", "Horizontal", "Horizontal" })
        {
            // The loop stops at the first answer that shows any grade bubble, so the remaining
            // pieces are never clicked.
            if (graded) break;
            s.Run("click Pipes/" + piece);
            Play.Right(s);
            graded = new[] { "AGradeBubble", "BGradeBubble", "CGradeBubble" }.Any(b => GameObject.Find(b) != null);
        }
        Assert.True(graded);
        Assert.Contains(" student", s.File(log));
        // The first question, missed once, comes out of the queue a single time, and an empty item
        // follows.
        Assert.Equal("Q" + first, Super.selectWrongAnswer().question.question);
        Assert.Null(Super.selectWrongAnswer().question);
        Assert.Equal(9, Super.selectQuestions().Count(i => i.question != null));
    }
}
