/*
 * Plays the Car scene through a HostSession. Each test builds the calibrated Algebra game with
 * Editor.Session and moves to the car with Play.ToCar, giving a number and a mood. It then
 * advances the game with script lines such as "frames n", "axis" and "call", and checks scene
 * objects and the Manager and Car scripts. The two static properties look the scripts up again on
 * each use instead of holding them, and each session is disposed at the end of its test.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The Car run, C1 to C3, played through the host.</summary>
public class CarTests
{
    static ManagerScript Manager { get { return HostSession.Script<ManagerScript>("Manager"); } }
    static CarScript Car { get { return HostSession.Script<CarScript>("Car"); } }

    [Fact]
    public void C1_OpensWithTheMoodsThemeAndRenewsTheRoadAheadOfTheCar()
    {
        using var s = new HostSession();
        Editor.Session(s);
        Play.ToCar(s, 0, "boredom");
        var theme = HostSession.Script<AdaptivityManagerCar>("AdaptivityManagerCar");
        // One frame lets the boredom theme take effect before its skybox, ground texture, car
        // models, timer colour, time limit and music are checked.
        s.Run("frames 1");
        Assert.Same(theme.orangeSkyBox, RenderSettings.skybox);
        Assert.Same(theme.lavaGround, theme.groundMAT.mainTexture);
        Assert.True(theme.lamboCar.activeSelf);
        Assert.False(theme.chillCar.activeSelf);
        Assert.Equal(250f / 255f, theme.timeText.color.r, 3);
        Assert.Equal(30f, Manager.timeLimit);
        Assert.Equal("silence", Manager.bgm.clip.name);

        // After 300 frames the car is past z 80, the starting Ground object is gone and cloned
        // ground pieces carry the road.
        s.Run("frames 300");
        Assert.True(Car.transform.position.z > 80);
        Assert.Null(GameObject.Find("Ground"));
        Assert.NotNull(GameObject.Find("ground(Clone)"));
        Assert.True(Manager.coins.Count + Manager.obstacles.Count > 0);
        Assert.StartsWith("Distance Travelled: 9", Play.Text("Canvas/ScoreText"));
    }

    [Fact]
    public void C2_ACoinAsksAMissedQuestionAnsweredWithTheKeys()
    {
        using var s = new HostSession();
        Editor.Session(s);
        Play.ToCar(s, 2, "boredom");
        // Up to 1400 frames are allowed for a coin to bring up the question panel.
        Assert.True(Play.Until(s, () => GameObject.Find("Canvas/questionPanel") != null, 1400));
        Play.Key(s, true);
        Assert.Equal(10, Manager.score);
        Assert.Equal(0.4f, Car.mov, 3);
        s.Run("frames 120");
        Assert.Null(GameObject.Find("Canvas/questionPanel"));

        Assert.True(Play.Until(s, () => GameObject.Find("Canvas/questionPanel") != null, 1400));
        Play.Key(s, false);
        // The wrong answer takes 5 off the 10 earned before, so 10 - 5 = 5.
        Assert.Equal(5, Manager.score);
        s.Run("frames 120");
        // No missed question is left: the next coin ends the run.
        Assert.True(Play.Until(s, () => GameObject.Find("Canvas/scorePanel") != null, 1400));
        // A time scale of 0 stops frame time while the score panel shows.
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void C3_AnObstacleSlowsTheCarAndTheCountdownEndsTheRun()
    {
        using var s = new HostSession();
        Editor.Session(s);
        Play.ToCar(s, 0, "frustration");
        // The Horizontal axis is held at -1 for four frames and then released, which leaves the
        // car at x = -5.
        s.Run("axis Horizontal -1", "frames 4", "axis Horizontal 0");
        Assert.Equal(-5f, Car.transform.position.x, 3);
        // A hit obstacle is detected through the car's slowDown playing, and after it mov is 0.3.
        Assert.True(Play.Until(s, () => Car.slowDown.isPlaying, 2200));
        Assert.Equal(0.3f, Car.mov, 3);
        Assert.True(Play.Until(s, () => GameObject.Find("Canvas/scorePanel") != null, 2300));
        // The shown score is the distance travelled divided by 80 and cut to an integer, so 800
        // gives 10 and 839 also gives 10.
        Assert.Equal("Your score is " + (int)(Manager.distanceTravelled / 80) + "!", Play.Text("Canvas/scorePanel/Score Text"));
        // Continuing from the score panel goes to the valence-arousal map and makes LockedDoors
        // the next scene.
        s.Run("call Manager scoreContinue");
        Assert.Equal("valence-arousal-map", Play.Scene);
        Assert.Equal("LockedDoors", HostSession.Script<SuperScript>("SuperScript").getScene());
    }

    [Fact]
    public void AWrongAnswerNeverTakesTheScoreBelowZero()
    {
        using var s = new HostSession();
        Editor.Session(s);
        Play.ToCar(s, 0, "boredom");
        // A wrong answer at 0 leaves the score at 0. A right answer and then a wrong one give 0 +
        // 10 - 5 = 5.
        Manager.answer(false);
        Assert.Equal(0, Manager.score);
        Manager.answer(true);
        Manager.answer(false);
        Assert.Equal(5, Manager.score);
    }
}
