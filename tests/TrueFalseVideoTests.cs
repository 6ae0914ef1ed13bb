/*
 * Drives the true/false and video scenes through a host session and checks the scene objects after
 * each scripted step. Open deploys the sample and enters a scene, optionally after writing that
 * scene's file first. Sort and Column then act on the Statements, Trues and Falses scroll lists by
 * item text. Scores, timers and scene changes are read after a set number of frames.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

/// <summary>The true/false and video scenes, T1 to T3 and W1, on the sample deployed as a game.</summary>
public class TrueFalseVideoTests
{
    /// <summary>
    /// Looked up again on each use, so every assertion reads the master of the scene that is loaded
    /// at that moment.
    /// </summary>
    static TFMaster Master { get { return HostSession.Script<TFMaster>("TFMaster"); } }

    /// <summary>Deploys the sample, writes the scene file when given, and opens the scene with it.</summary>
    static HostSession Open(string scene, string esn, string file = null)
    {
        var s = new HostSession();
        s.Run("call MainMenuMaster switchToEdit", "call MainMenuMaster LoadEdit", "call EditorMaster deploy");
        // Runs after deploy, so the written file is in place before the scene command loads it.
        if (file != null) File.WriteAllText(Path.Combine(s.Folder, "Assets/Games/Sample/" + esn + ".esn"), file);
        s.Run("call SuperScript setGameName Sample", "call SuperScript setScene " + esn, "seed 1", "scene " + scene);
        return s;
    }

    /// <summary>Drags every item still in the list into the column of its truth, or of the opposite one.</summary>
    static void Sort(HostSession s, bool right)
    {
        // The right flag chooses Trues exactly when it equals the item's truth: an item whose
        // truth is false goes to Trues when right is false.
        foreach (Transform item in GameObject.Find("Statements/Viewport/Content").transform)
            s.Run("drag \"Statements/Viewport/Content/=" + item.Find("Text").GetComponent<Text>().text + "\" " + (item.GetComponent<StatementScript>().truth == right ? "Trues" : "Falses"));
    }

    static string[] Column(string name)
    {
        // Sorted by text, so the shuffled order of the list never affects the comparison.
        return GameObject.Find(name + "/Viewport/Content").transform.Cast<Transform>().Select(t => t.Find("Text").GetComponent<Text>().text).OrderBy(t => t).ToArray();
    }

    [Fact]
    public void T1_OpensTheScenesFileWithTheFirstStatementsItemsShuffled()
    {
        using var s = Open("TrueFalse", "Planets");
        s.Run("frames 1");
        // One frame is run first so that the start of the scene has completed before anything is
        // read.
        Assert.Equal(4, Master.background.overrideSprite.texture.width);
        Assert.Equal("silence", Master.bgm.clip.name);
        Assert.True(Master.countUp);
        Assert.NotNull(GameObject.Find("Canvas/ScoreText"));
        Assert.Equal("Time: 0", Play.Text("Canvas/TimeText/Text"));
        Assert.Equal("Which of these are planets?", Play.Text("QuestionPos/#0/Text"));
        Assert.Equal(new[] { "Mars", "Moon", "Sun", "Venus" }, Column("Statements"));
        Assert.Equal("You got a bonus of 20 for finishing early!", Master.scoreBonusPanel.transform.Find("Bonus Text").GetComponent<Text>().text);
    }

    [Fact]
    public void T2_ARightSortingScoresAndMovesOnAWrongOneDeductsAndLetsThePlayerTryAgain()
    {
        using var s = Open("TrueFalse", "Planets");
        // Mars alone is sorted while three items are still listed, and the answer text stays
        // empty.
        s.Run("drag \"Statements/Viewport/Content/=Mars\" Trues", "call TFMaster checkAnswer");
        Assert.Equal("", Play.Text("Answer/Text"));
        // Mars is already in Trues, so this moves only the other three, each into its wrong
        // column.
        Sort(s, false);
        s.Run("call TFMaster checkAnswer");
        Assert.Equal("Try again!", Play.Text("Answer/Text"));
        Assert.Equal(0, Master.score);
        // The 80 frames let the "Try again!" state pass before the three misplaced items are moved
        // back.
        s.Run("frames 80", "drag \"Trues/Viewport/Content/=Moon\" Falses", "drag \"Trues/Viewport/Content/=Sun\" Falses",
            "drag \"Falses/Viewport/Content/=Venus\" Trues", "call TFMaster checkAnswer");
        Assert.Equal(new[] { "Mars", "Venus" }, Column("Trues"));
        Assert.Equal("Correct!", Play.Text("Answer/Text"));
        Assert.Equal("Score: 10", Play.Text("ScoreText/Text"));
        s.Run("frames 80");
        Assert.Equal("Which of these are gas giants?", Play.Text("QuestionPos/#0/Text"));
        // After the correct answer and 80 frames, the next question loads with a new list and an
        // empty Trues column.
        Assert.Equal(new[] { "Jupiter", "Mars", "Mercury", "Saturn" }, Column("Statements"));
        Assert.Empty(Column("Trues"));
    }

    [Fact]
    public void T3_AfterTheLastStatementTheBonusAndTheExplanationShowAndTheSessionMovesOn()
    {
        using var s = Open("TrueFalse", "Planets");
        for (int i = 0; i < 2; i++)
        {
            Sort(s, true);
            s.Run("call TFMaster checkAnswer", "frames 80");
        }
        // The 40 matches two rounds at 10 each, as in T2, plus the bonus of 20 whose text T1
        // checks.
        Assert.Equal("Score: 40", Play.Text("ScoreText/Text"));
        Assert.NotNull(GameObject.Find("Canvas/scoreBonusPanel"));
        // Checking again after the last statement counts nothing.
        Assert.DoesNotContain("error", s.Run("call TFMaster checkAnswer", "frames 80"));
        Assert.Equal("Score: 40", Play.Text("ScoreText/Text"));
        s.Run("call TFMaster bonusContinue");
        Assert.Equal("Mercury is the planet closest to the Sun, and Jupiter and Saturn are gas giants.", Play.Text("explainationPanel/Explaination Text"));
        s.Run("call TFMaster explainContinue");
        Assert.Equal("valence-arousal-map", Play.Scene);
    }

    [Theory]
    [InlineData("True", "False", 0, true)]
    [InlineData("True", "False", 400, false)]
    [InlineData("False", "True", 0, true)]
    [InlineData("False", "True", 400, false)]
    public void TheBonusGoesToFinishingUnderTheBonusTimeCountingUpOrDown(string countUp, string countDown, int wait, bool bonus)
    {
        // The two parameters fill the fourth and fifth lines of the file. The other lines are the
        // same in every case.
        string file = "Quiz\n\n\n" + countUp + "\n" + countDown + "\n60\nTrue\n10\n2\n20\n5\nFalse\n\nFalse\n\nSun is a star\n\nSun\nMoon\n";
        using var s = Open("TrueFalse", "Quiz", file);
        // Adding 1 means at least one frame runs even when wait is 0.
        s.Run("frames " + (wait + 1));
        Sort(s, true);
        s.Run("call TFMaster checkAnswer", "frames 80");
        // With the bonus, the scene waits on its panel, and the score is 10 for the round plus 20.
        // Without it, the session moves on.
        Assert.Equal(bonus ? "TrueFalse" : "valence-arousal-map", Play.Scene);
        if (bonus) Assert.Equal("Score: 30", Play.Text("ScoreText/Text"));
    }

    [Fact]
    public void TheCountdownEndsTheRoundAtZero()
    {
        // The countdown flags are swapped, and 1 replaces the 60 that the theory uses.
        using var s = Open("TrueFalse", "Quiz", "Quiz\n\n\nFalse\nTrue\n1\nTrue\n10\n2\n20\n5\nFalse\n\nFalse\n\nSun is a star\n\nSun\nMoon\n");
        s.Run("frames 45");
        Assert.Equal("TrueFalse", Play.Scene);
        // The round is still open after 45 frames and is over by 55.
        s.Run("frames 10");
        Assert.Equal("valence-arousal-map", Play.Scene);
    }

    [Fact]
    public void W1_PlaysTheVideoOfTheScenesFileAndMovesOnWhenItEnds()
    {
        using var s = Open("Video", "Welcome");
        VideoPlayer player = HostSession.Script<VideoPlayer>("player");
        Assert.True(player.isPlaying);
        Assert.Equal(VideoSource.Url, player.source);
        Assert.Equal("Assets/Games/Sample/Assets/video.mp4", player.url);
        Assert.Equal(VideoAudioOutputMode.AudioSource, player.audioOutputMode);
        // The scene is expected to change within the 10 frames around the end of the video: 5
        // before it and 5 after.
        s.Run("frames " + (VideoPlayer.UrlFrames - 5));
        Assert.Equal("Video", Play.Scene);
        s.Run("frames 10");
        Assert.Equal("valence-arousal-map", Play.Scene);
    }
}
