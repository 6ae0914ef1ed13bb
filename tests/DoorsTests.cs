using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The Locked doors game, D1 to D4, played through the host.</summary>
public class DoorsTests
{
    static LockedDoorsMaster Master { get { return HostSession.Script<LockedDoorsMaster>("LockedDoorsMaster"); } }
    static DoorScript Door(string path) { return GameHost.Find(path).GetComponent<DoorScript>(); }
    /// <summary>
    /// The door's question text is "Q" followed by the number, so dropping the first character
    /// leaves the number: "Q12" gives "12".
    /// </summary>
    static string Number(string door) { return GameHost.Find(door).transform.Find("Question/Text").GetComponent<Text>().text.Substring(1); }

    /// <summary>Clicks the door, drags the key that shows TEXT onto it and clicks it again.</summary>
    static string Drop(HostSession s, string door, string key)
    {
        // The "=" path step picks the key by the text it shows, not by its index. The first click
        // shows the door's keys and the last click hides them again.
        return s.Run("click " + door, "drag \"Keys/Viewport/Content/=" + key + "\" " + door, "click " + door);
    }

    /// <summary>
    /// The right key is "A" plus the door's question number, following the answer naming that
    /// Editor.Questions uses.
    /// </summary>
    static string Open(HostSession s, string door) { return Drop(s, door, "A" + Number(door)); }

    [Fact]
    public void D1_OpensWithNineDoorsInThreeRowsTheirKeysAndLines()
    {
        using var s = new HostSession();
        Editor.Session(s);
        Play.ToDoors(s, "frustration");
        s.Run("frames 1");
        Assert.Equal("LockedDoorsScene", Play.Scene);
        // Nine doors in three rows of three, and each door offers four keys: its right answer and
        // three wrong ones.
        Assert.Equal(new[] { 3, 3, 3 }, new[] { "TopRow", "MiddleRow", "BottomRow" }.Select(r => GameObject.Find(r).transform.childCount));
        Assert.All(Object.FindObjectsOfType(typeof(DoorScript)).Cast<DoorScript>(), d => Assert.Equal(4, d.keys.Count));
        Assert.Equal(6, GameObject.Find("Canvas").transform.Cast<Transform>().Count(t => t.name == "image(Clone)"));
        Assert.Equal(new Color(0.1582854f, 0.9150943f, 0.06474723f), GameObject.Find("TimeText/Image").GetComponent<Image>().color);
        Assert.Equal("silence", Master.bgm.clip.name);
        // Top-row doors start Locked and middle-row ones Blocked. D3 shows MiddleRow/#0 turning
        // Locked once TopRow/#0 opens.
        Assert.Equal(new[] { DoorState.Locked, DoorState.Blocked }, new[] { Door("TopRow/#1").state, Door("MiddleRow/#1").state });
    }

    [Fact]
    public void D1_TooFewQuestionsSendTheSessionBack()
    {
        using var s = new HostSession();
        Editor.Make(s, "Algebra", 10, true, 9, 7, 5, 3, 1, 0);
        Editor.Play(s, "Algebra", "Ann");
        Play.ToDoors(s, "frustration");
        Assert.Equal("PipesScene", Play.Scene);
        Assert.Equal("Pipes", HostSession.Script<SuperScript>("SuperScript").prevScene);
    }

    [Fact]
    public void D2_ClickingADoorShowsItsQuestionAndKeysAndAgainHidesThem()
    {
        using var s = new HostSession();
        Editor.Session(s);
        Play.ToDoors(s, "relaxation");
        // TopRow/#1 is Locked but its keys are not yet found, so they show half transparent and
        // disabled and cannot be dragged, unlike the keys of TopRow/#0 below.
        s.Run("click TopRow/#1");
        Assert.True(GameHost.Find("TopRow/#1/Question").activeSelf);
        Transform keys = GameObject.Find("Keys/Viewport/Content").transform;
        Assert.Equal(4, keys.childCount);
        Assert.All(keys.Cast<Transform>(), k => Assert.False(k.GetComponent<KeyScript>().enabled));
        Assert.Equal(0.5f, keys.GetChild(0).Find("Image").GetComponent<Image>().color.a);
        Assert.Contains("cannot be dragged", s.Run("drag \"Keys/Viewport/Content/#0\" TopRow/#1"));

        s.Run("click TopRow/#1");
        Assert.Equal(0, keys.childCount);
        Assert.False(GameHost.Find("TopRow/#1/Question").activeSelf);
        s.Run("click TopRow/#0");
        Assert.All(keys.Cast<Transform>(), k => Assert.True(k.GetComponent<KeyScript>().enabled));
        // A key let go off any door goes back to its own slot.
        string[] order = keys.Cast<Transform>().Select(k => k.Find("Text").GetComponent<Text>().text).ToArray();
        s.Run("drag \"Keys/Viewport/Content/#1\" ScoreText");
        Assert.Equal(order, keys.Cast<Transform>().Select(k => k.Find("Text").GetComponent<Text>().text));
    }

