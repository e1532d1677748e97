/*
 * Drives the game through the Play base class with one xUnit test per player task. Each test calls
 * NewGame, then feeds key presses, waits and walks. It then asserts on the scene name, the player
 * position, the Lantern, Inventory and Journal state, the Saved record, and the Screen and Log
 * text. The class keeps no fields, so each test depends only on NewGame for its starting state.
 * Steps inside a test depend on earlier ones: the key must be taken before the door, and the
 * candle before R. Screen entries read as name, position, then sprite or extra values, so checks
 * match substrings.
 */
using UnityEngine;
using Xunit;

// One test for each job a player does.
public class JobTests : Play
{
    [Fact]
    public void MenuStartsANewGameAndQuits()
    {
        // Continue is clicked before any save exists, so the game must stay in MainMenu rather
        // than load anything.
        PlayMode.Click("Continue");
        Assert.Equal("MainMenu", Scene);
        Assert.Contains("Continue [button_hover]", Screen);

        NewGame();
        Assert.Equal("SampleScene", Scene);
        // A new game must start at the origin with empty inventory and journal and an unlit
        // lantern at 100 energy.
        Assert.Equal(Vector2.zero, Player);
        Assert.Empty(Inventory.Instance.Items);
        Assert.Empty(Journal.Instance.Notes);
        Assert.False(Lantern.IsOn);
        Assert.Equal(100f, Lantern.Energy);

        // Escape has to come before Exit; Exit is expected to be reachable only after Escape opens
        // the menu.
        Press("escape");
        PlayMode.Click("Exit");
        Assert.True(PlayMode.Quitting);
    }

    [Fact]
    public void WalkingDiagonallyIsNoFasterAndTheCameraStaysOnTheFloor()
    {
        NewGame();
        Press("w+d", 30);
        // Speed along the w+d diagonal must equal the single-axis speed of 4.5, so input is
        // normalized. The animator's moveX of 0.707 is one component of a unit vector at 45
        // degrees.
        Assert.Equal(4.5f, Get<Rigidbody2D>("Player").linearVelocity.magnitude, 3);
        var animator = Get<Animator>("Player");
        Assert.Equal(0.707f, animator.GetFloat("moveX"), 3);
        Assert.True(animator.GetBool("isMoving"));
        // Sorting order falls as the player moves up. For example, y = 1.23 gives 100 -
        // RoundToInt(12.3) = 88.
        Assert.Equal(100 - Mathf.RoundToInt(Player.y * 10f), Get<SpriteRenderer>("Player").sortingOrder);

        Press("right", 400);
        Wait(60);
        Vector3 camera = GameObject.Find("Main Camera").transform.position;
        Assert.True(Player.x > 25f);
        // The player is past x = 25 but the camera x stays at 10, so the camera is held at a
        // horizontal bound. The camera y still follows the player to two decimals.
        Assert.Equal(10f, camera.x, 3);
        Assert.Equal(Player.y, camera.y, 2);
    }

    [Fact]
    public void TheHintShowsOverTheNearestInteractableAndEActsOnIt()
    {
        NewGame();
        Assert.DoesNotContain("[E]", Screen);
        WalkTo(0f, 2.5f);
        // Standing at (0, 2.5) puts the hint at (0, 3.75), and the hint carries the read prompt
        // for the nearest interactable.
        Assert.Contains("InteractionHint (0.00, 3.75): [E] Прочитать", Screen);
        Press("e");
        Assert.Contains("Записка: Брат ушёл к алтарю и не вернулся.", Log);
    }

    [Fact]
    public void TheLanternDrainsWhileLitRefillsWhileUnlitAndRunsOut()
    {
        NewGame();
        Press("f");
        Wait(49);
        Assert.True(Lantern.IsOn);
        // From 100, about 12 energy drains in the 49-tick wait while lit. The 1-digit precision
        // lets the exact tick count vary slightly.
        Assert.Equal(88f, Lantern.Energy, 1);
        Assert.Contains("EnergyFill [energy] fill 0.88", Screen);
        float intensity = Get<UnityEngine.Rendering.Universal.Light2D>("LanternLight").intensity;
        Wait(5);
        // Intensity differs after 5 more ticks, so the light flickers rather than holding steady.
        Assert.NotEqual(intensity, Get<UnityEngine.Rendering.Universal.Light2D>("LanternLight").intensity);
        Assert.Contains("LanternLight light 1.", Screen);

        float energy = Lantern.Energy;
        Press("f");
        Wait(49);
        Assert.False(Lantern.IsOn);
        // Unlit over the same 49 ticks, energy rises by 6, half the drain seen above.
        Assert.Equal(energy + 6f, Lantern.Energy, 1);
        Assert.DoesNotContain("LanternLight", Screen);

        Press("f");
        Wait(400);
        Assert.False(Lantern.IsOn);
        // Left lit for 400 ticks, the lantern turns itself off near empty instead of staying on at
        // zero.
        Assert.True(Lantern.Energy < 2f);
    }

