/*
 * Runs each main-menu job through a fresh host session. It calls MainMenuMaster's handlers, picks
 * dropdown options and types into fields, then checks the dropdowns, the active scene, the shown
 * windows and the files written under the temporary Assets folder. The player tests first build a
 * game with Editor.Make, then go through play/games and startGame, so they depend on the files
 * that helper writes.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The main menu's jobs, M1 to M8, run through the host.</summary>
public class MenuTests
{
    /// <summary>
    /// Reads a dropdown's option texts in order, found through the host's path lookup, so a test
    /// can compare the whole list at once.
    /// </summary>
    static string[] Options(string path) { return GameHost.Find(path).GetComponent<Dropdown>().options.Select(o => o.text).ToArray(); }

    [Fact]
    public void M1_ListsProjectsAndGamesWhenTheMenuOpens()
    {
        // The empty Geometry folder is made before the host starts, so it has to be listed when
        // the play panel opens.
        using var s = new HostSession(dir => Directory.CreateDirectory(Path.Combine(dir, "Assets/Games/Geometry")));
        // Editing is opened and cancelled before play is opened, and each list is read only once
        // its panel is showing.
        s.Run("call MainMenuMaster switchToEdit", "call MainMenuMaster cancelEdit", "call MainMenuMaster switchToPlay");
        Assert.Equal(new[] { "Geometry" }, Options("play/games"));
        s.Run("call MainMenuMaster cancelPlay", "call MainMenuMaster switchToEdit");
        Assert.Equal(new[] { "Sample" }, Options("edit/projects"));
    }

    [Fact]
    public void M2_AddsANewProjectButNotAnEmptyName()
    {
        using var s = new HostSession();
        s.Run("call MainMenuMaster switchToEdit", "call MainMenuMaster switchToAdd", "call MainMenuMaster AddNewGame");
        // With nothing typed the add is refused: the projects list keeps its single Sample entry
        // and the name field stays open.
        Assert.Single(HostSession.Script<MainMenuMaster>("MainMenuMaster").projects.options);
        Assert.NotNull(GameObject.Find("NewGameName"));

        s.Run("type NewGameName Algebra", "call MainMenuMaster AddNewGame");
        Assert.Contains("Algebra", Options("edit/projects"));
        // A new project gets an empty Order.txt and an Assets subfolder, and the name field closes
        // on success.
        Assert.Equal("", s.File("Assets/Projects/Algebra/Order.txt"));
        Assert.True(s.Exists("Assets/Projects/Algebra/Assets"));
        Assert.Null(GameObject.Find("NewGameName"));
    }

    [Fact]
    public void M3_RemovesTheChosenProjectOnlyAfterTheConfirmation()
    {
        using var s = new HostSession(dir => Directory.CreateDirectory(Path.Combine(dir, "Assets/Projects/Algebra")));
        s.Run("call MainMenuMaster switchToEdit", "pick edit/projects Algebra", "call MainMenuMaster removeProject");
        // removeProject only opens the confirmation. The folder is deleted only through
        // deleteGame, and cancelRemove leaves it in place.
        Assert.NotNull(GameObject.Find("edit/removeGame"));
        s.Run("call MainMenuMaster cancelRemove");
        Assert.True(s.Exists("Assets/Projects/Algebra"));

        s.Run("call MainMenuMaster removeProject", "call MainMenuMaster deleteGame");
        Assert.False(s.Exists("Assets/Projects/Algebra"));
        Assert.Equal(new[] { "Sample" }, Options("edit/projects"));
        Assert.Null(GameObject.Find("edit/removeGame"));
    }

    [Fact]
    public void M4_OpensTheChosenProjectInTheEditor()
    {
        using var s = new HostSession();
        s.Run("call MainMenuMaster switchToEdit", "call MainMenuMaster LoadEdit", "frames 1");
        Assert.Equal("EditGame", SceneManager.GetActiveScene().name);
        Assert.Equal("Sample", HostSession.Script<SuperScript>("SuperScript").getProjectName());
        Assert.NotNull(GameObject.Find("EditorMaster"));
    }

    [Fact]
    public void M5_ChoosingAGameLoadsItsItemsAndPlayersAndRefusesQuestionsOutOfLine()
    {
        using var s = new HostSession();
        Editor.Make(s, "Algebra", 3, true, 3, 1, 0);
        Directory.CreateDirectory(Path.Combine(s.Folder, "Assets/Games/Algebra/Players/Bob"));
        s.Run("call MainMenuMaster switchToPlay", "pick play/games Algebra", "call MainMenuMaster startGame");
        Assert.Equal(3, SuperScript.pool.Count);
        // Bob's folder is made by hand before startGame, which is enough for the players dropdown
        // to list him.
        Assert.Equal(new[] { "Bob" }, Options("play/userNamePanel/oldPlayerPanel/players"));
        Assert.NotNull(GameObject.Find("play/userNamePanel"));
        Assert.Equal(18f, HostSession.Script<SuperScript>("SuperScript").LB_BC, 1);

        string questions = Path.Combine(s.Folder, "Assets/Games/Algebra/Questions.txt");
        // Renaming Q1 in Questions.txt takes the questions out of line with the items. The panel
        // is hidden first, so its absence at the end shows that startGame stopped before reopening
        // it.
        File.WriteAllText(questions, File.ReadAllText(questions).Replace("Q1", "Changed"));
        string shown = s.Run("call play/userNamePanel SetActive false", "call MainMenuMaster startGame", "show errorWindow");
        Assert.Contains("Questions not in line with item questions", shown);
        Assert.Null(GameObject.Find("play/userNamePanel"));
    }

    [Fact]
    public void M6_RegistersANewPlayerButNotAnEmptyOrTakenName()
    {
        using var s = new HostSession();
        Editor.Make(s, "Algebra", 4, true, 4, 1, 0);
        s.Run("call MainMenuMaster switchToPlay", "pick play/games Algebra", "call MainMenuMaster startGame");
        Assert.Contains("cannot be empty", s.Run("call MainMenuMaster saveUserName", "show errorWindow"));
        s.Run("call errorWindow SetActive false", "type play/userNamePanel/newUserName Ann", "call MainMenuMaster saveUserName");
        string player = "Assets/Games/Algebra/Players/Ann/";
        // Only the first profile line is checked, trimmed of any trailing carriage return.
        Assert.Equal("Ann", s.File(player + "PlayerProfile.txt").Split('\n')[0].Trim());
        string[] items = File.ReadAllLines(Path.Combine(s.Folder, player + "MyItems.txt"));
        Assert.Equal(17, items.Length);
        // Each item's distance from the median (0.4) stands in its own column, as Items.txt orders them.
        Assert.Equal(items[2].Split('|').Select(p => System.Math.Round(System.Math.Abs(float.Parse(p) - 0.4f), 4)), items[12].Split('|').Select(p => System.Math.Round(float.Parse(p), 4)));
        Assert.Contains("Ann", s.File(player + "LoggingData.txt"));
        Assert.NotNull(GameObject.Find("successWindow"));

        // startGame reopens the panel, and saving again without retyping is refused as a name that
        // already exists.
        s.Run("call MainMenuMaster startGame");
        Assert.Contains("already exists", s.Run("call MainMenuMaster saveUserName", "show errorWindow"));
    }

    [Fact]
    public void M7_PlaysAsANewPlayer()
    {
        using var s = new HostSession();
        Editor.Make(s, "Algebra", 3, true, 3, 1, 0);
        Editor.Play(s, "Algebra", "Ann");
        Assert.Equal("PipesScene", SceneManager.GetActiveScene().name);
        Assert.NotNull(HostSession.Script<SuperScript>("SuperScript").CATSelectEngine);
        Assert.Equal("Ann", SuperScript.player.playerName);
    }

    [Fact]
    public void M7_PlaysAsAnOldPlayerAndRefusesAnOldPlayerPanelWithNoPlayer()
    {
        using var s = new HostSession();
        Editor.Make(s, "Algebra", 3, true, 3, 1, 0);
        // The old-player panel is forced open while the game has no players, so playGame has no
        // name to use and the scene stays on MainMenu.
        string shown = s.Run("call MainMenuMaster switchToPlay", "pick play/games Algebra", "call MainMenuMaster startGame",
            "call play/userNamePanel/oldPlayerPanel SetActive true", "call MainMenuMaster playGame", "show errorWindow");
        Assert.Contains("Please choose a user name", shown);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);

        s.Run("call errorWindow SetActive false", "type play/userNamePanel/newUserName Ann", "call MainMenuMaster saveUserName",
            "type play/userNamePanel/newUserName Bob", "call MainMenuMaster saveUserName");
        // Bob's items out of line with the questions keep the menu open, and Ann then plays with her items alone.
        string items = Path.Combine(s.Folder, "Assets/Games/Algebra/Players/Bob/MyItems.txt");
        File.WriteAllText(items, File.ReadAllText(items).Replace("Q1", "Changed"));
        shown = s.Run("call MainMenuMaster startGame", "pick play/userNamePanel/oldPlayerPanel/players Bob", "call MainMenuMaster playGame", "show errorWindow");
        Assert.Contains("Questions not in line with item pool questions", shown);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        s.Run("call errorWindow SetActive false", "pick play/userNamePanel/oldPlayerPanel/players Ann", "call MainMenuMaster playGame");
        Assert.Equal("PipesScene", SceneManager.GetActiveScene().name);
        Assert.Equal("Ann", SuperScript.player.playerName);
        Assert.Equal(3, SuperScript.myPool.Count);
    }

    [Fact]
    public void M8_NavigatesThePanelsAndQuits()
    {
        using var s = new HostSession();
        s.Run("call MainMenuMaster switchToEdit", "call MainMenuMaster switchToAdd");
        Assert.NotNull(GameObject.Find("addGame"));
        s.Run("call MainMenuMaster cancelAdd", "call MainMenuMaster cancelEdit", "call MainMenuMaster switchToPlay");
        Assert.NotNull(GameObject.Find("play"));
        Assert.Null(GameObject.Find("mainMenu"));
        s.Run("call MainMenuMaster cancelPlay");
        Assert.NotNull(GameObject.Find("mainMenu"));
        // quit makes the host print its quit line and set Stopped.
        Assert.Contains("the game asked to quit", s.Run("call MainMenuMaster quit"));
        Assert.True(s.Host.Stopped);
    }
}
