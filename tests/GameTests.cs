/*
 * Starts one game for the whole test class and drives it through Player.Run commands (tap, click,
 * wait, slide), checking the text each command returns and the scene objects behind it. Because
 * the game is shared, each test that plays a level first goes back to level select through Enter
 * or ToLevelSelect. Tests that change the shared save data or volume hand the save back to
 * GameSaveData.FixedData or set the slider back to 1 at their end.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Starts the game once, as the example does, with a save file of its own that has Water level 3
/// passed.
/// </summary>
public class StartedGame
{
    /// <summary>
    /// Title holds Player.Describe right after start; LevelSelect holds the text returned by the
    /// first tap.
    /// </summary>
    public readonly string Title;
    public readonly string LevelSelect;

    public StartedGame()
    {
        // A new Guid names the folder, so the game starts from only the save written below.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid());
        var saved = new GameSaveData();
        // Index 2 is level 3, which is why the title test expects "Level3(on)" and a PassNum of 1.
        saved.WaterlevelPassData[2] = true;
        // SavePath lies inside this folder, so the folder is made before the save is written.
        Directory.CreateDirectory(Application.persistentDataPath + "/Save");
        IOHelper.SetData(GameTests.SavePath, saved);
        Player.Start();
        Title = Player.Describe();
        LevelSelect = Player.Run("tap TouchArea");
    }
}

/// <summary>
/// xUnit builds one StartedGame for all tests here. State left by one test is seen by the next, and
/// the order is not fixed.
/// </summary>
public class GameTests : IClassFixture<StartedGame>
{
    private readonly StartedGame _game;

    public GameTests(StartedGame game)
    {
        _game = game;
    }

    internal static string SavePath => Application.persistentDataPath + "/Save/GameData.sav";

    /// <summary>
    /// The path goes through the root object GameRoot to its named child; a missing child gives a
    /// NullReferenceException.
    /// </summary>
    private static AudioSource Source(string name) => GameObject.Find("GameRoot/" + name).GetComponent<AudioSource>();

    /// <summary>
    /// Back to level select with the theme chosen, then the level entered and its columns risen.
    /// </summary>
    private static string Enter(string theme, int level)
    {
        // A previous test may have left a level open, so the game returns to level select first.
        // "wait 5" then lets the columns finish rising before the board is described.
        ToLevelSelect();
        Player.Run("tap " + theme);
        Player.Run("tap Level" + level);
        return Player.Run("wait 5");
    }

    private static void ToLevelSelect()
    {
        // Back is tapped only while the game panel shows, so an already-open level select is left
        // as it is.
        if (UIManager.Instace._gamePanel.isShowing)
        {
            Player.Run("tap Back");
        }
    }

    [Fact]
    public void TitleShowsWithWaterMusicAndATapOpensLevelSelectWithTheSavedPasses()
    {
        Assert.StartsWith("window StartPanel: TouchArea", _game.Title);
        Assert.Contains("music WaterBG", _game.Title);
        Assert.StartsWith("window LevelPanel: Water Desert Level1 Level2 Level3(on) Level4", _game.LevelSelect);
        // The only saved pass is Water level 3, so the count is 1.
        Assert.Contains("PassNum=\"1\"", _game.LevelSelect);
    }

    [Fact]
    public void LevelOneBuildsTheWaterBoardAndBackRemovesIt()
    {
        var board = Enter("Water", 1);
        Assert.StartsWith("window GamePanel", board);
        Assert.Contains("music WaterBG", board);
        Assert.Contains("camera (1.6, 21.49, -4) angles (90, 0, 0)", board);
        Assert.Contains("level level1 at (0, 0, 0), 12 columns", board);
        Assert.Contains("cube ReflectCube at (1.8, 5.2, -1.8)", board);
        Assert.Contains("cube EndCube at (1.8, 5.2, -3.6)", board);
        // Counts cubes whose parent holds a Cubecolumn. Level 1 places 4 of them on columns.
        Assert.Equal(4, UnityEngine.Object.FindObjectsOfType<BaseCube>().Count(c => c.transform.parent.GetComponent<Cubecolumn>() != null));

        var back = Player.Run("tap Back");
        Assert.StartsWith("window LevelPanel", back);
        // After Back, the camera returns to the level-select view, and no cube outlives the
        // removed level.
        Assert.Contains("camera (59.667, 11.618, -13.471) angles (53.356, 0, 0)", back);
        Assert.DoesNotContain("level ", back);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<BaseCube>());
    }

    [Fact]
    public void DesertLevelStandsFurtherAlongMinusZWithItsOwnMusicAndCamera()
    {
        var board = Enter("Desert", 1);
        Assert.Contains("music DesertBG", board);
        Assert.Contains("camera (1.79, 21.29, -50.7) angles (90, 0, 0)", board);
        Assert.Contains("level level1 at (0, 0, -46.9), 12 columns", board);
        Assert.Contains("cube LihuoCube at (0, 5.2, -48.7)", board);
    }

    [Fact]
    public void LevelTenLoadsTheThemesEndLevel()
    {
        // Level 10 of each theme loads an "End" prefab clone, placed at its own offset rather than
        // at the theme's level origin.
        Assert.Contains("level WaterLevelEnd(Clone) at (-0.6, 1, 0)", Enter("Water", 10));
        Assert.Contains("level DesertLevelEnd(Clone) at (-0.5, 1, -46.85)", Enter("Desert", 10));
        Assert.DoesNotContain("level ", Player.Run("tap Back"));
    }

    [Fact]
    public void ALevelWithoutDataGivesAnEmptyBoardThatCanBeLeft()
    {
        var board = Enter("Water", 5);
        Assert.Contains("12 columns", board);
        Assert.DoesNotContain("cube ", board);
        Assert.StartsWith("window LevelPanel", Player.Run("tap Back"));
    }

    [Fact]
    public void BeamGoesFromTheSourceOffTheMirrorToTheGoal()
    {
        var board = Enter("Water", 1);
        // Each segment stops 0.5 short of the cube it meets. The first ends at x 1.3 before the
        // mirror at 1.8. The second leaves the mirror and ends at z -3.1, before the goal at -3.6.
        Assert.Contains("beam (-1.8, 5.2, -1.8) -> (1.3, 5.2, -1.8) white, (1.8, 5.2, -1.8) -> (1.8, 5.2, -3.1) white", board);
        Assert.Contains("beam (0, 5.2, -5.4) -> (0, 5.2, -4.1) white\n", board);
    }

    [Fact]
    public void ClickingAMirrorTurnsItAQuarterWithASoundAndTheBeamFollows()
    {
        Enter("Water", 1);
        // Clearing the clip means any clip found afterwards comes from this click, either "11" or
        // "22".
        Source("EffectAudio").clip = null;
        // The two numbers are world x and z, here the mirror at (0, 5.2, -3.6).
        Player.Run("click 0 -3.6");
        Assert.Contains(Source("EffectAudio").clip.name, new[] { "11", "22" });

        // Six seconds lets the quarter turn finish, leaving the mirror at angle 90.
        var board = Player.Run("wait 6");
        Assert.Contains("cube ReflectCube at (0, 5.2, -3.6) angle 90", board);
        Assert.Contains("beam (0, 5.2, -5.4) -> (0, 5.2, -4.1) white, (0, 5.2, -3.6) -> (1.3, 5.2, -3.5", board);
    }

    [Fact]
    public void ClickingAnEmptyColumnOrOffTheBoardChangesNothing()
    {
        var cubes = Enter("Water", 1).Split('\n').Where(l => l.StartsWith("cube")).ToList();
        Source("EffectAudio").clip = null;
        // (1.8, -5.4) is a column with no cube, and (30, 30) lies off the board. A still-null clip
        // shows that neither played a sound.
        Player.Run("click 1.8 -5.4");
        var board = Player.Run("click 30 30");
        Assert.Null(Source("EffectAudio").clip);
        Assert.Equal(cubes, board.Split('\n').Where(l => l.StartsWith("cube")));
    }

    [Fact]
    public void WaterCubeGivesTheBeamItsColourAndKindAndATransferSendsItOutOfItsPartner()
    {
        var board = Enter("Water", 2);
        // The beam is white up to the water cube at x 1.8 and blue after it.
        Assert.Contains("beam (5.4, 5.2, -5.4) -> (2.3, 5.2, -5.4) white, (1.8, 5.2, -5.4) -> (1.8, 5.2, -4.1) blue", board);
        Assert.Contains("cube EndCube at (1.8, 5.2, -3.6) angle 0 shows num0", board);
        // The beam enters the transfer cube and ends at x -0.5. It comes out of the partner at
        // (0.4, -3.6).
        Assert.Contains("beam (-1.8, 5.2, 0) -> (-0.5, 5.2, 0) white, (0.4, 5.2, -3.6) -> (1.3, 5.2, -3.6) white", board);
    }

    [Fact]
    public void LevelWithTwoGoalsPassesOnlyOnceBothHoldAndTheTurnedPartnerLightsTheSecond()
    {
        var board = Enter("Water", 2);
        Assert.Contains("cube EndCube at (0, 5.2, -1.8) angle 0 shows num1", board);
        // One goal still needs a hit, so level 2 is not yet passed.
        Assert.False(GameRoot.instance.SaveData.GetPass(2, LevelStyle.Water));

        Player.Run("click 0 -3.6");
        board = Player.Run("wait 5");
        Assert.Contains("cube EndCube at (0, 5.2, -1.8) angle 0 shows num0", board);
        Assert.True(GameRoot.instance.SaveData.GetPass(2, LevelStyle.Water));
    }

    [Fact]
    public void GoalNeedingTwoHitsPassesTheLevelWhichIsShownAndSaved()
    {
        // Another test may already have passed level 1, so the flag is cleared first.
        GameRoot.instance.SaveData.WaterlevelPassData[0] = false;
        Assert.Contains("cube EndCube at (1.8, 5.2, -3.6) angle 0 shows num1", Enter("Water", 1));
        Player.Run("click 0 -3.6");
        // After 2.6 seconds the goal shows num0, but the pass is not yet set; two more seconds
        // record it.
        Assert.Contains("shows num0", Player.Run("wait 2.6"));
        Assert.False(GameRoot.instance.SaveData.GetPass(1, LevelStyle.Water));

        Player.Run("wait 2");
        var select = Player.Run("tap Back");
        Assert.Contains("Level1(on) Level2", select);
        Assert.Contains($"PassNum=\"{GameRoot.instance.SaveData.WaterPassNum()}\"", select);
        // Loading from disk checks that the pass was written to the save file, not only kept in
        // memory.
        Assert.True(GameSaveData.LoadData().GetPass(1, LevelStyle.Water));
    }

    [Fact]
    public void FireBeamOnACommonFaceDoesNotCountUntilTheGoalTurnsItsFireFaceToIt()
    {
        var board = Enter("Desert", 1);
        // The red beam reaches the goal, whose centre is clicked below at z -50.5. It still shows
        // num1 because it lands on a common face.
        Assert.Contains("(0, 5.2, -48.7) -> (0, 5.2, -50) red", board);
        Assert.Contains("shows num1", Player.Run("wait 2"));
        Assert.False(GameRoot.instance.SaveData.GetPass(1, LevelStyle.Desert));

        Player.Run("click 0 -50.5");
        Assert.Contains("shows num0", Player.Run("wait 4"));
        Assert.True(GameRoot.instance.SaveData.GetPass(1, LevelStyle.Desert));
    }

    [Fact]
    public void GoalCountsABeamOnlyOnAFaceOfTheBeamsKind()
    {
        ToLevelSelect();
        // Level and goal are built outside the game flow, after leaving any open level, so no
        // board cube interferes.
        var level = new GameObject("rules").AddComponent<WaterLevel>();
        var goal = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/EndCube"), Vector3.zero, Quaternion.identity).GetComponent<EndCube>();
        goal.InitCubeData(new EndCubeInfo { Cubetype = CubeType.EndCube, TartgetCount = 1, Lmask = RayMask.Common, Rmask = RayMask.Fire, TMask = RayMask.Water, BMask = RayMask.None }, level);
        // Each tuple gives a ray direction and the face it strikes. Going +x hits the left face
        // (Common), -x the right (Fire), -z the top (Water) and +z the bottom (None), in the order
        // of the masks above.
        var faces = new[] { (1, 0, RayMask.Common), (-1, 0, RayMask.Fire), (0, -1, RayMask.Water), (0, 1, RayMask.None) };
        foreach (var (x, z, face) in faces)
        {
            foreach (RayMask kind in Enum.GetValues(typeof(RayMask)))
            {
                // AdjustRay gives false whatever the kind. A frame is run so the goal's sprite
                // updates, and it shows num0 only where the beam's kind equals the face's mask.
                Assert.False(goal.AdjustRay(new RayLineInfo(Vector3.zero, new Vector3(x, 0, z), Color.white, kind), out _));
                PlayerLoop.RunFrame();
                Assert.Equal(kind == face ? "num0" : "num1", goal.GetComponentInChildren<SpriteRenderer>().sprite.name);
            }
        }
        // Both objects are destroyed so later tests do not find them.
        UnityEngine.Object.Destroy(goal.gameObject);
        UnityEngine.Object.Destroy(level.gameObject);
    }

    [Fact]
    public void PassFlagsKeepTheirLevelAndTheme()
    {
        var data = new GameSaveData();
        data.SetPass(1, LevelStyle.Water);
        data.SetPass(10, LevelStyle.Desert);
        Assert.True(data.GetPass(1, LevelStyle.Water) && data.GetPass(10, LevelStyle.Desert));
        Assert.False(data.GetPass(10, LevelStyle.Water) || data.GetPass(1, LevelStyle.Desert));
        // Level 10 counts like any other, giving one pass per theme. Level 11 lies outside a
        // theme's ten flags and throws.
        Assert.Equal((1, 1), (data.WaterPassNum(), data.DesertPassNum()));
        Assert.Throws<IndexOutOfRangeException>(() => data.GetPass(11, LevelStyle.Water));
        GameSaveData.FixedData(GameRoot.instance.SaveData);
    }

    [Fact]
    public void UnreadableSaveFileGivesFreshDataWrittenAtOnce()
    {
        // Overwrites the shared save with text that is not a save. LoadData must then give zero
        // passes and leave a readable file on disk.
        File.WriteAllText(SavePath, "not a save file");
        Assert.Equal(0, GameSaveData.LoadData().WaterPassNum());
        Assert.NotNull(IOHelper.GetData(SavePath, typeof(GameSaveData)));
        GameSaveData.FixedData(GameRoot.instance.SaveData);
    }

    [Fact]
    public void VolumeSliderAndMuteReachBothSources()
    {
        Enter("Water", 5);
        // The slider sets both sources. Mute drops them to 0 while the slider keeps 0.5, and
        // unmuting returns them to it, even after entering a level again.
        Player.Run("slide Volume 0.5");
        Assert.Equal((0.5f, 0.5f), (Source("BgmAudio").volume, Source("EffectAudio").volume));
        Assert.Contains("Volume=0.5 Mute(on)", Player.Run("tap Mute"));
        Assert.Equal((0f, 0f), (Source("BgmAudio").volume, Source("EffectAudio").volume));
        Player.Run("tap Mute");
        Assert.Contains("Volume=0.5", Enter("Water", 5));
        Assert.Equal((0.5f, 0.5f), (Source("BgmAudio").volume, Source("EffectAudio").volume));
        // Puts the volume back to 1 for the tests that follow.
        Player.Run("slide Volume 1");
    }
}
