/*
 * Drives whole levels through the static scene: each test builds a Level, activates it with Play,
 * advances time, then checks the game master's state and instance, the menu, the HUD text and the
 * log.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : SceneTest
{
    [Fact]
    public void MenuStartsPlayAndEatingEveryMouseWinsAndLoadsTheNextLevel()
    {
        Level level = new Level();
        level.Play();
        Level.RunFor(0.5f);
        Assert.True(level.menu.activeSelf);
        Assert.False(level.input.enabled);

        level.startButton.GetComponent<Button>().onClick.Invoke();
        // The start click enters play between 2.8 and 3.1 seconds later, so these two checks sit
        // on either side of that moment.
        Level.RunFor(2.8f);
        Assert.False(level.gameMaster.isInGamePlay());
        Level.RunFor(0.3f);
        Assert.True(level.gameMaster.isInGamePlay());
        Assert.False(level.menu.activeSelf);
        Assert.Equal("face Starving, uneaten icons 3, eaten icons 0", level.HudState());

        // With three uneaten mice on the HUD, five seconds of holding Vertical at 1 must carry the
        // cat over all of them.
        Input.SetAxis("Vertical", 1);
        Level.RunFor(5);
        Assert.True(level.winText.activeSelf);
        Assert.Equal(0, SmallMouseManager.instance.numberCurrentMices);
        Assert.Contains("Application.LoadLevel(1)", Log(() => Level.RunFor(5)));
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void AnIncompleteStateMapLogsAnErrorAndRemovesTheGameMaster()
    {
        Level level = new Level();
        // Removing LOSE before Play leaves the state map incomplete; this is caught only once the
        // level is active and a frame runs.
        level.gameMaster.gameStates.Remove(EGameState.LOSE);
        string log = Log(() => { level.Play(); Engine.RunFrame(0.1f); });
        Assert.Contains("Error: LOSE missing", log);
        Assert.Null(level.gameMaster.GetComponent<GameMaster>());
        Assert.Null(GameMaster.instance);
    }

    [Fact]
    public void ASecondGameMasterRemovesItself()
    {
        Level level = PlayLevel();
        GameObject other = Make("Other Master", level.root);
        // The object stays inactive while the copied state map is assigned, so its removal cannot
        // come from an incomplete map.
        other.SetActive(false);
        GameMaster second = other.AddComponent<GameMaster>();
        second.gameStates = level.gameMaster.gameStates;
        other.SetActive(true);
        Engine.RunFrame(0.1f);
        Assert.Null(other.GetComponent<GameMaster>());
        Assert.Same(level.gameMaster, GameMaster.instance);
        Assert.True(level.gameMaster.isInGamePlay());
    }

    [Fact]
    public void AChangeTerminatesTheOldStateBeforeTheNewOneIsSetUp()
    {
        // The menu that the main menu state hides on leaving is shown again by the play state.
        Level level = new Level();
        ((GameStateInGamePlay)level.gameMaster.gameStates[EGameState.INGAME_PLAY]).toEnables = new[] { level.menu };
        level.Play();
        Engine.RunFrame(0.1f);
        GameMaster.instance.ChangeState(EGameState.INGAME_PLAY);
        Assert.True(level.menu.activeSelf);
    }
}
