/*
 * Builds a whole test level from code and hands the host the objects it needs to drive and inspect
 * it. Every object is made under one root that starts inactive, so no component receives Awake or
 * OnEnable while it is being added and configured. Play then activates the root, and the engine
 * wakes the whole hierarchy in one pass, with Start following on the first RunFrame. RunFor
 * advances the engine in fixed frames, and HudState reads the HUD back as the active hunger face
 * and icon counts.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One level built in code, as a scene would hold it: the player (cat and camera rig), the HUD, the game
/// master with its five states, the main menu, the mouse manager, three mice and two mouse holes.
/// It is built inactive and activated by Play, so every script's Awake sees the whole level.
/// </summary>
public class Level
{
    public GameObject root, cat, pivot, hud, menu, winText, loseText;
    public UserInput input;
    public CameraControl cameraControl;
    public GameMaster gameMaster;
    public UIMainMenuStartButton startButton;
    public List<GameObject> mice = new List<GameObject>();

    /// <summary>
    /// A null parent leaves the object at the scene's top level; the tag defaults to "Untagged",
    /// the same value a new GameObject gets anyway.
    /// </summary>
    public static GameObject Make(string name, GameObject parent, string tag = "Untagged")
    {
        GameObject go = new GameObject(name) { tag = tag };
        go.transform.parent = parent == null ? null : parent.transform;
        return go;
    }

    public Level()
    {
        root = new GameObject("Level");
        // With the root inactive, Attach skips waking each new component, so no script is sent
        // Awake or OnEnable before its fields below are filled in and the objects it refers to
        // exist.
        root.SetActive(false);

        GameObject player = Make("Player", root);
        cat = Make("Cat", player, "Cat");
        cat.layer = LayerMask.NameToLayer("Player");
        cat.AddComponent<CharacterMotor>();
        CharacterStamina stamina = cat.AddComponent<CharacterStamina>();
        stamina.maxRunDuration = 3;
        stamina.regenRate = 1;
        input = cat.AddComponent<UserInput>();
        cat.AddComponent<CharacterHunger>();
        cat.AddComponent<Animator>();
        cat.AddComponent<BoxCollider>().size = Vector3.one * 0.5f;
        cat.AddComponent<Renderer>();

        pivot = Make("Camera Pivot", player);
        // The pivot sits one unit above the cat's origin and the camera one unit behind the pivot,
        // so the camera starts at (0, 1, -1) relative to the player.
        pivot.transform.localPosition = new Vector3(0, 1, 0);
        TieToObject tie = pivot.AddComponent<TieToObject>();
        tie.parentObject = cat.transform;
        tie.tiePositionAtStart = true;
        cameraControl = pivot.AddComponent<CameraControl>();
        cameraControl.occlusiveMask = pivot.AddComponent<LayerMaskHolder>();
        cameraControl.occlusiveMask.layerMask = LayerMask.GetMask("Walls");
        GameObject camera = Make("Main Camera", pivot, "MainCamera");
        camera.transform.localPosition = new Vector3(0, 0, -1);
        camera.AddComponent<Camera>();

        hud = Make("HUD", root);
        HUD_Script hudScript = hud.AddComponent<HUD_Script>();
        hud.AddComponent<CanvasGroup>();
        hudScript.appearanceDuration = 3;
        hudScript.deltaAlpha = 0.5f;
        hudScript.UI_Background = Make("Background", hud);
        hudScript.UI_Hunger_Full = Make("Full", hud);
        hudScript.UI_Hunger_Content = Make("Content", hud);
        hudScript.UI_Hunger_Normal = Make("Normal", hud);
        hudScript.UI_Hunger_Hungry = Make("Hungry", hud);
        hudScript.UI_Hunger_Starving = Make("Starving", hud);
        // Three icons of each kind, one per mouse created below.
        hudScript.UI_mouseEatenIcon = new GameObject[3];
        hudScript.UI_mouseUneatenIcon = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            hudScript.UI_mouseEatenIcon[i] = Make("Eaten Icon " + i, hud);
            hudScript.UI_mouseUneatenIcon[i] = Make("Uneaten Icon " + i, hud);
        }

        Make("Cursor Lock", root).AddComponent<CursorLock>();

        menu = Make("UI Main Menu", root);
        // Activation only descends into children that are active themselves, so while this stays
        // off, the menu and its Start Button get no Awake or OnEnable when Play runs.
        menu.SetActive(false);
        menu.AddComponent<Animator>();
        GameObject start = Make("Start Button", menu);
        start.AddComponent<Button>();
        startButton = start.AddComponent<UIMainMenuStartButton>();
        startButton.cameraTransitAnimator = new Animator[0];
        startButton.uiMainMenuTransitAnimator = menu.GetComponent<Animator>();

        GameObject master = Make("Game Master", root);
        winText = Make("You Win", master);
        // The win and lose texts start hidden in the same way; each is listed in the toEnables of
        // its own state below.
        winText.SetActive(false);
        loseText = Make("You Lose", master);
        loseText.SetActive(false);
        GameStateMainMenu mainMenu = Make("Main Menu State", master).AddComponent<GameStateMainMenu>();
        mainMenu.uiMainMenu = menu;
        GameStateInGamePlay play = Make("In game Play State", master).AddComponent<GameStateInGamePlay>();
        play.toEnables = new GameObject[0];
        play.catAnimators = new[] { cat.GetComponent<Animator>() };
        GameStateWin win = Make("Win State", master).AddComponent<GameStateWin>();
        win.toEnables = new[] { winText };
        GameStateLose lose = Make("Lose State", master).AddComponent<GameStateLose>();
        lose.toEnables = new[] { loseText };
        gameMaster = master.AddComponent<GameMaster>();
        gameMaster.initialEState = EGameState.MAIN_MENU;
        // Each of the five EGameState values maps to one state object; the pause state has no
        // fields to set, so it is made inline.
        gameMaster.gameStates = new Dictionary<EGameState, GameState>
        {
            { EGameState.MAIN_MENU, mainMenu },
            { EGameState.INGAME_PLAY, play },
            { EGameState.INGAME_PAUSE, Make("In game Pause State", master).AddComponent<GameStateInGamePause>() },
            { EGameState.WIN, win },
            { EGameState.LOSE, lose },
        };

        // The manager gets no prefabs; the mice are placed in the scene directly instead.
        Make("Small Mouse Manager", root).AddComponent<SmallMouseManager>().micePrefabs = new GameObject[0];
        for (int i = 1; i <= 3; i++)
        {
            GameObject mouse = Make("Mouse " + i, root, "Food");
            // The mice lie in a line along +z, at z = 2, 4 and 6 for i = 1, 2 and 3, ahead of the
            // cat, which starts at the origin.
            mouse.transform.position = new Vector3(0, 0, 2 * i);
            mouse.AddComponent<BoxCollider>().size = Vector3.one * 0.3f;
            mouse.AddComponent<Renderer>();
            // The pickup trigger mask uses the same "Player" layer that the cat was put on.
            mouse.AddComponent<Pickupable>().triggerMask = LayerMask.GetMask("Player");
            mice.Add(mouse);
        }
        Make("Mouse Hole 1", root, "Mouse Hole").transform.position = new Vector3(3, 0, 0);
        Make("Mouse Hole 2", root, "Mouse Hole").transform.position = new Vector3(-3, 0, 0);
    }

    public void Play()
    {
        // Activating the root sends Awake and then OnEnable to each component, an object's own
        // components before its children's, in creation order; GameMaster's Awake therefore runs
        // before the Awakes of its state children.
        root.SetActive(true);
    }

    /// <summary>
    /// Runs frames of the given length until the given time has passed.
    /// </summary>
    public static void RunFor(float seconds, float frame = 0.1f)
    {
        // The 1e-4 slack keeps float drift in t from adding a frame, so 0.5 s at 0.05 runs exactly
        // 10 frames. A time that is not a whole number of frames is rounded up: 0.25 s at 0.1 runs
        // 3 frames. Zero or less runs none.
        for (float t = 0; t < seconds - 1e-4f; t += frame)
            Engine.RunFrame(frame);
    }

    /// <summary>
    /// The HUD as a player sees it: the face shown and how many icons of each kind.
    /// </summary>
    public string HudState()
    {
        HUD_Script h = hud.GetComponent<HUD_Script>();
        // The faces are ordered from hungriest to fullest, so if several are active the hungriest
        // is reported; if none is active the result is "none".
        GameObject face = new[] { h.UI_Hunger_Starving, h.UI_Hunger_Hungry, h.UI_Hunger_Normal, h.UI_Hunger_Content, h.UI_Hunger_Full }
            .FirstOrDefault(f => f.activeSelf);
        return "face " + (face == null ? "none" : face.name) + ", uneaten icons " + h.UI_mouseUneatenIcon.Count(i => i.activeSelf)
            + ", eaten icons " + h.UI_mouseEatenIcon.Count(i => i.activeSelf);
    }
}
