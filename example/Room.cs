/*
 * The constructor builds the scene object by object in plain code. It wires the manager's fields
 * to the camera effects, eyes, bars, blind and screens, and fills its alarm list with three
 * clocks. The two static helpers make the bars and the end screens. One private field of
 * ActionOnCollisionEnter is set through reflection because nothing public reaches it. The public
 * fields hand the example and the tests the objects they drive or read.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// The "Room" scene as the engine would load it: the scene's objects, their scripts and the
/// references that the inspector would set.
/// </summary>
public class Room {

    public AwakenessManager manager;
    public Animator arm;
    public Collider hand;
    public Transform blindPiece;

    public Room(bool randomMode)
    {
        GameObject managerObject = new GameObject("AwakenessManager");
        managerObject.AddComponent<AudioSource>();
        manager = managerObject.AddComponent<AwakenessManager>();
        manager.randomMode = randomMode;
        // In random mode the alarms are respaced by this interval, which gives 5, 10 and 15
        // seconds.
        manager.interval = 5;

        // The hand sits three levels below the arm, whose Animator and AudioSource it swings with.
        GameObject armObject = new GameObject("Arm");
        arm = armObject.AddComponent<Animator>();
        // The arm starts in "Idle", so a hit before any swing does nothing.
        arm.Play("Idle");
        armObject.AddComponent<AudioSource>();
        armObject.AddComponent<ArmController>();
        Transform parent = armObject.transform;
        foreach (string part in new[] { "UpperArm", "Forearm", "Hand" })
        {
            GameObject child = new GameObject(part);
            child.transform.parent = parent;
            // Each pass moves parent one level down, so after the loop it is the "Hand" transform.
            parent = child.transform;
        }
        hand = parent.gameObject.AddComponent<Collider>();

        for (int i = 1; i <= 3; i++)
        {
            GameObject clock = new GameObject("Clock" + i);
            clock.AddComponent<AudioSource>();
            PlaySoundAtTime alarm = clock.AddComponent<PlaySoundAtTime>();
            // Clock1, Clock2 and Clock3 ring at 5, 10 and 15 seconds after the scene starts.
            alarm.time = 5 * i;
            UnityEvent reaction = new UnityEvent();
            reaction.AddListener(clock.AddComponent<CommonReactions>().StopEmittingAlarmSound);
            // The event's one listener is the same clock's StopEmittingAlarmSound. If the field is
            // renamed, GetField gives null and the constructor throws.
            typeof(ActionOnCollisionEnter).GetField("reaction", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(clock.AddComponent<ActionOnCollisionEnter>(), reaction);
            clock.AddComponent<Animator>();
            clock.AddComponent<SetClockAlarm>();
            // The list is in Clock1 to Clock3 order until random mode reorders it.
            manager.alarmList.Add(alarm);
        }

        GameObject mainCamera = new GameObject("Main Camera");
        mainCamera.AddComponent<Camera>();
        manager.cameraBlur = mainCamera.AddComponent<BlurOptimized>();
        mainCamera.AddComponent<Fisheye>();
        manager.cameraPerturbator = mainCamera.AddComponent<FishEyePerturbator>();

        GameObject eyes = new GameObject("Eyes");
        manager.eyes = eyes.AddComponent<Animator>();
        eyes.AddComponent<EyeController>();

        manager.fillerBar = Bar("FillerBar");
        manager.hudEye = Bar("HudEye");

        GameObject blind = new GameObject("Blind");
        manager.blindController = blind.AddComponent<BlindController>();
        for (int i = 0; i < 2; i++)
        {
            // Both pieces go under Blind, and the field keeps the second one, which the example
            // prints.
            blindPiece = new GameObject("BlindPiece").transform;
            blindPiece.parent = blind.transform;
        }

        manager.winScreen = Screen("WinScreen");
        manager.loseScreen = Screen("LoseScreen");
    }

    static BarFillerColors Bar(string name)
    {
        GameObject bar = new GameObject(name);
        bar.AddComponent<Image>();
        BarFillerColors filler = bar.AddComponent<BarFillerColors>();
        // Three bands with rising limits: green up to 0.5, yellow up to 0.8 and red up to 1.1.
        filler.colorList.Add(new BarFillerColors.FillColors { until = 0.5f, color = new Color(0, 1, 0) });
        filler.colorList.Add(new BarFillerColors.FillColors { until = 0.8f, color = new Color(1, 1, 0) });
        filler.colorList.Add(new BarFillerColors.FillColors { until = 1.1f, color = new Color(1, 0, 0) });
        return filler;
    }

    static GameObject Screen(string name)
    {
        GameObject screen = new GameObject(name);
        screen.AddComponent<SpaceToRestart>();
        // The screens start hidden until the manager shows one of them.
        screen.SetActive(false);
        return screen;
    }
}
