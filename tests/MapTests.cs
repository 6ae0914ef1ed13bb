/*
 * Takes a fresh host session to the valence-arousal map, then checks the tile grid, the hover
 * behaviour and what choosing a mood tile sets for the Car game.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The mood map, V1 and V2, and the mechanics each mood sets.</summary>
public class MapTests
{
    [Fact]
    public void V1_BuildsTheGridOfMoodTilesWithEmojiThatShowWhileHovered()
    {
        using var s = new HostSession();
        Editor.Session(s);
        Play.EndPipes(s, 0);
        Assert.Equal("valence-arousal-map", Play.Scene);
        var tiles = Object.FindObjectsOfType(typeof(TileScript)).Cast<TileScript>().ToList();
        // Tiles share names, so these counts show how many cells each mood covers.
        Assert.Equal(25, tiles.Count);
        Assert.Equal(6, tiles.Count(t => t.name == "boredom"));
        Assert.All(tiles, t => Assert.Equal(UnityEngine.UI.RenderMode.WorldSpace, t.GetComponent<UnityEngine.UI.Canvas>().renderMode));
        Assert.Equal(4, tiles.Count(t => t.name == "frustration"));
        Assert.NotEqual(tiles[0].GetComponent<Renderer>().material.color.r, tiles[24].GetComponent<Renderer>().material.color.r);
        // Splitting with a limit of 3 drops the first two printed lines, and removing carriage
        // returns lets the check hold on Windows line endings.
        Assert.Equal("boredom\n  tileEmojiPrefab(Clone)", s.Run("hover boredom", "show boredom").Split('\n', 3)[2].Trim().Replace("\r", ""));
        Assert.Equal(1.5f, GameObject.Find("boredom").transform.localScale.x);
        s.Run("leave boredom");
        Assert.False(GameObject.Find("boredom").transform.GetChild(0).gameObject.activeSelf);
    }

    [Theory]
    [InlineData("boredom", false, false, "red", "active")]
    [InlineData("frustration", true, true, "green", "relaxing")]
    [InlineData("relaxation", false, false, "orange", "normal")]
    public void V2_AMoodTileSetsTheMechanicsAndOpensTheQueuedGame(string mood, bool minDeduction, bool maxTime, string color, string audio)
    {
        using var s = new HostSession();
        Editor.Session(s);
        Play.ToCar(s, 0, mood);
        Assert.Equal("CarScene", Play.Scene);
        GameMechanics mechanics = HostSession.Script<SuperScript>("SuperScript").getGameMechanics();
        // Comparing one tuple reports all four mechanics together when it fails.
        Assert.Equal((minDeduction, maxTime, color, audio), (mechanics.minDeduction, mechanics.maxTimeLimit, mechanics.imageColor, mechanics.audioType));
    }
}
