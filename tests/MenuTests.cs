/*
 * Tests the menu and game-state behaviours: helpers build button objects under a parent, clicks go
 * straight to each Button's onClick, and the tests then check time scale, control components,
 * active objects, selection, animator flags, mixer values and logged text. The in-level tests
 * start through PlayLevel, and the standalone menus first run a frame or activate their objects so
 * the behaviours have started before they are used. Timed results (credits, quitting, reloading)
 * are checked by running Level.RunFor on both sides of the deadline.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using RAIN.Entities;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
    /// <summary>
    /// Each button object is named after its behaviour type; withButton false leaves out the
    /// Button, for behaviours reached only through a hotkey.
    /// </summary>
    static T MakeButton<T>(GameObject parent, bool withButton = true) where T : UIButtonBehaviour, new()
    {
        GameObject go = Make(typeof(T).Name, parent);
        if (withButton)
            go.AddComponent<Button>();
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Only what a behaviour has added to onClick runs, so a click before the behaviour has started
    /// does nothing.
    /// </summary>
    static void Click(Component button) { button.GetComponent<Button>().onClick.Invoke(); }

    /// <summary>
    /// The credits Image starts disabled, so enabled later means the credits were shown.
    /// </summary>
    static UIMainMenuCreditsButton MakeCredits(GameObject parent)
    {
        UIMainMenuCreditsButton credits = MakeButton<UIMainMenuCreditsButton>(parent);
        credits.creditsText = Make("Credits", parent);
        credits.creditsText.AddComponent<Image>().enabled = false;
        return credits;
    }

    [Fact]
    public void AHotkeyPausesTimeAndControlAndAButtonBringsThemBack()
    {
        UIButtonChangeGameState pause = null, resume = null;
        UIButtonAnimatorTrigger hotkeyOff = null;
        UIMainMenuCreditsButton credits = null;
        GameObject shown = null;
        Level level = PlayLevel(l =>
        {
            pause = MakeButton<UIButtonChangeGameState>(l.root, false);
            pause.allowHotkey = true;
            pause.hotkeyName = "Pause";
            pause.targetState = EGameState.INGAME_PAUSE;
            hotkeyOff = MakeButton<UIButtonAnimatorTrigger>(l.root);
            hotkeyOff.hotkeyName = "Pause";
            hotkeyOff.animator = hotkeyOff.gameObject.AddComponent<Animator>();
            hotkeyOff.trigger = "Hotkey Off";
            resume = MakeButton<UIButtonChangeGameState>(l.root);
            resume.targetState = EGameState.INGAME_PLAY;
            credits = MakeCredits(l.root);
            shown = Make("Shown in play", l.root);
            ((GameStateInGamePlay)l.gameMaster.gameStates[EGameState.INGAME_PLAY]).toEnables = new[] { shown };
        });
        Click(credits);
        Input.PressButton("Pause");
        Engine.RunFrame(0.1f);
        Assert.False(level.input.enabled || level.cameraControl.enabled || level.gameMaster.isInGamePlay());
        Assert.Equal(0, Time.timeScale);
        // hotkeyOff shares the Pause hotkey name but allowHotkey is not set, so the key press must
        // not fire its trigger.
        Assert.False(hotkeyOff.animator.GetBool("Hotkey Off"));
        Level.RunFor(5);
        // With timeScale 0, five seconds pass without the credits appearing: their three-second
        // delay counts game time.
        Assert.False(credits.creditsText.GetComponent<Image>().enabled);

        // Hiding the object and setting Sit first lets the resume click prove it reactivates the
        // object and clears Sit.
        shown.SetActive(false);
        level.cat.GetComponent<Animator>().SetBool("Sit", true);
        Click(resume);
        Assert.Equal(1, Time.timeScale);
        Assert.True(level.input.enabled && level.cameraControl.enabled && shown.activeSelf && level.gameMaster.isInGamePlay());
        Assert.False(level.cat.GetComponent<Animator>().GetBool("Sit"));
        Level.RunFor(3);
        Assert.True(credits.creditsText.GetComponent<Image>().enabled);
    }

    [Fact]
    public void HungerBelowZeroFaintsTheCatAndReloadsTheLevel()
    {
        AttackCat attack = null;
        Level level = PlayLevel(l =>
        {
            l.cat.AddComponent<EntityRig>();
            l.cat.AddComponent<CatFootstepAudioTrigger>();
            attack = Make("Attacker", l.root).AddComponent<AttackCat>();
        });
        float yaw = level.pivot.transform.eulerAngles.y;
        // One attack is enough for the faint to show on the next frame: the rig is removed,
        // footsteps and motor are disabled and the lose text is shown.
        attack.OnAttack();
        Engine.RunFrame(0.1f);
        Assert.True(level.cat.GetComponent<Animator>().GetBool("Faint"));
        Assert.Null(level.cat.GetComponent<EntityRig>());
        Assert.False(level.cat.GetComponent<CatFootstepAudioTrigger>().enabled || level.cat.GetComponent<CharacterMotor>().enabled);
        Assert.True(level.loseText.activeSelf);
        // During the faint the camera gets a mouse x of 1, so it keeps orbiting and its yaw
        // changes.
        Assert.Equal(1, level.cameraControl.mouseInput.x);
        Assert.NotEqual(yaw, level.pivot.transform.eulerAngles.y);
        // Within five seconds of fainting, level 0 is loaded again.
        Assert.Contains("Application.LoadLevel(0)", Log(() => Level.RunFor(5)));
    }

    [Fact]
    public void CreditsShowAndExitQuitsThreeSecondsAfterTheirClick()
    {
        GameObject menu = Make("Menu");
        UIMainMenuCreditsButton credits = MakeCredits(menu);
        UIMainMenuExitButton exit = MakeButton<UIMainMenuExitButton>(menu);
        exit.uiMainMenuTransitAnimator = menu.AddComponent<Animator>();
        // One frame runs before the clicks so the buttons have started and added their listeners.
        Engine.RunFrame(0.1f);
        Click(credits);
        Click(exit);
        Assert.True(exit.uiMainMenuTransitAnimator.GetBool("Fade Out"));
        // Exit starts the fade at once but quits only after three seconds, the same delay after
        // which the credits appear.
        Assert.DoesNotContain("Quit", Log(() => Level.RunFor(2.9f)));
        Assert.False(credits.creditsText.GetComponent<Image>().enabled);
        Assert.Contains("Application.Quit()", Log(() => Level.RunFor(0.2f)));
        Assert.True(credits.creditsText.GetComponent<Image>().enabled);
    }

    [Fact]
    public void ButtonsSetObjectsFocusAnimatorAndMixer()
    {
        GameObject events = Make("Event System");
        events.AddComponent<EventSystem>();
        GameObject canvas = Make("Canvas");
        UIButtonSetActiveObjects setActive = MakeButton<UIButtonSetActiveObjects>(canvas);
        GameObject off = Make("Off", canvas), on = Make("On", canvas), both = Make("Both", canvas);
        off.SetActive(false);
        // both is in both lists and ends inactive, so the disables are applied after the enables.
        setActive.toEnables = new[] { off, both };
        setActive.toDisables = new[] { on, both };
        UIButtonSetFocus focus = MakeButton<UIButtonSetFocus>(canvas);
        focus.toFocus = on;
        UIButtonAnimatorTrigger trigger = MakeButton<UIButtonAnimatorTrigger>(canvas), noAnimator = MakeButton<UIButtonAnimatorTrigger>(canvas);
        trigger.animator = canvas.AddComponent<Animator>();
        trigger.trigger = "Open";
        UIButtonSetMixerParameter mixer = MakeButton<UIButtonSetMixerParameter>(canvas);
        mixer.mixer = new AudioMixer();
        mixer.parameter = "Music Volume";
        mixer.value = -20;
        Engine.RunFrame(0.1f);

        Click(setActive);
        Click(focus);
        Click(trigger);
        Click(mixer);
        Assert.True(off.activeSelf);
        Assert.False(on.activeSelf || both.activeSelf);
        // The focus button selects on even though it has just been deactivated.
        Assert.Same(on, EventSystem.current.currentSelectedGameObject);
        Assert.True(trigger.animator.GetBool("Open"));
        float volume;
        Assert.True(mixer.mixer.GetFloat("Music Volume", out volume));
        Assert.Equal(-20, volume);
        // A trigger button with no animator does nothing but log that the animator is null.
        Assert.Contains("Animator is null", Log(() => Click(noAnimator)));
    }

    [Fact]
    public void TheFocusReturnsToTheLastSelectedChildAndIsNeverLost()
    {
        Make("Event System").AddComponent<EventSystem>();
        GameObject menu = Make("Menu"), outside = Make("Outside");
        menu.SetActive(false);
        GameObject first = Make("First", menu), second = Make("Second", menu);
        foreach (GameObject b in new[] { first, second })
        {
            b.AddComponent<Selectable>();
            b.AddComponent<Animator>();
        }
        // Activating the menu selects intialFocus and sets its Selected flag.
        menu.AddComponent<FocusToLastButton>().intialFocus = first;
        menu.SetActive(true);
        Assert.Same(first, EventSystem.current.currentSelectedGameObject);
        Assert.True(first.GetComponent<Animator>().GetBool("Selected"));

        EventSystem.current.SetSelectedGameObject(second);
        Engine.RunFrame(0.1f);
        // Selecting an object outside the menu and then nothing still leaves second selected, the
        // last child that held focus.
        EventSystem.current.SetSelectedGameObject(outside);
        Engine.RunFrame(0.1f);
        EventSystem.current.SetSelectedGameObject(null);
        Engine.RunFrame(0.1f);
        Assert.Same(second, EventSystem.current.currentSelectedGameObject);

        // Even when the remembered child is no longer interactable, reactivating the menu selects
        // it again, yet its Selected flag ends false.
        second.GetComponent<Selectable>().interactable = false;
        EventSystem.current.SetSelectedGameObject(null);
        menu.SetActive(false);
        menu.SetActive(true);
        Assert.Same(second, EventSystem.current.currentSelectedGameObject);
        Assert.False(second.GetComponent<Animator>().GetBool("Selected"));
    }

    [Fact]
    public void HoverAndSelectPlayOneSoundAndClickAndSubmitTheOther()
    {
        Make("Event System").AddComponent<EventSystem>();
        GameObject button = Make("Button");
        button.SetActive(false);
        // The Submit entry is added before the sound behaviour, to check that the behaviour keeps
        // existing entries when it adds its own.
        bool ownEntryRan = false;
        EventTrigger trigger = button.AddComponent<EventTrigger>();
        EventTrigger.Entry own = new EventTrigger.Entry { eventID = EventTriggerType.Submit };
        own.callback.AddListener(data => ownEntryRan = true);
        trigger.delegates = new List<EventTrigger.Entry> { own };
        UIButtonSoundTrigger sound = button.AddComponent<UIButtonSoundTrigger>();
        sound.source = button.AddComponent<AudioSource>();
        sound.onHover = new AudioClip { name = "hover" };
        sound.onClick = new AudioClip { name = "click" };
        // The button is activated only after the sound and clips are set, so the behaviour starts
        // with them in place.
        button.SetActive(true);

        string log = Log(() =>
        {
            trigger.OnPointerEnter(null);
            // Selecting the button sends Select to its EventTrigger, so hover and select each play
            // the hover clip, and click and submit each play the click clip.
            EventSystem.current.SetSelectedGameObject(button);
            trigger.OnPointerClick(null);
            trigger.OnSubmit(null);
        });
        Assert.Equal(2, Regex.Matches(log, "Button plays hover").Count);
        Assert.Equal(2, Regex.Matches(log, "Button plays click").Count);
        Assert.True(ownEntryRan);
    }
}
