/*
 * Runs the game as a text loop. It opens the menu scene and prints the screen. Then, for each line
 * on standard input, it echoes the line, hands it to Commands.Run and prints the screen again. Run
 * picks an action from the first word: play and quit while no room is loaded, and moves, interact,
 * wait and timeline signals inside a room, each stepping frames through Room. Screen only reads
 * the current state and never advances a frame. The loop ends at the end of input or once the
 * application quits.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

// Plays the game from the main menu: one command a line on standard input, the screen after each.
var quit = false;
// Application.Quit raises this event. The flag is checked before each read and before each print,
// so nothing more is shown after a quit.
Application.quitting += () => quit = true;
// Open only queues the load and steps one frame, so the menu exists before the first screen is
// printed.
Room.Open(0);
Console.WriteLine(Commands.Screen());
string line;
while (!quit && (line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    Commands.Run(line);
    if (!quit)
    {
        Console.WriteLine(Commands.Screen());
    }
}

/// <summary>
/// Turns typed commands into input and frames, and prints what the player would see.
/// </summary>
public static class Commands
{
    private static readonly Dictionary<string, Vector2> directions = new Dictionary<string, Vector2>
    {
        ["w"] = new Vector2(0, 1), ["a"] = new Vector2(-1, 0), ["s"] = new Vector2(0, -1), ["d"] = new Vector2(1, 0),
    };

    public static void Run(string line)
    {
        // Runs of spaces are dropped, so a blank line gives an empty command. The menu refuses it,
        // and a room answers it with the help line.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var room = Room.current;
        var command = words.Length > 0 ? words[0] : "";
        if (room == null && command != "play" && command != "quit")
        {
            Console.WriteLine("The menu has two buttons: play and quit.");
        }
        else if (room != null && directions.TryGetValue(command, out var direction))
        {
            // Holds the direction for the frames asked for, then lets go.
            room.move.SetValue(direction);
            // The optional count defaults to one frame. For example, "d 5" holds (1, 0) for five
            // frames, a quarter second of game time at 0.05 s a frame.
            Room.Frames(words.Length > 1 ? int.Parse(words[1]) : 1);
            // Letting go afterwards means each command starts with no movement held.
            room.move.SetValue(new Vector2(0, 0));
        }
        else if (room != null && command == "e")
        {
            room.interact.Press();
            Room.Frames(1);
        }
        else if (room != null && command == "wait")
        {
            Room.Frames(int.Parse(words[1]));
        }
        else if (room != null && command == "signal")
        {
            // A timeline's signal, sent to the objects that receive signals.
            foreach (var receiver in new[] { room.player, room.yapper })
            {
                // A missing third word sends false. DontRequireReceiver lets the object without
                // that method pass the message by quietly.
                receiver.SendMessage(words[1], words.Length > 2 && bool.Parse(words[2]), SendMessageOptions.DontRequireReceiver);
            }
            Room.Frames(1);
        }
        else if (room == null && command == "play")
        {
            Room.menu.PlayGame();
            Room.Frames(1);
        }
        else if (room == null)
        {
            // Only quit reaches here, since every other menu command was refused above.
            Room.menu.QuitGame();
        }
        else
        {
            Console.WriteLine("Commands: w, a, s, d [frames], e, wait N, signal NAME [true|false].");
        }
    }

    public static string Screen()
    {
        var scene = SceneManager.GetActiveScene().buildIndex;
        var room = Room.current;
        if (room == null)
        {
            return $"scene {scene}: main menu (play, quit)";
        }
        // Unset animator bools read false, so facingSide decides first, then facingBack, and a
        // player with neither reads as front.
        var animator = room.player.GetComponent<Animator>();
        var facing = animator.GetBool("facingSide")
            ? (room.player.GetComponent<SpriteRenderer>().flipX ? "left" : "right")
            : animator.GetBool("facingBack") ? "back (+z)" : "front (-z)";
        var screen = $"scene {scene}: player at {room.player.transform.position} facing {facing}";
        if (room.dialogueBox.activeSelf)
        {
            screen += $"\n  box: {(room.namePanel.activeSelf ? $"[{room.speaker.text}] " : "")}{room.text.text}";
        }
        if (room.hint.activeSelf)
        {
            screen += "\n  hint: press e";
        }
        if (room.roomCam.activeSelf)
        {
            screen += "\n  room camera on";
        }
        return screen;
    }
}