    [Fact]
    public void ACandleRefillsAndLightsTheLantern()
    {
        NewGame();
        Press("r");
        // R with no candle only logs a message and changes nothing.
        Assert.Contains("Свечей нет.", Log);
        WalkTo(-2.5f, 0f);
        Press("e");
        Press("f");
        Wait(100);
        Press("f");
        // Energy below 80 is checked first so that the refill to exactly 100 below proves the
        // candle restored it.
        Assert.True(Lantern.Energy < 80f);

        Press("r");
        Assert.True(Lantern.IsOn);
        Assert.Equal(100f, Lantern.Energy);
        Assert.False(Inventory.Instance.Has("candle"));
    }

    [Fact]
    public void AnItemGoesToTheSlotsLeavesTheSceneAndIsSaved()
    {
        NewGame();
        WalkTo(2.5f, 0f);
        Assert.Contains("[E] Подобрать", Screen);
        Press("e");
        Assert.True(Inventory.Instance.Has("key"));
        Assert.Null(GameObject.Find("KeyItem"));
        Assert.Contains("Slot1 [key_icon]\n", Screen);
        // No F5 is pressed, so pickup must write the item id and the removed object name into
        // Saved by itself.
        Assert.Contains("key", Saved.itemIds);
        Assert.Contains("KeyItem", Saved.removedObjects);
    }

    [Fact]
    public void ANoteGoesToTheJournalWhichJOpensAndCloses()
    {
        NewGame();
        Press("j");
        // J toggles the journal: the first press shows the empty text and the second removes the
        // panel.
        Assert.Contains("JournalText: Журнал пуст.", Screen);
        Press("j");
        Assert.DoesNotContain("JournalText", Screen);

        WalkTo(0f, 2.5f);
        Press("e");
        Assert.Null(GameObject.Find("Note"));
        Assert.Contains("Брат ушёл к алтарю и не вернулся.", Saved.notes);
        Assert.Contains("Note", Saved.removedObjects);
        Press("j");
        // Journal entries are listed with a leading dash.
        Assert.Contains("JournalText: — Брат ушёл к алтарю и не вернулся.", Screen);
    }

    [Fact]
    public void TheLitLanternRevealsThePastAndTheGhostTalks()
    {
        NewGame();
        Wait(40);
        // After 40 ticks in the dark, no past figures are shown, so they depend on light rather
        // than on time.
        Assert.DoesNotContain("Ghost", Screen);
        Assert.DoesNotContain("Traveler", Screen);

        Press("f");
        Wait(20);
        string lit = Screen;
        Assert.Contains("Ghost (0.00, -3.00) ghost", lit);
        Assert.Contains("Traveler (3.00, -3.00) traveler", lit);
        Assert.Contains("PastBridge (-3.00, -3.00) bridge\n", lit);
        // The past bridge gets an enabled collider only while lit, which makes it walkable.
        Assert.True(Get<Collider2D>("PastBridge").enabled);

        WalkTo(0f, -2.5f);
        Press("e");
        Assert.Contains("DialogueText: Ты видишь меня? Значит, фонарь ещё горит.", Screen);
        Press("e");
        Press("e");
        // Four E presses go through the ghost dialogue: the first opens it, two advance to the
        // last line, and the fourth closes the panel.
        Assert.Contains("DialogueText: Иди к алтарю, пока свет не погас.", Screen);
        Press("e");
        Assert.DoesNotContain("DialoguePanel", Screen);

        Press("f");
        Wait(40);
        string dark = Screen;
        Assert.DoesNotContain("Ghost", dark);
        Assert.DoesNotContain("Traveler", dark);
        // In the dark the bridge stays listed at alpha 0 with its collider off, while the ghost
        // and traveler vanish entirely.
        Assert.Contains("PastBridge (-3.00, -3.00) bridge alpha 0.00", dark);
        Assert.False(Get<Collider2D>("PastBridge").enabled);
    }

