// The engine's part for the game's scripts: it opens on the title, builds the room when "Room" is
// loaded, runs frames of 0.02 s and takes the player's commands from standard input, one a line.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

// Each input line is split into a command and one argument, and the command either steps frames,
// clicks, presses a key or sends a hit to a named object. After each accepted command the state is
// printed, and the run ends when the game quits, when a scene other than "Room" replaces the room,
// or when input runs out. The room's references are null until Frame sees the "Room" scene, so
// commands that need the room check for it first.
SceneManager.LoadScene("Title");
new GameObject("Title").AddComponent<ChangeSceneAfterTime>();
Room room = null;
// True between a click that put the arm into a swing state and the next wait, which finishes that
// swing.
bool swinging = false;
string line;
while ((line = System.Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
    string command = words.FirstOrDefault();
    string argument = words.Skip(1).FirstOrDefault();
    if (command == "wait" && float.TryParse(argument, out float seconds))
    {
        // The swing's animation ends with its event, and the controller goes back to "Idle".
        if (swinging)
        {
            room.arm.gameObject.SendMessage("SetPunchFinished");
            room.arm.SetBool("Smash", false);
            room.arm.Play("Idle");
            swinging = false;
        }
        // A wait of 1 second gives Math.Round(50) = 50 frames, while a wait under 0.01 seconds
        // gives no frames at all.
        for (int frame = 0; frame < System.Math.Round(seconds / 0.02f); frame++)
            Frame();
    }
    else if (command == "left" || command == "right")
    {
        Input.Click(command == "left" ? 0 : 1);
        Frame();
        string swing = command == "left" ? "Punch" : "Smash";
        // The click's frame is where the arm's Punch or Smash bool gets set. The animator is moved
        // into that state only when the bool came on. On the title, room is null and the test is
        // false.
        if (room?.arm.GetBool(swing) == true)
        {
            room.arm.Play(swing);
            swinging = true;
        }
    }
    else if (command == "hit")
    {
        GameObject target = GameObject.Find(argument ?? "");
        if (target == null || room == null)
        {
            System.Console.WriteLine($"no object named {argument}");
            continue;
        }
        // The hand is passed as the collider, so whether the hit counts depends on the arm's
        // current state.
        target.SendMessage("OnTriggerEnter", room.hand);
    }
    else if (command == "key" && System.Enum.TryParse(argument, out KeyCode key))
    {
        Input.Press(key);
        Frame();
    }
    else
    {
        System.Console.WriteLine($"unknown command: {line}");
        // Unknown lines skip the state print and the end checks.
        continue;
    }
    Print();
    if (Application.hasQuit)
    {
        System.Console.WriteLine("the game quit");
        return;
    }
    // The room is only built in the "Room" scene, so once it exists any other loaded scene (for
    // instance the credits after the win screen) ends the run.
    if (room != null && SceneManager.loadedScene != "Room")
    {
        System.Console.WriteLine($"scene {SceneManager.loadedScene} loaded");
        return;
    }
}
System.Console.WriteLine("end of input");

void Frame()
{
    Engine.Frame(0.02f);
    // The room is built once, on the first frame in which the title's timer has loaded "Room". A
    // "random" command-line argument turns on the manager's random mode.
    if (room == null && SceneManager.loadedScene == "Room")
        room = new Room(args.Contains("random"));
}

void Print()
{
    if (room == null)
    {
        System.Console.WriteLine($"t={Time.timeSinceLevelLoad:0.00} scene={SceneManager.loadedScene}");
        return;
    }
    AwakenessManager manager = room.manager;
    string clocks = string.Join(" ", manager.alarmList.OrderBy(c => c.name)
        .Select(c => $"{c.name}={(c.stopped ? "stopped" : c.hasPlayed ? "ringing" : "waiting")}"));
    string screen = manager.winScreen.activeSelf ? "win" : manager.loseScreen.activeSelf ? "lose" : "none";
    System.Console.WriteLine($"t={Time.timeSinceLevelLoad:0.00} wakefulness={manager.awakeness:0.00} alarmsActive={manager.alarmsActive} "
        + $"{clocks} blind={room.blindPiece.eulerAngles.z:0.0} bar={manager.fillerBar.GetComponent<UnityEngine.UI.Image>().color} "
        + $"screen={screen} scene={SceneManager.loadedScene}");
}
