/*
 * Every test starts from a cleared "Room" scene and builds what it needs, usually a whole Room. It
 * drives time through Run, which calls Engine.Frame in 0.02-second steps. Input is pressed or
 * clicked before the frame that should see it. Some tests skip the physics and the animator by
 * sending OnTriggerEnter or animation events, or by calling reactions, directly. They then assert
 * on the fields of the game's scripts.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

// The engine's state is static: the tests run one at a time, each from an empty "Room" scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    public GameTests()
    {
        // This clears the objects, the pending Invokes and the level clock. Input is emptied by
        // every frame, but Application.hasQuit is not reset.
        SceneManager.LoadScene("Room");
    }

    static void Run(float seconds)
    {
        // Run(4.9f) runs 245 frames, and Run(0.2f) runs 10.
        for (int frame = 0; frame < System.Math.Round(seconds / 0.02f); frame++)
            Engine.Frame(0.02f);
    }

    [Fact]
    public void AlarmRingsAtItsTime()
    {
        Room room = new Room(false);
        PlaySoundAtTime clock = room.manager.alarmList[0];
        // After 245 frames the time is about 4.9 s, short of Clock1's 5 s. Ten more frames bring
        // it to about 5.1 s.
        Run(4.9f);
        Assert.False(clock.hasPlayed);
        Assert.Equal(0, room.manager.alarmsActive);
        Run(0.2f);
        Assert.True(clock.hasPlayed);
        Assert.True(clock.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(1, room.manager.alarmsActive);
    }

    [Fact]
    public void RandomModeReordersTheAlarmsAndSpacesThemByInterval()
    {
        Room room = new Room(true);
        List<PlaySoundAtTime> before = room.manager.alarmList.ToList();
        Run(0.02f);
        Assert.NotEqual(before, room.manager.alarmList);
        Assert.Equal(new[] { 5f, 10f, 15f }, room.manager.alarmList.Select(alarm => alarm.time));
    }

    [Fact]
    public void WakefulnessClimbsPerRingingAlarmUpToTheCapDrivesTheViewAndFallsBack()
    {
        Room room = new Room(false);
        AwakenessManager manager = room.manager;
        // Two alarms ring from the first frame, with the increment capped at 1.
        manager.alarmList[0].time = manager.alarmList[1].time = 0;
        manager.maxAlarmsActiveIncrement = 1;
        Run(1);
        float awake = manager.awakeness;
        Assert.InRange(awake, 0.09f, 0.1f);
        Assert.Equal(awake, manager.eyes.GetFloat("Awakeness"));
        Assert.Equal(awake, manager.fillerBar.value);
        Assert.Equal(awake, manager.hudEye.value);
        // At awake = 0.1, blur is 10 - 2 = 8, ambient is 0.1 / 0.6 * 0.1 ≈ 0.0167 and fisheye
        // strength is 1.5 - 0.25 = 1.25.
        Assert.Equal(10 - awake * 20, manager.cameraBlur.blurSize, 3);
        Assert.Equal(awake / 0.6f * 0.1f, RenderSettings.ambientIntensity, 3);
        Assert.Equal(1.5f - awake / 0.6f * 1.5f, manager.cameraPerturbator.strength, 3);
        Run(5);
        // The blind test shows pieces resting at 90, so an angle below 90 means the blind has
        // started to open.
        Assert.True(room.blindPiece.eulerAngles.z < 90);
        awake = manager.awakeness;
        manager.alarmList[0].GetComponent<CommonReactions>().StopEmittingAlarmSound();
        manager.alarmList[1].GetComponent<CommonReactions>().StopEmittingAlarmSound();
        Run(1);
        // With no alarm ringing, wakefulness falls by 0.1 over the next second.
        Assert.Equal(awake - 0.1f, manager.awakeness, 3);
        Assert.True(manager.GetComponent<AudioSource>().isPlaying);
        // Frame advances sounds before Update. A sound started in the first of the 50 frames is
        // therefore advanced 49 times: 49 * 0.02 = 0.98 s.
        Assert.Equal(0.98f, manager.GetComponent<AudioSource>().time, 3);
    }

    [Fact]
    public void LoseAtFullWakefulnessButWinOnceEveryAlarmIsStopped()
    {
        AwakenessManager manager = new Room(false).manager;
        manager.alarmList.ForEach(alarm => alarm.time = 0);
        // Every alarm rings and wakefulness is full, so one frame is enough for the lose screen.
        manager.awakeness = 1;
        Run(0.02f);
        Assert.True(manager.loseScreen.activeSelf);
        Assert.False(manager.winScreen.activeSelf);
        // The lose screen is hidden by hand, so the second check sees only what the next frame
        // shows.
        manager.loseScreen.SetActive(false);
        manager.alarmList.ForEach(alarm => alarm.GetComponent<CommonReactions>().StopEmittingAlarmSound());
        Run(0.02f);
        Assert.True(manager.winScreen.activeSelf);
        Assert.False(manager.loseScreen.activeSelf);
    }

    [Fact]
    public void EscapeQuits()
    {
        new Room(false);
        Run(0.02f);
        Assert.False(Application.hasQuit);
        Input.Press(KeyCode.Escape);
        Run(0.02f);
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void LeftClickPunchesRightClickSmashesAndTheEventClearsPunch()
    {
        Animator arm = new Room(false).arm;
        Input.Click(0);
        Run(0.02f);
        Assert.True(arm.GetBool("Punch"));
        Assert.False(arm.GetBool("Smash"));
        // This is the event that the punch animation would send at its end.
        arm.gameObject.SendMessage("SetPunchFinished");
        Assert.False(arm.GetBool("Punch"));
        Input.Click(1);
        Run(0.02f);
        Assert.True(arm.GetBool("Smash"));
    }

    [Fact]
    public void SwingingHandStopsARingingClockOnceAndARestingHandDoesNothing()
    {
        Room room = new Room(false);
        PlaySoundAtTime ringing = room.manager.alarmList[0];
        ringing.time = 0;
        Run(0.02f);
        AudioSource hitSound = room.arm.GetComponent<AudioSource>();
        // The first hit comes while the arm is still "Idle", so it must change nothing.
        ringing.gameObject.SendMessage("OnTriggerEnter", room.hand);
        Assert.False(ringing.stopped);
        Assert.False(hitSound.isPlaying);
        room.arm.Play("Punch");
        ringing.gameObject.SendMessage("OnTriggerEnter", room.hand);
        // The repeated hit shows that a stopped clock is not counted twice: alarmsActive goes from
        // 1 to 0, not to -1.
        ringing.gameObject.SendMessage("OnTriggerEnter", room.hand);
        Assert.True(ringing.stopped);
        Assert.False(ringing.GetComponent<AudioSource>().isPlaying);
        Assert.True(hitSound.isPlaying);
        Assert.Equal(0, room.manager.alarmsActive);
    }

    [Fact]
    public void StoppingAClockWithNoAudioSourceLogsAnErrorAndChangesNothing()
    {
        Room room = new Room(false);
        GameObject silent = new GameObject("Silent");
        PlaySoundAtTime alarm = silent.AddComponent<PlaySoundAtTime>();
        alarm.hasPlayed = true;
        room.manager.alarmsActive = 1;
        System.IO.StringWriter log = new System.IO.StringWriter();
        // The stub's Debug.LogError writes to standard error, so the redirected writer captures
        // the message. The writer is not restored afterwards.
        System.Console.SetError(log);
        silent.AddComponent<CommonReactions>().StopEmittingAlarmSound();
        Assert.Contains("no AudioSource", log.ToString());
        Assert.True(alarm.hasPlayed);
        Assert.Equal(1, room.manager.alarmsActive);
    }

    [Fact]
    public void BarFillsAndTakesTheColourOfItsBandKeepingTheLastSprite()
    {
        GameObject bar = new GameObject("Bar");
        Image image = bar.AddComponent<Image>();
        BarFillerColors filler = bar.AddComponent<BarFillerColors>();
        Sprite low = new Sprite();
        Color red = new Color(1, 0, 0);
        filler.colorList.Add(new BarFillerColors.FillColors { until = 1.1f, color = red });
        // The entries are added out of limit order. At 0.3 the colour stays the Image's default
        // white and the sprite becomes low. At 0.8 red applies and the sprite stays low.
        filler.colorList.Add(new BarFillerColors.FillColors { until = 0.5f, sprite = low });
        filler.value = 0.3f;
        Run(0.02f);
        Assert.Equal(0.3f, image.fillAmount);
        Assert.Equal(Color.white, image.color);
        Assert.Same(low, image.sprite);
        filler.value = 0.8f;
        Run(0.02f);
        Assert.Equal(red, image.color);
        Assert.Same(low, image.sprite);
    }

    [Fact]
    public void BlindPiecesTurnTowardOpenOrClosedAtTheirSpeed()
    {
        GameObject blindObject = new GameObject("Blind");
        BlindController blind = blindObject.AddComponent<BlindController>();
        Transform piece = new GameObject("BlindPiece").transform;
        Transform cord = new GameObject("Cord").transform;
        piece.parent = cord.parent = blindObject.transform;
        Run(1);
        // Before any call, pieces turn to 90 degrees, and the cord child never turns.
        Assert.Equal(90, piece.eulerAngles.z);
        blind.OpenBlind();
        Run(1);
        // Pieces turn at 1 degree a second: opening for 1 s gives 90 to 89, and closing for 0.5 s
        // gives 89 to 89.5.
        Assert.Equal(89, piece.eulerAngles.z, 1);
        blind.CloseBlind();
        Run(0.5f);
        Assert.Equal(89.5f, piece.eulerAngles.z, 1);
        Assert.Equal(0, cord.eulerAngles.z);
    }

    [Fact]
    public void TitleLoadsTheRoomAfterItsDelay()
    {
        SceneManager.LoadScene("Title");
        new GameObject("Title").AddComponent<ChangeSceneAfterTime>();
        // The scene is still "Title" after 145 frames (2.9 s) and is "Room" after 155 (3.1 s).
        Run(2.9f);
        Assert.Equal("Title", SceneManager.loadedScene);
        Run(0.2f);
        Assert.Equal("Room", SceneManager.loadedScene);
    }

    [Fact]
    public void EyeEventsNameThePhaseAndLeavingClosedEyesTurnsBlurOffOnlyWhenMostlyAwake()
    {
        Room room = new Room(false);
        Animator eyes = room.manager.eyes;
        eyes.gameObject.SendMessage("Close");
        Assert.Equal(EyeController.EyeState.ES_CLOSED, eyes.GetComponent<EyeController>().eyeState);
        eyes.SetFloat("Awakeness", 0.8f);
        // OnStateExit is called directly with a default state info. Blur goes off at 0.8
        // wakefulness but stays on at 0.5.
        new ClosedEyesBehavior().OnStateExit(eyes, default, 0);
        Assert.False(room.manager.cameraBlur.enabled);
        eyes.SetFloat("Awakeness", 0.5f);
        new ClosedEyesBehavior().OnStateExit(eyes, default, 0);
        Assert.True(room.manager.cameraBlur.enabled);
    }

    [Fact]
    public void FishEyeWobblesAroundItsStrength()
    {
        GameObject mainCamera = new GameObject("Main Camera");
        Fisheye fishEye = mainCamera.AddComponent<Fisheye>();
        mainCamera.AddComponent<FishEyePerturbator>().strength = 2;
        Run(1);
        // Both axes move away from the strength of 2 by different amounts after 1 s.
        Assert.Equal(2.079f, fishEye.strengthX, 3);
        Assert.Equal(2.040f, fishEye.strengthY, 3);
    }

    [Fact]
    public void ClockAnimatorsFollowHowManyAlarmsRing()
    {
        Room room = new Room(false);
        // At 5.1 s only Clock1 rings, yet all three clock animators read 1.
        Run(5.1f);
        Assert.All(room.manager.alarmList, alarm => Assert.Equal(1, alarm.GetComponent<Animator>().GetInteger("AlarmsClock")));
    }

    [Fact]
    public void SpaceOnTheWinScreenLoadsTheCredits()
    {
        // Space is read from an active win screen and loads "Credits".
        new Room(false).manager.winScreen.SetActive(true);
        Input.Press(KeyCode.Space);
        Run(0.02f);
        Assert.Equal("Credits", SceneManager.loadedScene);
    }
}