    [Fact]
    public void ThePlatePullsTheLeverAndTheChestThenOpens()
    {
        NewGame();
        WalkTo(-6f, 2.5f);
        Press("e");
        // Before the plate is pressed, the chest refuses to open and shows a hint message.
        Assert.Contains("Message: Сундук не поддаётся. Что-то должно ожить...", Screen);

        WalkTo(-6f, -3f);
        Assert.Contains("PuzzlePlate (-6.00, -3.00) plate_pressed", Screen);
        // Standing on the plate at (-6, -3) switches on the lever at (-8, 3) without an E press.
        Assert.Contains("PuzzleLever (-8.00, 3.00) lever_on", Screen);
        WalkTo(-6f, 2.5f);
        Press("e");
        string open = Screen;
        Assert.Contains("PuzzleChest (-6.00, 3.00) chest_open", open);
        // The artifact appears 0.9 above the chest, together with a flash effect at the chest.
        Assert.Contains("artifactPickup (-6.00, 3.90) artifact_icon", open);
        Assert.Contains("ChestFX (-6.00, 3.00) flash", open);
        Press("e");
        Assert.Contains("Message: Сундук пуст.", Screen);
        // A second E on the open chest gives the empty message and must not spawn a second
        // artifact.
        Assert.Equal(1, Count(Screen, "artifactPickup"));
    }

    [Fact]
    public void TheKeyOpensTheDoorWhichFadesAway()
    {
        NewGame();
        WalkTo(5f, 0f);
        Press("e");
        Assert.Contains("Message: Заперто. Нужен ключ.", Screen);
        Wait(175);
        // The locked-door message is gone after 175 ticks, so messages time out.
        Assert.DoesNotContain("Message:", Screen);

        WalkTo(2.5f, 0f);
        Press("e");
        WalkTo(5f, 0f);
        Press("e");
        Assert.False(Inventory.Instance.Has("key"));
        // The collider turns off at once, while the sprite needs up to 30 ticks to fade to alpha
        // 0.
        Assert.False(Get<Collider2D>("Door").enabled);
        Wait(30);
        Assert.Contains("Door (6.00, 0.00) door alpha 0.00", Screen);
        Assert.True(Saved.doorOpened);
    }

    [Fact]
    public void TheExitNeedsTheArtifactThenLevel2KeepsThePlayerAndLantern()
    {
        NewGame();
        WalkTo(10f, 0f);
        Assert.Contains("Message: Путь дальше закрыт.", Screen);
        // Without the artifact, the exit at x = 10 only shows a message and keeps the scene.
        Assert.Equal("SampleScene", Scene);

        TakeArtifact();
        Press("f");
        WalkTo(10f, 0f);
        Assert.Equal("Level2", Scene);
        // Level2 places the player near (0, -4) and carries over the lit lantern and its drained
        // energy.
        Assert.InRange(Player.x, 0f, 0.5f);
        Assert.Equal(-4f, Player.y, 3);
        Assert.True(Lantern.IsOn);
        Assert.True(Lantern.Energy < 100f);
        string level2 = Screen;
        // Each persistent object must appear exactly once after the scene change, not duplicated
        // by the new scene.
        Assert.Equal(1, Count(level2, "camera "));
        Assert.Equal(1, Count(level2, "Player "));
        Assert.Equal(1, Count(level2, "EnergyFill "));
        Press("f5");
        Assert.Contains("Message: Игра сохранена.", Screen);
        WalkTo(4f, -4f);
        // In Level2 the camera stays at the origin even when the player walks to (4, -4).
        Assert.Equal(Vector2.zero, (Vector2)GameObject.Find("Main Camera").transform.position);
    }

