/*
 * Tests the adaptive engine directly, on a game folder G that the constructor builds from the
 * Sample project, with a fixed player and a four-item pool, after startPlaying and one host frame.
 * Each test sets selectedItem or the session counters itself, then calls the answer and selection
 * methods and checks the player's estimate, ratios and grade, the pool, the missed-question queue
 * and Ann's LoggingData.txt. xUnit makes a new instance for every test, so each one gets its own
 * HostSession and temporary folder, and Dispose removes them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The adaptive engine's rules, on an engine made as SuperScript.startPlaying makes it.</summary>
public class EngineRulesTests : IDisposable
{
    readonly HostSession session = new HostSession();
    readonly CATSelectEngine engine;
    readonly PipeMaster pipes;

    /// <summary>
    /// Builds an Item whose later arguments are all derived from p, a, b and c, so a test only
    /// chooses these four and uijCA.
    /// </summary>
    static Item Item(string name, float p, float a, float b, float c, float uijCA = 0)
    {
        return new Item(name, "A", "X", "Y", "Z", p, a, 1 - a, b, 1 - b, c, 1 - c, b - c, a - b, a - c, 0, 0, 0, uijCA, 0);
    }

    public EngineRulesTests()
    {
        string game = Path.Combine(session.Folder, "Assets/Games/G/");
        Directory.CreateDirectory(game + "Players/Ann");
        Directory.CreateDirectory(game + "Mechanics");
        Directory.CreateDirectory(game + "Assets");
        foreach (string file in Directory.GetFiles(session.Folder + "/Assets/Projects/Sample", "*", SearchOption.AllDirectories))
            File.Copy(file, game + Path.GetRelativePath(session.Folder + "/Assets/Projects/Sample", file), true);
        SuperScript super = HostSession.Script<SuperScript>("SuperScript");
        super.setGameName("G");
        super.setScene("Pipes");
        SuperScript.player = new Player("Ann", "B", 0.5f, 0.5f, 0.5f, 1, 1, 1, 0, 0, 0.5f);
        // pool and myPool are the same list, so items taken from myPool leave pool too; uijCA is
        // 1, 5, 3 and 2 for Q2, Q4, Q6 and Q8.
        SuperScript.pool = SuperScript.myPool = new List<Item> { Item("Q2", 0.2f, 0.9f, 0.5f, 0.1f, 1), Item("Q4", 0.4f, 0.9f, 0.5f, 0.1f, 5), Item("Q6", 0.6f, 0.9f, 0.5f, 0.1f, 3), Item("Q8", 0.8f, 0.9f, 0.5f, 0.1f, 2) };
        super.LB_BC = 18; super.UB_CB = 0.074f; super.LB_AB = 13.5f; super.UB_BA = 0.056f; super.LB_AC = 27; super.UB_CA = 0.037f;
        super.startPlaying();
        session.Run("frames 1");
        engine = super.CATSelectEngine;
        pipes = HostSession.Script<PipeMaster>("PipeMaster");
    }

    public void Dispose() { session.Dispose(); }

    [Fact]
    public void TheEstimateStepsToTheNextHarderItemAfterARightAnswerAndToTheNextEasierAfterAWrongOne()
    {
        // selectedItem is static, so setting it gives the answer methods a known item without
        // calling selectQuestion.
        CATSelectEngine.selectedItem = Item("Q", 0.5f, 0.5f, 0.5f, 0.5f);
        engine.answeredCorrect();
        // 0.4 and 0.6 are the p values of Q4 and Q6, the pool items on either side of 0.5.
        Assert.Equal(0.4f, SuperScript.player.achievEstimate);
        engine.answeredIncorrect();
        Assert.Equal(0.6f, SuperScript.player.achievEstimate);
        Assert.Equal(0.125f, SuperScript.player.prevProbA);
    }

    [Fact]
    public void TheLikelihoodRatiosGradeBeforeTheMaximumTestLengthOnlyWhenTheBoundsAreMet()
    {
        CATSelectEngine.selectedItem = Item("Q", 0.5f, 0.9f, 0.1f, 0.1f);
        engine.answeredCorrect();
        Assert.Equal("B", SuperScript.player.prevScore);
        Assert.False(engine.training);
        engine.answeredCorrect();
        // 81 equals (0.9 / 0.1) squared, which is above the LB_AB of 13.5 set in the constructor;
        // the single-answer value 9 is below it.
        Assert.Equal(81f, SuperScript.player.likeliRatioAB, 2);
        Assert.Equal("A", SuperScript.player.prevScore);
        Assert.True(engine.training);
        session.Run("frames 1");
        Assert.True(pipes.AGradeBubble.activeSelf);
        Assert.Contains("A student", session.File("Assets/Games/G/Players/Ann/LoggingData.txt"));
    }

    /// <summary>Two answers short of the maximum length the first keeps the starting B and the second forces A;
    /// one answer short the first forces C, which the second then keeps.</summary>
    [Theory]
    [InlineData(2, "B", "A")]
    [InlineData(1, "C", "C")]
    public void FromTheMaximumTestLengthTheNearestGradeIsForcedAndKept(int answersShort, string first, string second)
    {
        CATSelectEngine.selectedItem = Item("Q", 0.5f, 0.9f, 0.5f, 0.1f);
        // The incorrect count is set straight to MTL minus answersShort, so no answering is needed
        // to get that close to the maximum.
        SuperScript.player.numOfIncorrectAns = engine.MTL - answersShort;
        engine.answeredCorrect();
        Assert.Equal(first, SuperScript.player.prevScore);
        engine.answeredCorrect();
        Assert.Equal(second, SuperScript.player.prevScore);
    }

    [Fact]
    public void TheQuestionWithTheHighestUtilityComesFirstAndEachOnlyOnce()
    {
        // Q4 and then Q6 hold the two largest uijCA values, 5 and 3, and each pick leaves myPool.
        Assert.Equal("Q4", engine.selectQuestion().question.question);
        Assert.Equal("Q6", engine.selectQuestion().question.question);
        Assert.Equal(2, SuperScript.myPool.Count);
        Assert.Equal("Q4" + Environment.NewLine + "Q6" + Environment.NewLine, session.File("Assets/Games/G/Players/Ann/LoggingData.txt"));
    }

    [Fact]
    public void MissedQuestionsQueueAndTheSessionsEndGivesAnEmptyItem()
    {
        engine.selectQuestion();
        engine.answeredIncorrect();
        Assert.Equal("Q4", engine.selectWrongAnswer().question.question);
        Assert.Null(engine.selectWrongAnswer().question);
        engine.sessionNum = 0;
        Assert.Null(engine.selectQuestion().question);
    }

    [Fact]
    public void ABatchOfNineIsToppedUpWithMissedQuestionsThenEmptyItems()
    {
        engine.selectQuestion();
        engine.answeredIncorrect();
        List<Item> nine = engine.selectNineQuestions();
        Assert.Equal(9, nine.Count);
        // Three of the four pool items are left after selectQuestion, which matches the three
        // slots before the missed Q4 at slot 3.
        Assert.Equal(new[] { "Q4", null, null }, nine.Skip(3).Take(3).Select(i => i.question == null ? null : i.question.question));
    }

    [Fact]
    public void ABatchStopsWhenTheSessionsTurnsAreSpentAndIsToppedUpWithoutRepeats()
    {
        engine.selectQuestion();
        engine.answeredIncorrect();
        // With sessionNum 2, the missed Q4 already sits at slot 2, and Distinct shows that none of
        // the first three names repeats.
        engine.sessionNum = 2;
        List<string> nine = engine.selectNineQuestions().Select(i => i.question == null ? null : i.question.question).ToList();
        Assert.Equal(3, nine.Take(3).Distinct().Count());
        Assert.Equal("Q4", nine[2]);
        Assert.All(nine.Skip(3), Assert.Null);
        Assert.Equal(9, nine.Count);
    }
}