    [Fact]
    public void D3_TheRightKeyOpensTheDoorAndAWrongOneDeducts()
    {
        using var s = new HostSession();
        Editor.Session(s);
        Play.ToDoors(s, "relaxation");
        string door = "TopRow/#0";
        // "X" plus the number is one of the door's wrong answers, and the score is still 0
        // afterwards.
        Drop(s, door, "X" + Number(door));
        Assert.Equal(0, Master.score);
        s.Run("click " + door);
        // Clicking the door after a wrong drop shows its question with the chosen wrong answer in
        // red.
        Assert.Equal("Q" + Number(door) + " <color=red>X" + Number(door) + "</color>", Play.Text(door + "/QuestionIncorrect/Text"));
        s.Run("frames 110", "click " + door);

        // Opening the door adds 10 points, makes MiddleRow/#0 Locked, finds the keys of TopRow/#1
        // and turns the door's lines green.
        Open(s, door);
        Assert.Equal(DoorState.Opened, Door(door).state);
        Assert.Equal("Score: 10", Play.Text("ScoreText/Text"));
        Assert.Equal(DoorState.Locked, Door("MiddleRow/#0").state);
        Assert.True(Door("TopRow/#1").keysFound);
        Assert.All(Door(door).lines, line => Assert.Equal(new Color(0, 1, 0), line.GetComponent<Image>().color));
        // An opened door spawns no keys, and clicking it twice shows and hides its bubble.
        Assert.DoesNotContain("error", s.Run("click " + door, "click " + door, "click " + door));
        Assert.True(GameHost.Find(door + "/QuestionCorrect").activeSelf);
        s.Run("click " + door);

        // A key on a blocked door does nothing.
        Open(s, "MiddleRow/#1");
        Assert.Equal(DoorState.Blocked, Door("MiddleRow/#1").state);
        Assert.Equal(10, Master.score);
    }

    [Fact]
    public void D4_OpeningTheGoalEndsTheGameWithTheTimeBonus()
    {
        using var s = new HostSession();
        Editor.Session(s);
        Play.ToDoors(s, "relaxation");
        // Each door in this order is Locked with its keys found by the time it is opened, so all
        // eight open at 10 points each, giving 80.
        foreach (string door in new[] { "TopRow/#0", "TopRow/#2", "TopRow/#1", "MiddleRow/#1", "BottomRow/#0", "BottomRow/#1", "MiddleRow/#0", "MiddleRow/#2" })
            Open(s, door);
        Assert.Equal(80, Master.score);
        // BottomRow/#2 is the goal, and dropping its key ends the game without a third click. 110
        // is 80 from the eight doors, 10 for the goal and the bonus of 20.
        s.Run("click BottomRow/#2", "drag \"Keys/Viewport/Content/=A" + Number("BottomRow/#2") + "\" BottomRow/#2");
        Assert.Equal("Score: 110", Play.Text("ScoreText/Text"));
        Assert.Equal("You got a bonus of 20 for finishing early!", Play.Text("scoreBonusPanel/Bonus Text"));
        s.Run("call LockedDoorsMaster bonusContinue");
        Assert.Equal("valence-arousal-map", Play.Scene);
    }

    [Fact]
    public void FreedKeysOpenOnlyTheDoorWhoseKeysMatchInOrder()
    {
        using var s = new HostSession();
        Editor.Session(s);
        Play.ToDoors(s, "relaxation");
        DoorScript door = Door("MiddleRow/#1");
        // Freeing a door's keys in reverse order does not mark them found, while the same keys in
        // order after four unrelated ones do.
        var reversed = door.keys.AsEnumerable().Reverse().ToList();
        Master.freeDependencies(reversed);
        Assert.False(door.keysFound);
        Master.freeDependencies(new[] { "a", "b", "c", "d" }.Concat(door.keys).ToList());
        Assert.True(door.keysFound);
    }
}
