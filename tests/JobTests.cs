/*
 * Drives whole game features through started scenes. Tests press, drag, tap, click and wait
 * through Commands and Host, then check tile groups, score, coins, saved prefs and files, visible
 * UI objects and the console log. ReachGameOver and ClearTwoGroups build shared starting states.
 * Later waits count from those states, so the order of steps inside a test matters.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Vectrosity;
using Xunit;

/// <summary>
/// One test a job of the game, through the scenes as the example builds them.
/// </summary>
public class JobTests : GameTest
{
    /// <summary>
    /// Best and Stars show the highScore and coin prefs stored before Menu starts; Play must make
    /// Game the active scene with a built board.
    /// </summary>
    [Fact]
    public void MenuShowsStoredBestAndCoinsAndPlayOpensGame()
    {
        PlayerPrefs.SetInt("highScore", 120);
        PlayerPrefs.SetInt("coin", 7);
        Commands.Start("Menu");
        Assert.Equal("120", TextOf("Best"));
        Assert.Equal("7", TextOf("Stars"));

        Assert.True(Commands.Click("Play"));
        Assert.Equal("Game", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.NotNull(Map.hexTileStorage);
    }

    [Fact]
    public void GameStartsWithBoardZoomShapesAndBorders()
    {
        Commands.Start("Game");
        // 61 tiles is a radius-4 board: 1 + 3·4·5, the same formula RuleTests checks for hex
        // areas.
        Assert.Equal(61, Map.hexTileStorage.Cast<HexTile>().Count(t => t != null));
        Assert.Equal(9f * Screen.height / Screen.width, Camera.main.orthographicSize, 3);
        Assert.Equal(3, HexShapeSlotManager.instance.currentShapes.Count);
        Assert.True(VectorLine.drawnLines.Count > 0);
    }

    [Fact]
    public void DropThatFitsFillsScoresRefillsAndSaves()
    {
        StartGame();
        PutShape(0, 3, 2);
        HexShapeSlotObject shape = Commands.SlotObject(0);
        // Press over slot 0, move the shape over hex (0,0) with its centerOffset added, then
        // release where the pointer already is; a frame follows each step.
        Host.Pointer(Camera.main.WorldToScreenPoint(HexShapeSlotManager.instance.slots[0].position), true, true, false);
        Host.Frame(Commands.FrameTime);
        Host.Pointer(Camera.main.WorldToScreenPoint(new Hex(0, 0).Position(true) + shape.centerOffset), false, true, false);
        Host.Frame(Commands.FrameTime);
        // The ghost shows the three hexes the line would fill before the drop.
        Assert.Equal(3, Map.GetGhostTiles().Count);
        Host.Pointer(Input.mousePosition, false, false, true);
        Host.Frame(Commands.FrameTime);

        Assert.Equal(new[] { 2, 2, 2 }, new[] { Group(0, 0), Group(1, 0), Group(2, 0) });
        Assert.True(Tile(1, 0).GetFilled());
        // One point per placed hex gives 3, and the floating label shows the same value until it
        // goes after 1.2 seconds.
        Assert.Equal(3, Score.scoreModel.currentScore);
        Assert.Equal("3", Score.scoreParent.GetChild(0).GetComponent<TMPro.TMP_Text>().text);
        // The drop replaces the used slot object, saves the session and keeps three shapes in the
        // manager.
        Assert.NotSame(shape, Commands.SlotObject(0));
        Assert.Equal(3, HexShapeSlotManager.instance.currentShapes.Count);
        Assert.Equal(1, PlayerPrefs.GetInt("Session"));
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "session.dat")));
        Commands.Wait(1.2f);
        Assert.Equal(0, Score.scoreParent.childCount);
    }

    [Fact]
    public void DropOverFilledOrOffBoardChangesNothing()
    {
        StartGame();
        Fill(1, 1, 0);
        PutShape(0, 3, 2);
        Commands.Drag(0, 0, 0);
        Commands.Drag(0, 3, 0);
        HexShapeSlotObject shape = Commands.SlotObject(0);
        Assert.Equal(0, Group(0, 0));
        Assert.Equal(0, Group(3, 0));
        Assert.Equal(0, Score.scoreModel.currentScore);
        Assert.Equal(Vector3.zero, shape.transform.localPosition);
        Assert.Equal(0.7f, shape.transform.localScale.x, 3);
        Assert.Contains(shape.shape, HexShapeSlotManager.instance.currentShapes);
    }

    [Fact]
    public void TapClearsGroupOfFiveOrMoreOnly()
    {
        StartGame();
        Fill(1, 0, 0, 1, 0, 2, 0, 3, 0, -1, 0, -2, 0);
        Fill(3, 0, 2, 1, 2, 2, 2, -1, 2);
        // Six colour-1 hexes lie in row 0 and four colour-3 hexes in row 2; tapping the group of
        // four changes nothing.
        Commands.Tap(0, 2);
        Assert.Equal(3, Group(0, 2));
        Assert.Equal(0, Score.scoreModel.currentScore);

        Commands.Tap(0, 0);
        Assert.Equal(0, Group(2, 0));
        Assert.False(Tile(2, 0).GetFilled());
        // Six cleared hexes score 65, against 50 for five in ClearTwoGroups.
        Assert.Equal(10 * 6 + 5, Score.scoreModel.currentScore);
        SpriteRenderer sprite = Tile(2, 0).transform.GetChild(0).GetComponent<SpriteRenderer>();
        // A cleared tile flashes white and reaches the asserted empty colour a second later.
        Assert.Equal(Color.white, sprite.color);
        Commands.Wait(1f);
        Assert.Equal(80f / 255, sprite.color.g, 3);
    }

    // Clears two groups of five a second apart: 50 points, then 75 through the combo
    private static void ClearTwoGroups()
    {
        // The one-second wait keeps the second tap inside the combo, which ends within the
        // following 3.5 seconds.
        StartGame();
        Fill(1, 0, 0, 1, 0, 2, 0, 3, 0, 4, 0);
        Fill(2, 0, 2, 1, 2, 2, 2, -1, 2, -2, 2);
        Commands.Tap(0, 0);
        Commands.Wait(1f);
        Commands.Tap(0, 2);
    }

    [Fact]
    public void ComboRaisesBonusAndPaysCoinsWhenItEnds()
    {
        ClearTwoGroups();
        // The second clear of 50 pays 75, just as CalculatePoint turns 10 into 15 on its second
        // call in RuleTests.
        Assert.Equal(50 + 75, Score.scoreModel.currentScore);
        Assert.Contains("sound: sfx3" + System.Environment.NewLine + "sound: sfx4", output.ToString());
        Assert.Equal("Combo x1 points!", TextOf("Combo"));
        Assert.True(Find("ComboBar").GetComponent<Image>().fillAmount > 0.9f);

        // When the combo ends it pays two coins, blanks the Combo text, and spawns one splash and
        // two coin objects under scoreParent.
        Commands.Wait(3.5f);
        Assert.Equal(2, Score.scoreModel.coin);
        Assert.Equal("", TextOf("Combo"));
        Assert.Equal(1, Score.scoreParent.Cast<Transform>().Count(t => t.name == "ComboSplash(Clone)"));
        Assert.Equal(2, Score.scoreParent.Cast<Transform>().Count(t => t.name == "Coin(Clone)"));
    }

    [Fact]
    public void OnlyGroupsThatCanBeClearedGlow()
    {
        // Row 0 holds a clearable five and row 2 a group of three. After the tap only the five
        // glow, and half a second later they have left their base colour while the three keep
        // theirs.
        StartGame();
        Fill(1, 0, 0, 1, 0, 2, 0, 3, 0, 4, 0);
        Fill(2, 0, 2, 1, 2, 2, 2);
        Commands.Tap(1, 2);
        Assert.True(Tile(3, 0).GetGlow());
        Assert.False(Tile(1, 2).GetGlow());
        Commands.Wait(0.5f);
        Assert.NotEqual(HexColorDatabase.instance.GetColor(1), Tile(3, 0).transform.GetChild(0).GetComponent<SpriteRenderer>().color);
        Assert.Equal(HexColorDatabase.instance.GetColor(2), Tile(1, 2).transform.GetChild(0).GetComponent<SpriteRenderer>().color);
    }

    [Fact]
    public void BordersSeparateGroupsAndXRedrawsThem()
    {
        StartGame();
        // Two same-colour hexes side by side give twelve border lines, two of them nearly
        // transparent.
        Fill(1, 0, 0, 1, 0);
        NeighborhoodEffectRenderer.RenderTheBorders();
        Assert.Equal(12, VectorLine.drawnLines.Count);
        Assert.Equal(2, VectorLine.drawnLines.Count(l => l.color.a < 0.1f));

        // A new hex leaves the lines unchanged until the X key redraws them.
        Fill(2, -4, 0);
        Assert.Equal(12, VectorLine.drawnLines.Count);
        Commands.Key(KeyCode.X);
        Assert.Equal(15, VectorLine.drawnLines.Count);
    }

    [Fact]
    public void LotusClearsNeighbourhoodForTenCoins()
    {
        // Nine coins keep the Lotus toggle unusable and one more enables it; the ten coins are
        // then all spent.
        PlayerPrefs.SetInt("coin", 9);
        StartGame();
        Toggle lotus = LotusController.instance.GetComponent<Toggle>();
        Assert.False(lotus.interactable);
        Score.AddCoin(1);
        Assert.True(lotus.interactable);

        Fill(1, 0, 0, 1, 0, 0, 1);
        Fill(2, -1, 0, 3, 0);
        Assert.True(Commands.Click("Lotus"));
        Commands.Tap(0, 0);
        // The lotus clears (0,0) and its neighbours of any colour, leaves (3,0), scores 70, starts
        // no combo and switches itself off.
        Assert.Equal(new[] { 0, 0, 0, 0, 2 }, new[] { Group(0, 0), Group(1, 0), Group(0, 1), Group(-1, 0), Group(3, 0) });
        Assert.Equal(0 + 5 + 10 + 15 + 40, Score.scoreModel.currentScore);
        Assert.Equal(0, Score.GetComponent<ComboCounter>().currentComboCount);
        Assert.Equal(0, Score.scoreModel.coin);
        Assert.False(lotus.isOn);
        Assert.False(LotusController.instance.IsLotusBoosterActive());
    }

    [Fact]
    public void OnlyFittingShapeShakesAfterSevenSeconds()
    {
        StartGame();
        // An empty board means the single-hex shape in slot 1 can be placed.
        Map.ClearHexMap();
        // Slots 0 and 2 hold a shape too wide for the board; the drop refills slot 1 with one that fits
        HexShape nowhere = new HexShape();
        nowhere.AddHex(new GroupedHex(0, 0, 1));
        nowhere.AddHex(new GroupedHex(30, 0, 1));
        PutShape(0, nowhere);
        PutShape(2, HexShape.Clone(nowhere, 1));
        PutShape(1, 0, 1);
        Commands.Drag(1, 0, 0);
        Transform shape = Commands.SlotObject(1).transform;
        // Nothing rotates for 6.5 seconds after the drop; within the next 90 frames the refilled
        // slot-1 shape must tilt, while slot 0, which fits nowhere, never does.
        Commands.Wait(6.5f);
        Assert.Equal(0f, shape.rotation.z);
        bool shook = false;
        for (int i = 0; i < 90; i++)
        {
            Commands.Wait(Commands.FrameTime);
            shook |= shape.rotation.z != 0f;
        }
        Assert.True(shook);
        Assert.Equal(0f, Commands.SlotObject(0).transform.rotation.z);
    }

    // Fills the board so that nothing clears, and drops the last hex that fits
    private void ReachGameOver()
    {
        StartGame();
        Map.ClearHexMap();
        // 40 points plus one for the last hex give the score of 41 that the game-over tests
        // expect.
        Score.AddScoreWithoutCombo(40);
        // Only (0,0) stays empty and neighbours never match, so the last drop fills the board
        // without clearing anything.
        FillBoardExcept(0, 0);
        PutShape(0, 0, 1);
        Commands.Drag(0, 0, 0);
    }

    [Fact]
    public void GameOverShowsPanelWithContinueThenOnlyCancel()
    {
        PlayerPrefs.SetInt("highScore", 30);
        ReachGameOver();
        // At game over the round event is logged, dragging stops, the No More Moves notice shows
        // and the saved session is dropped; the panel follows 1.6 seconds later with a new best
        // over 30.
        Assert.Contains("event: end_of_round (score=41)", output.ToString());
        Assert.False(Find("Settings").GetComponent<DragController>().enabled);
        Assert.True(Shown("NoMoreMoves"));
        Assert.False(Shown("GameOverPanel"));
        Assert.Equal(0, PlayerPrefs.GetInt("Session"));

        Commands.Wait(1.6f);
        Assert.True(Shown("GameOverPanel"));
        Assert.False(Shown("NoMoreMoves"));
        Assert.True(Find("GameOverScreen").GetComponent<Image>().color.a > 0.9f);
        Assert.Equal("41", GameOverPanelView.instance.currentScoreText.text);
        Assert.Equal("41", GameOverPanelView.instance.highscoreText.text);
        Assert.True(Shown("NewHighScore"));
        Assert.True(Shown("Continue"));
        Assert.False(Shown("OnlyCancel"));

        // After another 10.1 seconds, Continue gives way to the cancel-only view.
        Commands.Wait(10.1f);
        Assert.False(Shown("Continue"));
        Assert.True(Shown("OnlyCancel"));
    }

    [Fact]
    public void ContinueAfterAdGivesOneHexShapes()
    {
        ReachGameOver();
        Commands.Wait(2f);
        // Continue logs a rewarded ad, hides the screen, turns dragging back on, uses the one
        // continue and refills every slot with a one-hex shape.
        Assert.True(Commands.Click("Continue"));
        Assert.Contains("ad: rewardedVideo", output.ToString());
        Assert.False(Shown("GameOverScreen"));
        Assert.True(Find("Settings").GetComponent<DragController>().enabled);
        Assert.Equal(0, Map.GetContinueChance());
        for (int i = 0; i < 3; i++) Assert.Single(Commands.SlotObject(i).shape.hexes);
        Assert.Equal(3, HexShapeSlotManager.instance.currentShapes.Count);
    }

    [Fact]
    public void RestartGivesFreshBoardAndHomeOpensMenu()
    {
        ReachGameOver();
        Commands.Wait(12f);
        Assert.True(Commands.Click("Restart"));
        Assert.Equal("Game", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        // Restart reloads Game with every tile empty and the score at zero.
        Assert.True(Map.hexTileStorage.Cast<HexTile>().All(t => t == null || t.GetGroup() == 0));
        Assert.Equal(0, Score.scoreModel.currentScore);

        ReachGameOver();
        Commands.Wait(12f);
        Assert.True(Commands.Click("Home"));
        Assert.Equal("Menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    private static string Describe(HexShape shape)
    {
        // Each hex is cast to GroupedHex; the string joins the id with every position and colour
        // so slot contents can be compared.
        return shape.id + ":" + string.Join(" ", shape.hexes.Select(h => h + "=" + ((GroupedHex)h).group));
    }

    [Fact]
    public void LaterStartRestoresSessionUntilGameOver()
    {
        StartGame();
        // The colour-4 hex, the dropped line, the score, the unused continue and the slot shapes
        // must all return on a fresh start.
        Fill(4, -2, 0);
        PutShape(0, 3, 2);
        Commands.Drag(0, 0, 0);
        string[] shapes = HexShapeSlotManager.instance.currentShapes.Select(Describe).ToArray();

        Commands.Start("Game");
        Assert.Equal(new[] { 4, 2, 2, 2 }, new[] { Group(-2, 0), Group(0, 0), Group(1, 0), Group(2, 0) });
        Assert.True(Tile(0, 0).GetFilled());
        Assert.Equal(3, Score.scoreModel.currentScore);
        Assert.Equal(1, Map.GetContinueChance());
        Assert.Equal(shapes, HexShapeSlotManager.instance.currentShapes.Select(Describe).ToArray());

        // Game over drops the saved session, so the next start shows an empty board.
        ReachGameOver();
        Commands.Start("Game");
        Assert.Equal(0, Group(0, 0));
    }

    [Fact]
    public void BestScoreAndCoinsAreKeptBetweenStarts()
    {
        // 125 is 50 plus 75 from the combo; the four-second wait lets the combo pay its two coins
        // before the menu reads both.
        ClearTwoGroups();
        Commands.Wait(4f);
        Commands.Start("Menu");
        Assert.Equal("125", TextOf("Best"));
        Assert.Equal("2", TextOf("Stars"));
    }

    [Fact]
    public void TutorialGuidesFirstStartAndIsSkippedLater()
    {
        // Without StartGame the Tutorial pref is unset; phase 0 shows the hand, lights (0,0) and
        // lets only slot 1 be picked up.
        Commands.Start("Game");
        Assert.Equal(0, Map.GetTutorialPhase());
        Assert.True(Shown("TutorialHand"));
        Assert.True(Tile(0, 0).GetGlow());
        Assert.False(Commands.SlotObject(0).GetComponent<BoxCollider2D>().enabled);
        Assert.True(Commands.SlotObject(1).GetComponent<BoxCollider2D>().enabled);

        Commands.Drag(1, 0, 0);
        Assert.Equal(2, Map.GetTutorialPhase());
        Assert.True(Shown("TutorialPanel") && Shown("TutorialBlackMask"));
        // With time stopped, one frame must still leave the hand's scale a number.
        Time.timeScale = 0f;
        Host.Frame(Commands.FrameTime);
        Assert.False(float.IsNaN(Find("TutorialHand").GetComponent<RectTransform>().localScale.x));
        Time.timeScale = 1f;
        // An immediate tap colours (-4,0) but keeps phase 2; a tap two seconds later reaches phase
        // 3, slows time to 0.1 and shows the combo hint.
        Commands.Tap(-4, 0);
        Assert.Equal(3, Group(-4, 0));
        Assert.Equal(2, Map.GetTutorialPhase());
        Commands.Wait(2f);
        Commands.Tap(-4, 0);
        Assert.Equal(3, Map.GetTutorialPhase());
        Assert.Equal(0.1f, Time.timeScale, 3);
        Assert.Equal("Combo Chance", TextOf("Combo"));

        // Six seconds later, tapping (1,0) reaches phase 5, restores normal time and frees slot 0.
        Commands.Wait(6f);
        Assert.Equal(4, Map.GetTutorialPhase());
        Commands.Tap(1, 0);
        Assert.Equal(5, Map.GetTutorialPhase());
        Assert.StartsWith("Now, it's your turn.", TextOf("TutorialText"));
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Commands.SlotObject(0).GetComponent<BoxCollider2D>().enabled);

        // The next start sees the tutorial as done.
        Commands.Start("Game");
        Assert.False(Configurations.instance.tutorial);
        Assert.False(Shown("TutorialHand"));
    }

    [Fact]
    public void ButtonsClickSoundToggleMutesAndSpacePlays()
    {
        Commands.Start("Menu");
        Assert.True(Commands.Click("Play"));
        Assert.Contains("sound: sfx0", output.ToString());

        // The Sound toggle mutes effects and music, and the muted state survives a new Menu start.
        Assert.True(Commands.Click("Sound"));
        Assert.True(SoundController.instance.fxSource.mute && SoundController.instance.backgroundSource.mute);
        Commands.Start("Menu");
        Assert.False(Find("Sound").GetComponent<Toggle>().isOn);
        Assert.True(SoundController.instance.fxSource.mute);

        Assert.True(Commands.Click("Sound"));
        // With sound back on, the log is cleared so Space must log sfx0 and nothing else.
        output.GetStringBuilder().Clear();
        Commands.Key(KeyCode.Space);
        Assert.Equal("sound: sfx0", output.ToString().Trim());
    }

    [Fact]
    public void Benchmark03SpawnsLabelsWithEitherTextKind()
    {
        Commands.Start("Benchmark03");
        Assert.Equal(12, Host.objects.Count(g => g.GetComponent<TMPro.TextMeshPro>() != null && g.GetComponent<TMPro.TextMeshPro>().text == "@"));

        Host.LoadScene("Benchmark03");
        // SpawnType 1, set before the first frame, spawns the twelve labels as TextMesh in Arial
        // with that font's material.
        Find("Benchmark").GetComponent<TMPro.Examples.Benchmark03>().SpawnType = 1;
        Host.Frame(Commands.FrameTime);
        TextMesh[] labels = Host.objects.Select(g => g.GetComponent<TextMesh>()).Where(t => t != null).ToArray();
        Assert.Equal(12, labels.Length);
        Assert.All(labels, t => Assert.True(t.text == "@" && t.font.name == "Arial" && t.GetComponent<Renderer>().sharedMaterial == t.font.material));
    }
}
