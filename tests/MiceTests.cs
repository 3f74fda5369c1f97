/*
 * Exercises the mouse side of the game: pickups, the hunger HUD, the mouse manager's eating and
 * spawning, holes, emoticons, sounds and scene helpers. Tests either start the example level
 * through PlayLevel, changing it in the setup callback before activation, or build bare objects
 * and run frames. Collisions come from placing colliders at one position and running a frame, and
 * RAIN actions are driven directly through Start and Execute on an AI wrapping a body.
 */
using System.Collections.Generic;
using RAIN.Action;
using RAIN.Core;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MiceTests : SceneTest
{
    /// <summary>
    /// Builds a named object with one box collider at position on the named layer; trigger makes it
    /// a trigger collider, as the emoticon test needs.
    /// </summary>
    static GameObject MakeCollider(string name, string layer, Vector3 position, bool trigger = false)
    {
        GameObject go = Make(name);
        go.layer = LayerMask.NameToLayer(layer);
        go.transform.position = position;
        go.AddComponent<BoxCollider>().isTrigger = trigger;
        return go;
    }

    /// <summary>
    /// The bank's only named clip is clip, and playing it logs the object's name, "plays" and the
    /// clip name.
    /// </summary>
    static SoundbankWarper MakeSoundbank(GameObject go, string clip)
    {
        go.AddComponent<AudioSource>();
        SoundbankWarper bank = go.AddComponent<SoundbankWarper>();
        bank.namedAudioClips = new Dictionary<string, AudioClip> { { clip, new AudioClip { name = clip } } };
        return bank;
    }

    /// <summary>
    /// The setup adds agent, AI rig, body, soundbank and animator before activation, so they exist
    /// when play starts. One frame with the cat on the first mouse must do the whole pickup and
    /// take one mouse off both the manager and the HUD.
    /// </summary>
    [Fact]
    public void TheCatsTriggerPicksUpAMouseHidesItStopsItsAIAndCountsIt()
    {
        Level level = PlayLevel(l =>
        {
            GameObject mouse = l.mice[0];
            mouse.AddComponent<NavMeshAgent>();
            Make("Mouse AI", mouse).AddComponent<AIRig>();
            Make("Mouse Body", mouse).AddComponent<Renderer>();
            MakeSoundbank(mouse, "PickUp");
            Pickupable pickup = mouse.GetComponent<Pickupable>();
            pickup.animator = mouse.AddComponent<Animator>();
            pickup.trigger = "Eaten";
        });
        GameObject mouse0 = level.mice[0], heard = null;
        Interactible.OnInteractEventHandler listener = (character, interactible) => heard = character;
        Interactible.OnInteractEvent += listener;
        level.cat.transform.position = mouse0.transform.position;
        string log = Log(() => Engine.RunFrame(0.1f));
        // OnInteractEvent is static, so the listener is removed right after the frame rather than
        // outliving this test.
        Interactible.OnInteractEvent -= listener;

        Assert.Contains("Mouse 1 plays PickUp", log);
        Assert.True(mouse0.GetComponent<Animator>().GetBool("Eaten"));
        Assert.All(mouse0.GetComponentsInChildren<Renderer>(), r => Assert.False(r.enabled));
        Assert.False(mouse0.GetComponent<Collider>().enabled || mouse0.GetComponentInChildren<AIRig>().enabled);
        Assert.True(mouse0.GetComponent<NavMeshAgent>().isStopped);
        Assert.False(mouse0.GetComponent<NavMeshAgent>().enabled);
        Assert.Same(level.cat, heard);
        Assert.Equal(2, SmallMouseManager.instance.numberCurrentMices);
        Assert.Equal("face Hungry, uneaten icons 2, eaten icons 1", level.HudState());
    }

    /// <summary>
    /// Mouse 2's Pickupable is disabled and mouse 3 destroys itself one second after it is picked
    /// up; the food only reacts to the Player layer.
    /// </summary>
    [Fact]
    public void OnlyACharacterOnTheMaskPicksUpAnEnabledMouseAndFoodFeedsToo()
    {
        GameObject food = null;
        Level level = PlayLevel(l =>
        {
            l.mice[1].GetComponent<Pickupable>().enabled = false;
            l.mice[2].GetComponent<Pickupable>().destroyAfterInteract = true;
            l.mice[2].GetComponent<Pickupable>().destroyDelay = 1;
            l.mice[0].SetActive(false);
            food = Make("Food Mouse", l.root, "Food");
            food.transform.position = new Vector3(0, 0, -2);
            food.AddComponent<BoxCollider>();
            food.AddComponent<Renderer>();
            food.AddComponent<Food>().triggerMask = LayerMask.GetMask("Player");
        });
        // A Default-layer rock on mouse 3 and the cat on disabled mouse 2 both touch a mouse
        // without hiding it.
        MakeCollider("Rock", "Default", level.mice[2].transform.position);
        level.cat.transform.position = level.mice[1].transform.position;
        Engine.RunFrame(0.1f);
        Assert.True(level.mice[1].GetComponent<Renderer>().enabled && level.mice[2].GetComponent<Renderer>().enabled);

        // A Player-layer object without CharacterHunger passes the mask and picks up mouse 3, but
        // only logs the missing component, so the count stays at three.
        GameObject stranger = MakeCollider("Stranger", "Player", level.mice[2].transform.position);
        Assert.Contains("No Character Hunger componen is found on character Stranger", Log(() => Engine.RunFrame(0.1f)));
        Assert.Equal(3, SmallMouseManager.instance.numberCurrentMices);
        // The delay runs from that frame: 0.1 + 0.8 = 0.9 seconds is short of 1, so the mouse
        // still exists; another 0.3 makes 1.2 and it is gone.
        Level.RunFor(0.8f);
        Assert.NotNull(GameObject.Find("Mouse 3"));
        Level.RunFor(0.3f);
        Assert.Null(GameObject.Find("Mouse 3"));

        level.cat.transform.position = food.transform.position;
        Level.RunFor(0.2f);
        Assert.False(food.GetComponent<Renderer>().enabled);
        Assert.Equal("face Content, uneaten icons 1, eaten icons 2", level.HudState());
    }

    /// <summary>
    /// The HUD's alpha holds at 1 through the first 2.5 seconds and has dropped to between 0.6 and
    /// 0.8 a second later.
    /// </summary>
    [Fact]
    public void TheHudShowsTheFaceOfTheShareOfMiceEatenAndFadesOutAfterAWhile()
    {
        Level level = PlayLevel();
        CharacterHunger hunger = level.cat.GetComponent<CharacterHunger>();
        CanvasGroup group = level.hud.GetComponent<CanvasGroup>();
        Assert.True(level.hud.GetComponent<HUD_Script>().UI_Background.activeSelf);
        Assert.Equal("face Starving, uneaten icons 3, eaten icons 0", level.HudState());
        Level.RunFor(2.5f);
        Assert.Equal(1, group.alpha);
        Level.RunFor(1);
        Assert.InRange(group.alpha, 0.6f, 0.8f);

        // EatMouse restores alpha 1 at once, while face and icons change only on the next frame; 2
        // of 3 eaten gives Content, and EatMouse(-1) takes one back to Hungry.
        hunger.EatMouse(2);
        Assert.Equal(1, group.alpha);
        Engine.RunFrame(0.1f);
        Assert.Equal("face Content, uneaten icons 1, eaten icons 2", level.HudState());
        hunger.EatMouse(-1);
        Engine.RunFrame(0.1f);
        Assert.Equal("face Hungry, uneaten icons 2, eaten icons 1", level.HudState());

        // 7 is rejected as an invalid hunger level: it only warns, and the next frame leaves the
        // HUD unchanged.
        Assert.Contains("Warning: Invalid hunger level.", Log(() => level.hud.GetComponent<HUD_Script>().setHungerLevel(7)));
        Engine.RunFrame(0.1f);
        Assert.Equal("face Hungry, uneaten icons 2, eaten icons 1", level.HudState());
    }

    /// <summary>
    /// The prefab sits far from the cat at x = 100 and is the manager's only prefab; mouse 3
    /// carries the AttackCat the attack action calls.
    /// </summary>
    [Fact]
    public void AnAttackTakesAMouseBackAndANewOneComesOutOfAHole()
    {
        GameObject prefab = null;
        Level level = PlayLevel(l =>
        {
            prefab = Make("Mouse Prefab");
            prefab.transform.position = new Vector3(100, 0, 0);
            prefab.AddComponent<BoxCollider>();
            prefab.AddComponent<Renderer>();
            Pickupable pickup = prefab.AddComponent<Pickupable>();
            pickup.triggerMask = LayerMask.GetMask("Player");
            pickup.animator = prefab.AddComponent<Animator>();
            pickup.trigger = "Caught";
            l.root.GetComponentInChildren<SmallMouseManager>().micePrefabs = new[] { prefab };
            l.mice[2].AddComponent<AttackCat>();
        });
        SmallMouseManager manager = SmallMouseManager.instance;
        level.cat.transform.position = level.mice[0].transform.position;
        Engine.RunFrame(0.1f);
        // Once mouse 1 is picked up, EatMouse refuses it again and refuses the prefab, which was
        // never one of the manager's mice.
        Assert.False(manager.EatMouse(level.mice[0]));
        Assert.False(manager.EatMouse(prefab));
        Assert.Equal(2, manager.numberCurrentMices);

        // Calling AttackCat.OnAttack through the action undoes the meal: after a frame the HUD
        // shows three uneaten and a prefab clone appears under the manager, 3 units from the
        // origin along x, after which a further spawn is refused.
        RainActionCallMethod attack = new RainActionCallMethod { componentName = E("AttackCat"), methodName = E("OnAttack") };
        AI ai = Ai(level.mice[2]);
        attack.Start(ai);
        Assert.Equal(RAINAction.ActionResult.SUCCESS, attack.Execute(ai));
        Engine.RunFrame(0.1f);
        Assert.Equal("face Starving, uneaten icons 3, eaten icons 0", level.HudState());
        Assert.Equal(3, manager.numberCurrentMices);
        GameObject spawned = GameObject.Find("Mouse Prefab(Clone)");
        Assert.Same(manager.transform, spawned.transform.parent);
        Assert.Equal(3, Mathf.Abs(spawned.transform.position.x));
        Assert.False(manager.SpawnMouse());

        // Caught is set on the clone's animator and not the prefab's, so the clone has its own
        // Pickupable and animator.
        level.cat.transform.position = spawned.transform.position;
        Engine.RunFrame(0.1f);
        Assert.True(spawned.GetComponent<Animator>().GetBool("Caught"));
        Assert.False(prefab.GetComponent<Animator>().GetBool("Caught"));
        // With no prefabs SpawnMouse fails even though only two mice remain.
        manager.micePrefabs = new GameObject[0];
        Assert.False(manager.SpawnMouse());
        Assert.Equal(2, manager.numberCurrentMices);
    }

    /// <summary>
    /// The hole is found by its Mouse Hole tag. From the origin, 5 units away, the mouse cannot
    /// hide and Hide changes nothing; at x = 4.8, 0.2 away, it can.
    /// </summary>
    [Fact]
    public void AMouseHidesNearAHoleAndComesOutAtAHole()
    {
        Make("Hole", null, "Mouse Hole").transform.position = new Vector3(5, 0, 0);
        GameObject mouse = Make("Mouse");
        mouse.SetActive(false);
        Renderer body = mouse.AddComponent<Renderer>();
        HideInMouseHole hide = mouse.AddComponent<HideInMouseHole>();
        hide.disablesUponHiding = new Component[] { body, mouse.AddComponent<BoxCollider>(), mouse.AddComponent<NavMeshAgent>(), mouse.transform };
        mouse.SetActive(true);
        Engine.RunFrame(0.1f);
        Assert.False(hide.CanHide());
        hide.Hide();
        Assert.True(body.enabled);

        mouse.transform.position = new Vector3(4.8f, 0, 0);
        Engine.RunFrame(0.1f);
        Assert.True(hide.CanHide());
        hide.Hide();
        Assert.False(body.enabled || mouse.GetComponent<Collider>().enabled || mouse.GetComponent<NavMeshAgent>().enabled);
        // A hidden mouse cannot hide again, so a second Hide leaves the body that was switched
        // back on by hand alone.
        Assert.False(hide.CanHide());
        body.enabled = true;
        hide.Hide();
        Assert.True(body.enabled);

        // GetOut moves the mouse onto the hole's position from wherever it is and turns collider
        // and agent back on.
        mouse.transform.position = Vector3.zero;
        hide.GetOut();
        Assert.Equal(new Vector3(5, 0, 0), mouse.transform.position);
        Assert.True(mouse.GetComponent<Collider>().enabled && mouse.GetComponent<NavMeshAgent>().enabled);
    }

    /// <summary>
    /// The cat starts 10 units away and is then moved into each trigger in turn; a Default-layer
    /// trigger sets neither flag, Rat Baits sets No Cheese and Mouse Holes sets Mouse Hole.
    /// </summary>
    [Fact]
    public void TheCatEmotesAtBaitsAndHolesOnly()
    {
        GameObject cat = MakeCollider("Cat", "Player", new Vector3(0, 0, 10));
        Animator emoticon = cat.AddComponent<Animator>();
        cat.AddComponent<CatEmoticonController>().emoticonAnimator = emoticon;
        MakeCollider("Rock", "Default", Vector3.zero, true);
        Engine.RunFrame(0.1f);
        cat.transform.position = Vector3.zero;
        Engine.RunFrame(0.1f);
        Assert.False(emoticon.GetBool("No Cheese") || emoticon.GetBool("Mouse Hole"));
        MakeCollider("Bait", "Rat Baits", Vector3.zero, true);
        Engine.RunFrame(0.1f);
        Assert.True(emoticon.GetBool("No Cheese"));
        Assert.False(emoticon.GetBool("Mouse Hole"));
        MakeCollider("Hole", "Mouse Holes", Vector3.zero, true);
        Engine.RunFrame(0.1f);
        Assert.True(emoticon.GetBool("Mouse Hole"));
    }

    [Fact]
    public void RandomTriggersComeEveryPeriodUntilDisabledAndTheMouseEmoticonActionTriggersItsAnimator()
    {
        GameObject blinking = Make("Blinking"), silent = Make("Silent"), stopped = Make("Stopped");
        foreach (GameObject go in new[] { blinking, silent, stopped })
        {
            go.SetActive(false);
            go.AddComponent<Animator>();
            AnimatorRandomTrigger random = go.AddComponent<AnimatorRandomTrigger>();
            random.triggers = new[] { go == silent ? "" : "Blink" };
            random.randomFreq = 2;
            go.SetActive(true);
        }
        // Blink has not fired by 0.3 seconds but has by 0.6; Stopped, disabled at 0.3, has not
        // fired by then, and the empty name sets nothing.
        Level.RunFor(0.3f);
        stopped.GetComponent<AnimatorRandomTrigger>().enabled = false;
        Assert.False(blinking.GetComponent<Animator>().GetBool("Blink"));
        Level.RunFor(0.3f);
        Assert.True(blinking.GetComponent<Animator>().GetBool("Blink"));
        Assert.False(silent.GetComponent<Animator>().GetBool("") || stopped.GetComponent<Animator>().GetBool("Blink"));

        GameObject mouse = Make("Mouse"), emoticon = Make("Emoticon", mouse);
        emoticon.AddComponent<Image>();
        emoticon.AddComponent<Animator>();
        // On a body whose child has an Image and an Animator the action succeeds and sets the
        // trigger there; on a body with neither it fails.
        RainActionTriggerEmoticon action = new RainActionTriggerEmoticon { trigger = E("Surprised") };
        AI ai = Ai(mouse), without = Ai(Make("Plain Mouse"));
        action.Start(ai);
        Assert.Equal(RAINAction.ActionResult.SUCCESS, action.Execute(ai));
        Assert.True(emoticon.GetComponent<Animator>().GetBool("Surprised"));
        action = new RainActionTriggerEmoticon { trigger = E("Surprised") };
        action.Start(without);
        Assert.Equal(RAINAction.ActionResult.FAILURE, action.Execute(without));
    }

    [Fact]
    public void SoundsPlayFromTheSoundbankWhenTheCatTouchesFoodAndWhileEnabled()
    {
        GameObject mouse = Make("Mouse");
        MakeSoundbank(mouse, "Squeak");
        // The action plays the named clip through the body's soundbank and fails on a body without
        // one.
        RainActionTriggerSoundInSoundbank squeak = new RainActionTriggerSoundInSoundbank { triggerName = E("Squeak") };
        AI ai = Ai(mouse), silent = Ai(Make("Silent Mouse"));
        squeak.Start(ai);
        Assert.Contains("Mouse plays Squeak", Log(() => Assert.Equal(RAINAction.ActionResult.SUCCESS, squeak.Execute(ai))));
        squeak.Start(silent);
        Assert.Equal(RAINAction.ActionResult.FAILURE, squeak.Execute(silent));

        // The food's sound starts only when an object tagged Cat touches it; the untagged Dog
        // leaves it silent.
        GameObject food = MakeCollider("Food", "Default", Vector3.zero);
        food.AddComponent<AudioSource>();
        food.AddComponent<MouseEatenSoundScript>().food = food;
        MakeCollider("Dog", "Default", Vector3.zero);
        Engine.RunFrame(0.1f);
        Assert.False(food.GetComponent<AudioSource>().isPlaying);
        MakeCollider("Cat", "Default", Vector3.zero).tag = "Cat";
        Engine.RunFrame(0.1f);
        Assert.True(food.GetComponent<AudioSource>().isPlaying);

        // Adding PlayAudioOnEnable and running a frame does not start the music; enabling it
        // starts the source and disabling it stops it.
        GameObject music = Make("Music");
        AudioSource source = music.AddComponent<AudioSource>();
        PlayAudioOnEnable onEnable = music.AddComponent<PlayAudioOnEnable>();
        Engine.RunFrame(0.1f);
        Assert.False(source.isPlaying);
        onEnable.enabled = true;
        Assert.True(source.isPlaying);
        onEnable.enabled = false;
        Assert.False(source.isPlaying);
    }

    [Fact]
    public void SceneHelpersFollowFaceFadeAndHide()
    {
        // Offset and rotation are taken at Start: (2,0,1) - (1,0,0) = (1,0,1), so the parent at
        // (5,0,0) puts the follower at (6,0,1), the offset not turned, while the parent's turn
        // from 30 to 90 degrees adds 60 to 40, giving 100.
        GameObject parent = Make("Parent"), follower = Make("Follower");
        parent.transform.position = new Vector3(1, 0, 0);
        parent.transform.eulerAngles = new Vector3(0, 30, 0);
        follower.SetActive(false);
        follower.transform.position = new Vector3(2, 0, 1);
        follower.transform.eulerAngles = new Vector3(10, 40, 0);
        TieToObject tie = follower.AddComponent<TieToObject>();
        tie.parentObject = parent.transform;
        tie.tiePositionAtStart = tie.tieRotationAtStart = true;
        follower.SetActive(true);

        // The board turns to the object tagged Template Camera and ends at its yaw of 45 degrees.
        GameObject camera = Make("Camera", null, "Template Camera"), board = Make("Board"), lonely = Make("Lonely");
        camera.transform.eulerAngles = new Vector3(0, 45, 0);
        board.AddComponent<RotateToFaceObject>();

        GameObject cat = Make("Cat"), sign = Make("Sign"), catless = Make("Catless");
        cat.transform.position = new Vector3(0, 0, 2);
        Image image = Make("Image", sign).AddComponent<Image>();
        TransparentControl fade = sign.AddComponent<TransparentControl>();
        fade.controlImages = new[] { image };
        fade.cat = cat.transform;
        // Both tangents are -0.25, so alpha falls in a straight line from 1 at distance 0 to 0 at
        // distance 4; the cat 2 units away gives 0.5.
        fade.distanceToAlphaLevel = new AnimationCurve(new Keyframe(0, 1, -0.25f, -0.25f), new Keyframe(4, 0, -0.25f, -0.25f));
        TransparentControl noCat = catless.AddComponent<TransparentControl>();
        GameObject editorOnly = Make("Editor Only");
        editorOnly.AddComponent<DisableOnPlay>();

        parent.transform.position = new Vector3(5, 0, 0);
        parent.transform.eulerAngles = new Vector3(0, 90, 0);
        Engine.RunFrame(0.1f);
        Assert.Equal(new Vector3(6, 0, 1), follower.transform.position);
        Assert.Equal(new Vector3(10, 100, 0), follower.transform.eulerAngles);
        Assert.Equal(45, board.transform.eulerAngles.y, 3);
        Assert.Equal(0.5f, image.color.a, 3);
        Assert.False(noCat.enabled || editorOnly.activeSelf);

        // With the camera untagged, a newly added RotateToFaceObject finds no target, logs it and
        // disables itself.
        camera.tag = "Untagged";
        RotateToFaceObject alone = lonely.AddComponent<RotateToFaceObject>();
        Assert.Contains("No target found", Log(() => Engine.RunFrame(0.1f)));
        Assert.False(alone.enabled);
    }
}
