/*
 * Exercises the room through Commands just as the example does, with xUnit building a new
 * instance, and so a freshly opened scene 1, for each test. At stands the player beside a named
 * prop, Shown formats the box as speaker and text, and Talk presses interact through a whole
 * conversation and gathers its lines. Most tests compare those lines with the expected speakers or
 * text. Tests that end in a fade keep the first room, because Room.current then points at the next
 * scene's room.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// One test for each thing the scripts offer a player or the engine, played in the example's room
/// through its commands, then the rules that those rest on.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Read anew on each use, so after a load it is the new room, or null in the menu.
    /// </summary>
    private static Room room => Room.current;

    /// <summary>
    /// Open(1) runs two frames, so every behaviour in the room has had Awake and Start before the
    /// test begins.
    /// </summary>
    public JobTests() => Room.Open(1);

    // Stands the player on the path beside a prop, facing as before.
    private static void At(string prop) =>
        room.player.transform.position = new Vector3(room.props[prop].transform.position.x, 0.5f, 0);

    /// <summary>
    /// A line reads as "Speaker: text" only while the name panel shows; tests split on ':' to get
    /// the speakers.
    /// </summary>
    private static string Shown() => (room.namePanel.activeSelf ? room.speaker.text + ": " : "") + room.text.text;

    // Presses interact until the box closes, showing each line whole; gives the lines shown.
    private static List<string> Talk()
    {
        var shown = new List<string>();
        // The first press opens the box; if the box stays closed, the list comes back empty.
        Commands.Run("e");
        while (room.dialogueBox.activeSelf && shown.Count < 20)
        {
            // Inside the loop, one press shows the line being typed in full and the next advances
            // or closes; at most 20 lines are taken.
            Commands.Run("e");
            shown.Add(Shown());
            Commands.Run("e");
        }
        return shown;
    }

    [Fact]
    public void DialogueTypesSkipsAdvancesAndCloses()
    {
        At("ToppledCan");
        Commands.Run("e");
        // The press's frame plus two more make three frames at one character each, giving "It ".
        Commands.Run("wait 2");
        Assert.Equal("It ", room.text.text);
        Assert.False(room.namePanel.activeSelf);
        // A press during typing completes the line at once.
        Commands.Run("e");
        Assert.Equal("It stinks!", room.text.text);
        // One press moves to the next line, and the following press finishes its typing.
        Commands.Run("e");
        Commands.Run("e");
        Assert.Equal("The flies sure love it though.", room.text.text);
        // The closing press is not taken as a new interaction with the can still faced.
        Commands.Run("e");
        Assert.False(room.dialogueBox.activeSelf);
        Assert.True(room.hint.activeSelf);
        // A prop with no lines leaves the box closed.
        var placeholder = new GameObject("GenericInteract");
        placeholder.transform.position = new Vector3(1, 0.5f, -0.9f);
        placeholder.AddComponent<BoxCollider>();
        placeholder.AddComponent<GenericInteract>().dialogue = room.dialogueBox.GetComponent<Dialogue>();
        room.player.transform.position = new Vector3(1, 0.5f, 0);
        // One frame lets the new script wake before the press.
        Commands.Run("wait 1");
        Commands.Run("e");
        Assert.False(room.dialogueBox.activeSelf);
    }

    [Fact]
    public void InteractWaitsWhileADialogueRuns()
    {
        At("Bed");
        Assert.True(room.hint.activeSelf);
        // Opening the bed's lines hides the hint. The desk press below lands on the running
        // dialogue, which keeps the bed's line.
        Commands.Run("e");
        Assert.False(room.hint.activeSelf);
        At("Desk");
        Commands.Run("e");
        Assert.Equal("The bed doesn't look very comfortable.", room.text.text);
    }

    [Fact]
    public void InteractActsOnlyAlongTheFacedAxis()
    {
        // Between the bed and the kid nothing lies south; the desk is put north, then east of the path.
        room.player.transform.position = new Vector3(1, 0.5f, 0);
        room.props["Desk"].transform.position = new Vector3(1, 0.5f, 0.9f);
        // The fresh player faces south, where nothing lies at x = 1, so no lines come.
        Assert.Empty(Talk());
        // One frame of w turns the player to face north, where the desk now stands.
        Commands.Run("w 1");
        Assert.Equal(new[] { "Doesn't look like the desk got much use." }, Talk());
        At("Bed");
        // Still facing north, the player finds nothing beside the bed.
        Assert.Empty(Talk());
        room.player.transform.position = new Vector3(1, 0.5f, 0);
        room.props["Desk"].transform.position = new Vector3(2, 0.5f, 0);
        // The desk now spans x 1.5 to 2.5, east of the player, and d turns the player to face it.
        Commands.Run("d 1");
        Assert.Equal(new[] { "Doesn't look like the desk got much use." }, Talk());
        // With both sides taken the -X ray goes first.
        room.props["TrashCan"].transform.position = new Vector3(0.5f, 0.5f, 0);
        Assert.Equal("It's completely empty.", Talk()[0]);
    }

    [Fact]
    public void WalkSetsVelocityFacingAndFlip()
    {
        room.player.transform.position = new Vector3(0, 3, 0);
        // Five frames at speed 4 and 0.05 s each cover 1 unit along x; the height is expected to
        // settle at 0.5 from 3.
        Commands.Run("d 5");
        var animator = room.player.GetComponent<Animator>();
        Assert.Equal(new Vector3(1, 0.5f, 0), room.player.transform.position);
        Assert.Equal(new Vector3(4, 0, 0), room.player.GetComponent<Rigidbody>().linearVelocity);
        Assert.True(animator.GetBool("moving") && animator.GetBool("facingSide"));
        Commands.Run("a 1");
        Assert.True(room.player.GetComponent<SpriteRenderer>().flipX);
        Commands.Run("w 1");
        Assert.True(animator.GetBool("facingBack") && !animator.GetBool("facingSide"));
        Commands.Run("wait 1");
        Assert.False(animator.GetBool("moving"));
    }

    [Fact]
    public void TimelineSignalsSteerThePlayer()
    {
        var animator = room.player.GetComponent<Animator>();
        Commands.Run("d 5");
        // Disabled mid-walk, the player stops where it stands and input moves it no more.
        Commands.Run("signal DisableControls");
        Commands.Run("d 5");
        // Five frames east reached x = 1, and the disabled player must stay there.
        Assert.Equal(1, room.player.transform.position.x, 3);
        Assert.False(animator.GetBool("moving"));
        Commands.Run("signal EnableControls");
        Commands.Run("d 5");
        // Enabled again, five more frames move the player one more unit.
        Assert.Equal(2, room.player.transform.position.x, 3);
        Commands.Run("signal SetFacingBackwards");
        Assert.True(animator.GetBool("facingBack") && !animator.GetBool("facingSide"));
        Commands.Run("signal SetFacingSide true");
        Assert.True(animator.GetBool("facingSide") && room.player.GetComponent<SpriteRenderer>().flipX);
        Commands.Run("signal GoToSandbox");
        // GoToSandbox puts the player at a fixed spot, checked exactly.
        Assert.Equal((1.809f, 0.974f), (room.player.transform.position.x, room.player.transform.position.z));
    }

    [Fact]
    public void PropsShowTheirFixedLines()
    {
        var expected = new Dictionary<string, string[]>
        {
            ["Bed"] = new[] { "The bed doesn't look very comfortable." },
            ["Desk"] = new[] { "Doesn't look like the desk got much use." },
            ["DoubleDoorsJail"] = new[] { "It's locked." },
            ["ToppledCan"] = new[] { "It stinks!", "The flies sure love it though." },
            ["TrashCan"] = new[] { "It's completely empty.", "I wonder where the trash went..." },
        };
        // The fresh player faces south toward the row, so each prop answers without turning.
        foreach (var prop in expected)
        {
            At(prop.Key);
            Assert.Equal(prop.Value, Talk());
        }
    }

    [Fact]
    public void OldManCellOpensOnce()
    {
        At("OldManCell");
        var lines = Talk();
        // The cell gives three lines, all with the name panel showing Officer, and its timeline
        // plays.
        Assert.Equal(3, lines.Count);
        Assert.All(lines, line => Assert.StartsWith("Officer: ", line));
        Assert.Equal(new[] { "OpenCell" }, room.played);
        // A second talk gives nothing and plays nothing again.
        Assert.Empty(Talk());
        Assert.Equal(new[] { "OpenCell" }, room.played);
        At("InterrogationTable");
        Commands.Run("e");
        // Once the cell has opened, the table's conversation starts with the Old Man speaking.
        Assert.Equal("Old Man", room.speaker.text);
    }

    [Fact]
    public void InterrogationTableRevealsTheBubbleBlower()
    {
        At("InterrogationTable");
        // Before the cell opens, the table has only its plain line.
        Assert.Equal(new[] { "The table looks empty." }, Talk());
        At("OldManCell");
        Talk();
        At("InterrogationTable");
        var lines = Talk();
        Assert.Equal(new[] { "Old Man", "Officer", "Officer", "Officer", "Officer", "Old Man", "Officer" },
            lines.ConvertAll(line => line.Split(':')[0]));
        // The conversation activates the hidden item, and the table afterwards answers with a new
        // line.
        Assert.True(room.props["BubbleBlower"].activeSelf);
        Assert.Equal(new[] { "Guess I'd better go look for his bubble blower..." }, Talk());
    }

    [Fact]
    public void CanTableRevealsTheSprayCan()
    {
        At("InterrogationTableCan");
        // Unlike the plain table, this one needs no cell opened first.
        Assert.Equal(new[] { "Officer: ...Bunch of sand in it.", "Old Man: ...And the air canister that first blew it off its course?", "Officer: ..." }, Talk());
        Assert.True(room.props["SprayCan"].activeSelf);
        Assert.Equal(new[] { "Guess I'd better go look for his spray can..." }, Talk());
    }

    [Fact]
    public void GunTableRevealsTheGun()
    {
        At("InterrogationTableGun");
        Assert.Equal(new[] { "Officer: Hey... Can I ask you som-", "Old Man: And at last, the blower of Demon Bubbles that sealed its fate?", "Uh... sure thing." }, Talk());
        Assert.True(room.props["Gun"].activeSelf);
        Assert.Equal(new[] { "What could he be talking about?" }, Talk());
    }

    [Fact]
    public void InterrogationRoomDoorPlaysOnce()
    {
        At("InterrogationRoomDoor");
        Commands.Run("e");
        Commands.Run("e");
        Assert.Equal(new[] { "OpenDoor" }, room.played);
    }

    [Fact]
    public void RoomCameraFollowsThePlayerOnly()
    {
        Assert.False(room.roomCam.activeSelf);
        // Twenty frames west cover 4 units, to x = -4 inside the trigger spanning -5 to -3; twenty
        // frames east bring the player back out.
        Commands.Run("a 20");
        Assert.True(room.roomCam.activeSelf);
        Commands.Run("d 20");
        Assert.False(room.roomCam.activeSelf);
        // Untagged, the player no longer switches the camera, though it overlaps the trigger
        // again.
        room.player.tag = "Untagged";
        Commands.Run("a 20");
        Assert.False(room.roomCam.activeSelf);
    }

    [Fact]
    public void BubbleBlowerFadesToTheNextScene()
    {
        // The fade loads the next scene, so the first room is kept to read what it played.
        var first = room;
        // Activated by hand, skipping the table talk that would reveal it.
        room.props["BubbleBlower"].SetActive(true);
        At("BubbleBlower");
        Commands.Run("e");
        Assert.Equal(new[] { "BubbleBlowerFade" }, first.played);
        // One press and its frame play the fade and leave build index 2 active.
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void LittleKidTalksDigsAndFades()
    {
        var first = room;
        At("LittleKid");
        Assert.Equal(new[] { "Child (Old Man): Hey, want to go play in the sandbox?", "Child (Old Man): We can dig for treasure!", "Little Boy: Sure!" }, Talk());
        Assert.Equal(new[] { "Sandbox" }, room.played);
        // The Sandbox timeline's callback has already moved the player to the sandbox spot.
        Assert.Equal(1.809f, room.player.transform.position.x);
        Commands.Run("s 5");
        var lines = Talk();
        Assert.Equal(new[] { "Little Boy", "Little Boy", "Child (Old Man)", "Little Boy", "Little Boy", "Little Boy" },
            lines.ConvertAll(line => line.Split(':')[0]));
        Assert.Equal("Child (Old Man): W-woah! It's a magic wand!", lines[2]);
        // The dig conversation activates the wand and plays two more timelines, the last of which
        // loads scene 2.
        Assert.True(first.wand.activeSelf);
        Assert.Equal(new[] { "Sandbox", "Dig", "PlaygroundFade" }, first.played);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void GrainyJumpsOutOfTheBoxOnce()
    {
        At("Grainy");
        // The child speaks four lines and the box timeline plays once; afterwards the prop gives
        // only its single line.
        Assert.Equal(4, Talk().FindAll(line => line.StartsWith("Child (Old Man): ")).Count);
        Assert.Equal(new[] { "JumpOutOfBox" }, room.played);
        Assert.Equal(new[] { "It's my awesome sand castle!" }, Talk());
    }

    [Fact]
    public void SlidePlaysItsTimeline()
    {
        At("Slide");
        Commands.Run("e");
        Assert.Equal(new[] { "SlideDown" }, room.played);
    }

    [Fact]
    public void HangoutChainEndsInTheFade()
    {
        var first = room;
        At("Hangout");
        // Twelve lines by speaker, after which the fade plays and scene 2 loads.
        Assert.Equal(new[] { "Best Friend", "Demon", "Teen (Old Man)", "Teen (Officer)", "Demon", "Teen (Old Man)", "Teen (Officer)", "Best Friend", "Best Friend", "Teen (Old Man)", "Best Friend", "Demon" },
            Talk().ConvertAll(line => line.Split(':')[0]));
        Assert.Equal(new[] { "HangoutFade" }, first.played);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void HangoutCityDrawsTheGunAndFades()
    {
        var first = room;
        At("HangoutCity");
        Assert.Equal(new[] { "Best Friend", "Demon", "Best Friend", "Man (Old Man)", "Demon", "Demon", "Demon" },
            Talk().ConvertAll(line => line.Split(':')[0]));
        // The conversation also puts the demon's animator in its Gun state.
        Assert.Equal("Gun", first.demonAnimator.currentState);
        Assert.Equal(new[] { "CityFade" }, first.played);
        // The first room's box keeps its last speaker and text after the load, since its objects
        // are only dropped from the loop.
        Assert.Equal(("Best Friend", "N"), (first.speaker.text, first.text.text));
    }

    [Fact]
    public void YapperRemarksAsTheOfficer()
    {
        // The signal reaches both the player and the yapper; the press then shows the remark
        // whole.
        Commands.Run("signal Yap");
        Commands.Run("e");
        Assert.Equal("Officer: Demon Bubblz… No way…", Shown());
    }

    [Fact]
    public void MainMenuPlaysAndQuits()
    {
        var quit = false;
        // A named local handler, so it can be removed and leave no flag behind for other tests.
        void Quitting() => quit = true;
        Application.quitting += Quitting;
        // Opens the menu in place of the test's room, so quit is sent while no room is loaded.
        Room.Open(0);
        Commands.Run("quit");
        Application.quitting -= Quitting;
        Assert.True(quit);
        // Play then loads scene 1, and a room is built again.
        Commands.Run("play");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.NotNull(room);
    }

    [Fact]
    public void NextSceneLoadsTheFollowingBuildIndex()
    {
        // Every index after 0 builds this same room, so scene 2 has a NextScene too.
        Room.Open(2);
        room.nextScene.LoadNextScene();
        Room.Frames(1);
        // The frame ends with the queued load, so index 3 is active.
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
    }
}
