/*
 * Builds each scene in code when it loads. Open registers Load on sceneLoaded and queues a build
 * index; at the end of a frame the scene's objects are cleared and Load creates either the main
 * menu (index 0) or a new Room. The Room constructor wires the ground, the dialogue box, the
 * player's controller and interactor, a camera trigger, a row of props, the timelines they play
 * and the items they reveal, writing component fields by reflection through Set. Frames steps the
 * player loop and adds one frame after a load; the static loaded flag carries that news from Load
 * to Frames.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;

/// <summary>
/// Does the engine's part: builds the scene of each build index from code, the main menu at 0 and
/// this room at every index after it, and sets the fields that the editor would set.
/// </summary>
public class Room
{
    // One frame of game time; the dialogue types one character a frame.
    public const float FrameTime = 0.05f;
    /// <summary>
    /// The controller's ground mask below is 1 &lt;&lt; 6 = 64, which selects only this layer, the
    /// one the Ground box is put on.
    /// </summary>
    public const int GroundLayer = 6;

    /// <summary>
    /// Set when the menu scene loads and not cleared afterwards; Commands only uses it while
    /// current is null.
    /// </summary>
    public static MainMenu menu;
    // The room that is loaded; null while the menu is.
    public static Room current;
    /// <summary>
    /// Set by Load, which runs at the end of a frame, and consumed by Frames to run one extra
    /// frame.
    /// </summary>
    private static bool loaded;

    /// <summary>
    /// Commands drives these two actions, and the same instances are wrapped by
    /// InputActionReference.Create for the dialogue, controller and interactor, so one Press
    /// reaches each of them that listens.
    /// </summary>
    public readonly InputAction interact = new InputAction();
    public readonly InputAction move = new InputAction();
    /// <summary>
    /// Keyed by object name, so the three BubbleBlower items are found as BubbleBlower, SprayCan
    /// and Gun; a repeated name would replace the earlier entry.
    /// </summary>
    public readonly Dictionary<string, GameObject> props = new Dictionary<string, GameObject>();
    /// <summary>
    /// Timeline names in the order they played, one entry per Play.
    /// </summary>
    public readonly List<string> played = new List<string>();
    public readonly GameObject player, dialogueBox, namePanel, hint, roomCam, yapper, wand;
    public readonly TextMeshProUGUI text, speaker;
    public readonly Animator demonAnimator;
    public readonly NextScene nextScene;

    public static void Open(int buildIndex)
    {
        // Removing first keeps a single handler however many times Open runs, as each test opens a
        // room anew.
        SceneManager.sceneLoaded -= Load;
        SceneManager.sceneLoaded += Load;
        SceneManager.LoadScene(buildIndex);
        // LoadScene only queues the index. This frame ends in the old scene and loads the new one
        // at its end, and Frames then gives the new scene its first frame, so Open(1) runs two
        // frames in all.
        Frames(1);
    }

    // A scene that loads on the way gets its first frame too, so that it shows started.
    public static void Frames(int count)
    {
        for (var i = 0; i < count; i++)
        {
            // Each step adds 0.05 s to the loop's time, so 20 frames make one second.
            PlayerLoop.RunFrame(FrameTime);
        }
        if (loaded)
        {
            // Cleared before the extra frame, so a load queued during that frame sets the flag
            // again and is handled on the next call to Frames.
            loaded = false;
            PlayerLoop.RunFrame(FrameTime);
        }
    }

    private static void Load(Scene scene)
    {
        Console.WriteLine($"-- scene {scene.buildIndex} loaded --");
        // The old scene's objects are already cleared by this point; clearing current makes the
        // menu scene read as having no room.
        current = null;
        loaded = true;
        if (scene.buildIndex == 0)
        {
            menu = new GameObject("MainMenu").AddComponent<MainMenu>();
        }
        else
        {
            current = new Room();
        }
    }

    private Room()
    {
        // A slab 1 unit thick centred at y = -0.5 has its top at y = 0 and reaches 200 units
        // across in x and z.
        var ground = new GameObject("Ground") { layer = GroundLayer };
        ground.transform.position = new Vector3(0, -0.5f, 0);
        ground.AddComponent<BoxCollider>().size = new Vector3(200, 1, 200);

        // The dialogue box and its name panel stay closed until a dialogue opens them.
        dialogueBox = new GameObject("DialogueBox");
        namePanel = new GameObject("NamePanel");
        var dialogue = dialogueBox.AddComponent<Dialogue>();
        dialogue.textComp = text = dialogueBox.AddComponent<TextMeshProUGUI>();
        dialogue.textSpeaker = speaker = namePanel.AddComponent<TextMeshProUGUI>();
        dialogue.top = namePanel;
        dialogue.textSpeed = FrameTime;
        dialogue.interact = InputActionReference.Create(interact);
        // Awake and Start run only for behaviours on active objects, so the Dialogue stays
        // unstarted until something activates the box.
        dialogueBox.SetActive(false);
        namePanel.SetActive(false);

        player = new GameObject("Player") { tag = "Player" };
        // The 1-unit-tall box centred at y = 0.5 rests its bottom on the ground's top at y = 0.
        player.transform.position = new Vector3(0, 0.5f, 0);
        player.AddComponent<BoxCollider>().size = new Vector3(0.5f, 1, 0.5f);
        player.AddComponent<Rigidbody>();
        var animator = player.AddComponent<Animator>();
        var controller = player.AddComponent<PlayerController>();
        controller.speed = 4;
        controller.groundDist = 0.5f;
        controller.ground = 1 << GroundLayer;
        controller.sr = player.AddComponent<SpriteRenderer>();
        controller.move = InputActionReference.Create(move);
        // Set is used for fields that may be private; a name the type lacks is skipped without
        // error.
        Set(controller, "animator", animator);
        hint = new GameObject("InteractHint");
        var interactor = player.AddComponent<Interactor>();
        interactor.source = player.transform;
        interactor.interact = InputActionReference.Create(interact);
        interactor.dialogue = dialogue;
        Set(interactor, "animator", animator);
        Set(interactor, "interactHint", hint);
        Set(interactor, "dialogueBox", dialogueBox);

        nextScene = new GameObject("NextScene").AddComponent<NextScene>();
        yapper = new GameObject("Yapper");
        yapper.AddComponent<Yapper>().dialogue = dialogue;
        demonAnimator = new GameObject("Demon").AddComponent<Animator>();
        roomCam = new GameObject("RoomCamera");
        var cameraTrigger = new GameObject("InterrogateCameraTrigger");
        // The 2-unit trigger spans x from -5 to -3, so walking four units west from the start
        // reaches it.
        cameraTrigger.transform.position = new Vector3(-4, 0.5f, 0);
        var triggerBox = cameraTrigger.AddComponent<BoxCollider>();
        triggerBox.size = new Vector3(2, 2, 2);
        triggerBox.isTrigger = true;
        // Physics.Simulate only checks triggers against boxes whose object has a Rigidbody, such
        // as the player's, so that is what this trigger can sense.
        Set(cameraTrigger.AddComponent<InterrogateCamera>(), "roomCam", roomCam);

        // Props stand in a row south of the player's path, one every two units along x.
        Prop<Bed>(0, dialogue);
        // Only the props that need more wiring below are kept in variables.
        var kid = Prop<LittleKid>(2, dialogue);
        Prop<Desk>(4, dialogue);
        Prop<DoubleDoorsJail>(6, dialogue);
        Prop<ToppledCan>(8, dialogue);
        Prop<TrashCan>(10, dialogue);
        var cell = Prop<OldManCell>(12, dialogue);
        var table = Prop<InterrogationTable>(14, dialogue);
        var tableCan = Prop<InterrogationTableCan>(16, dialogue);
        var tableGun = Prop<InterrogationTableGun>(18, dialogue);
        var door = Prop<InterrogationRoomDoor>(20, dialogue);
        var grainy = Prop<Grainy>(22, dialogue);
        var slide = Prop<Slide>(24, dialogue);
        var hangout = Prop<Hangout>(26, dialogue);
        var hangoutCity = Prop<HangoutCity>(28, dialogue);

        // A timeline given a method runs it when played; the fade timelines end in
        // NextScene.LoadNextScene, which the tests see as the next build index loading.
        Set(cell, "director", Timeline("OpenCell"));
        Set(cell, "table", table.gameObject);
        Set(door, "director", Timeline("OpenDoor"));
        Set(kid, "director", Timeline("Sandbox", controller.GoToSandbox));
        Set(kid, "digDirector", Timeline("Dig", kid.DoneDigging));
        Set(kid, "fadeOut", Timeline("PlaygroundFade", nextScene.LoadNextScene));
        Set(grainy, "director", Timeline("JumpOutOfBox"));
        Set(slide, "director", Timeline("SlideDown"));
        Set(hangout, "fadeOut", Timeline("HangoutFade", nextScene.LoadNextScene));
        Set(hangoutCity, "fadeOut", Timeline("CityFade", nextScene.LoadNextScene));
        Set(hangoutCity, "demonAnimator", demonAnimator);

        // What the scripts reveal waits inactive further along the row.
        Set(table, "bubbleBlower", Revealed(Prop<BubbleBlower>(30, dialogue), nextScene));
        // All three revealed items are BubbleBlower scripts under different names, so their fades
        // are named SprayCanFade and GunFade besides BubbleBlowerFade.
        Set(tableCan, "sprayCan", Revealed(Prop<BubbleBlower>(32, dialogue, "SprayCan"), nextScene));
        Set(tableGun, "sprayCan", Revealed(Prop<BubbleBlower>(34, dialogue, "Gun"), nextScene));
        // The wand is a plain object, not a prop, so it has no box or script and is absent from
        // props; only its active flag changes.
        wand = new GameObject("Wand");
        wand.transform.position = new Vector3(36, 0.5f, -0.9f);
        wand.SetActive(false);
        Set(kid, "bubbleBlower", wand);
    }

    /// <summary>
    /// With the default 1-unit box, a prop at x spans x ± 0.5 and z from -1.4 to -0.4. That puts it
    /// south of the path at z = 0 and clear of neighbours two units away.
    /// </summary>
    private T Prop<T>(float x, Dialogue dialogue, string name = null) where T : MonoBehaviour, IInteractable, new()
    {
        var prop = new GameObject(name ?? typeof(T).Name);
        prop.transform.position = new Vector3(x, 0.5f, -0.9f);
        prop.AddComponent<BoxCollider>();
        props[prop.name] = prop;
        var script = prop.AddComponent<T>();
        Set(script, "dialogue", dialogue);
        return script;
    }

    private GameObject Revealed(BubbleBlower item, NextScene nextScene)
    {
        Set(item, "fadeOut", Timeline(item.gameObject.name + "Fade", nextScene.LoadNextScene));
        // Deactivated only after the script is added, so the script gets no Awake or Start, and
        // raycasts skip its box until it is shown.
        item.gameObject.SetActive(false);
        return item.gameObject;
    }

    // A timeline's director; on play it does what the timeline's signals do.
    private PlayableDirector Timeline(string name, Action signals = null)
    {
        var director = new GameObject(name).AddComponent<PlayableDirector>();
        // Play raises this at once. The name is recorded before the callback, so it is listed even
        // when the callback queues the next scene.
        director.played += _ =>
        {
            Console.WriteLine($"[timeline] {name} plays");
            played.Add(name);
            signals?.Invoke();
        };
        return director;
    }

    // Sets a field the way the editor does, public or [SerializeField] private.
    private static void Set(object script, string field, object value) =>
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.SetValue(script, value);
}