    [Fact]
    public void SaveAndLoadRestoreTheWorldAndContinueLoadsTheSave()
    {
        NewGame();
        Press("f9");
        // F9 with no save gives a message instead of loading.
        Assert.Contains("Message: Сохранений нет.", Screen);

        WalkTo(-2.5f, 0f);
        Press("e");
        TakeArtifact();
        WalkTo(2.5f, 0f);
        Press("e");
        WalkTo(5f, 0f);
        Press("e");
        WalkTo(3f, 3f);
        WalkTo(0f, 2.5f);
        Press("e");
        Press("f");
        Press("f5");
        Vector2 saved = Player;
        float energy = Lantern.Energy;

        WalkTo(-3f, -1f);
        // After the save, the player moves and R uses the candle, so F9 must undo both the move
        // and the candle use.
        Press("r");
        Press("f9");
        Assert.Equal(saved, Player);
        Assert.Equal(energy, Lantern.Energy, 3);
        Assert.True(Inventory.Instance.Has("candle"));

        Press("escape");
        Assert.Equal("MainMenu", Scene);
        PlayMode.Click("Continue");
        Wait(1);
        Assert.Equal("SampleScene", Scene);
        Assert.Equal(saved, Player);
        Assert.True(Lantern.IsOn);
        // Saved item ids keep pickup order: candle first, then artifact.
        Assert.Equal(new[] { "candle", "artifact" }, Saved.itemIds);
        Assert.Single(Journal.Instance.Notes);
        string loaded = Screen;
        foreach (string gone in new[] { "Note ", "KeyItem", "CandleItem", "artifactPickup" }) Assert.DoesNotContain(gone, loaded);
        Assert.Contains("PuzzlePlate (-6.00, -3.00) plate_pressed", loaded);
        Assert.Contains("PuzzleLever (-8.00, 3.00) lever_on", loaded);
        // Exactly one log line starts with the lever click, so loading a pressed plate must not
        // trigger the lever again.
        Assert.Single(Log.Split('\n'), line => line.StartsWith("Щёлк!"));
        Assert.Contains("PuzzleChest (-6.00, 3.00) chest_open", loaded);
        Assert.Contains("Door (6.00, 0.00) door alpha 0.00", loaded);
    }

    [Fact]
    public void EnemiesChaseInTheDarkBurnInTheLightAndComeBack()
    {
        NewGame();
        var shadow = Get<EnemyController>("Shadow");
        Vector2 spawn = At("Shadow");
        Wait(100);
        Assert.Equal(EnemyController.State.Wander, shadow.CurrentState);
        Assert.NotEqual(spawn, At("Shadow"));

        WalkTo(9f, -6f);
        // Walking to (9, -6) brings the player close enough for the shadow to switch from Wander
        // to Chase.
        Assert.Equal(EnemyController.State.Chase, shadow.CurrentState);
        Wait(100);
        // The lantern starts unlit at 100, so energy below 90 here means the chase itself drains
        // it.
        Assert.True(Lantern.Energy < 90f);

        Press("f");
        Assert.Equal(EnemyController.State.Flee, shadow.CurrentState);
        // The player walks toward the fleeing shadow in up to ten 30-tick steps, stopping once its
        // sprite is disabled.
        for (int i = 0; i < 10 && Get<SpriteRenderer>("Shadow").enabled; i++) Walk(() => At("Shadow"), 30);
        Assert.DoesNotContain("Shadow", Screen);
        Press("f");
        float energy = Lantern.Energy;
        Wait(100);
        // With the shadow gone and the lantern off, energy refills by 12 over 100 ticks.
        Assert.Equal(energy + 12f, Lantern.Energy, 1);
        Wait(400);
        // After 400 more ticks the shadow is listed on screen again.
        Assert.Contains("Shadow", Screen);
    }

    [Fact]
    public void TheAltarEndsInDarknessInEchoOrInTheReturnOfNames()
    {
        NewGame();
        TakeArtifact();
        WalkTo(10f, 0f);
        WalkTo(0f, 1f);
        Press("e");
        Assert.Contains("EndingText: Пустота", Screen);
        // The dark ending's strip advances from dark2 to dark3 within 10 ticks.
        Assert.Contains("EndingStrip [dark2]", Screen);
        Wait(10);
        Assert.Contains("EndingStrip [dark3]", Screen);

        Press("f");
        Press("e");
        Assert.Contains("EndingText: Эхо", Screen);
        // A lit lantern alone gives the middle ending, without the flash.
        Assert.DoesNotContain("EndingFlash", Screen);

        WalkTo(-2.5f, 0f);
        Press("e");
        WalkTo(0f, 1f);
        Press("e");
        string ending = Screen;
        Assert.Contains("EndingText: Возвращение имён", ending);
        Assert.Contains("EndingStrip [light", ending);
        // With the candle also taken, the third ending shows a light strip and a flash that is
        // gone 80 ticks later.
        Assert.Contains("EndingFlash []", ending);
        Wait(80);
        Assert.DoesNotContain("EndingFlash", Screen);
    }
}
