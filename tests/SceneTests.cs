/*
 * Tests scene scripts that need no Level: a delayed event, a car that stops for pedestrians,
 * cutscene animator handover, a crate zone, a typed story panel, a detach-and-drop piece, a door
 * lock trigger and a HUD toggle. The constructor calls Host.NewScene, so each Fact starts from an
 * empty scene. The assembly attribute stops tests running in parallel over that one static scene.
 * Tests advance time with Host.Frame, given a frame length and optionally a key for that frame,
 * and deliver triggers with SendMessage.
 */
using System.Collections.Generic;
using LHToolkit;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in's scene is static: one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>The scripts that need no player: timers, triggers, cutscenes, the story panel and the HUD.</summary>
public class SceneTests
{
    /// <summary>
    /// Runs before each Fact, since xUnit builds a new instance per test.
    /// </summary>
    public SceneTests ()
    {
        Host.NewScene ();
    }

    /// <summary>
    /// A named box collider for trigger messages; Untagged is Unity's built-in default tag.
    /// </summary>
    static Collider Thing (string _Name, string _Tag = "Untagged") =>
        new GameObject (_Name) { tag = _Tag }.AddComponent<BoxCollider> ();

    [Fact]
    public void DelayedEventsFireOnceDelaySecondsAfterStart ()
    {
        // With a 1.5 s delay, 1.4 s of frames fire nothing. Another 0.2 s (1.6 s in all) fires
        // once, and 5 more seconds do not fire it again.
        AfterTimeFunctions timer = new GameObject ("Timer").AddComponent<AfterTimeFunctions> ();
        timer.Delay = 1.5f;
        timer.ActicateThese = new AfterTimeFunctions.MyTriggerEvents ();
        int fired = 0;
        timer.ActicateThese.AddListener (() => fired++);
        // The zero-length frame lets the script start before any time counts toward the delay.
        Host.Frame (0);
        Host.Frame (1.4f);
        Assert.Equal (0, fired);
        Host.Frame (0.2f);
        Host.Frame (5);
        Assert.Equal (1, fired);
    }

    [Fact]
    public void CarStopsForTrafficAndGoesOnWhenItLeaves ()
    {
        // hoMove's default speed of 5 moves the car speed × deltaTime toward its single waypoint
        // at z = 100. Each one-second frame is therefore one 5-unit step along z, and the waypoint
        // is never reached here.
        hoMove car = new GameObject ("Car").AddComponent<hoMove> ();
        car.waypoints = new[] { new Vector3 (0, 0, 100) };
        // The sensor is a child of the car. Its horn starts disabled, so the horn being enabled
        // shows the sensor reacted.
        GameObject sensor = new GameObject ("Sensor", typeof (AudioSource), typeof (CarAIBehaviour));
        sensor.transform.parent = car.transform;
        AudioSource horn = sensor.GetComponent<AudioSource> ();
        horn.enabled = false;
        Collider walker = Thing ("Walker", "Pedestrian");
        Host.Frame (1);
        // The untagged tree does not stop the car: two frames take it to z = 10.
        sensor.SendMessage ("OnTriggerEnter", Thing ("Tree"));
        Host.Frame (1);
        Assert.Equal (10, car.transform.position.z);

        // A Pedestrian-tagged collider pauses the car at 10 for the next frame and enables the
        // horn.
        sensor.SendMessage ("OnTriggerEnter", walker);
        Host.Frame (1);
        Assert.Equal (10, car.transform.position.z);
        Assert.True (horn.enabled);

        // When the walker leaves, the car resumes for one more 5-unit step to 15, and the horn is
        // disabled again.
        sensor.SendMessage ("OnTriggerExit", walker);
        Host.Frame (1);
        Assert.Equal (15, car.transform.position.z);
        Assert.False (horn.enabled);
    }

    [Fact]
    public void CutSceneAnimatorsHandOverPlayback ()
    {
        // The cutscene's own Animator hands playback to next, which starts disabled.
        CutSceneAnimator cut = new GameObject ("Cut", typeof (Animator)).AddComponent<CutSceneAnimator> ();
        Animator own = cut.GetComponent<Animator> ();
        Animator next = new GameObject ("Next").AddComponent<Animator> ();
        next.enabled = false;
        cut.AnimToPlay = new[] { next };
        cut.AnimSpeed = 0.5f;
        // The first frame applies AnimSpeed, 0.5, to the cutscene's own animator.
        Host.Frame (0);
        Assert.Equal (0.5f, own.speed);

        // AnimStop disables the own animator and enables the one in AnimToPlay. EndFrameWorking
        // re-enables the own animator, and Initial disables it again and applies the new speed of
        // 2.
        cut.AnimStop ();
        Assert.False (own.enabled);
        Assert.True (next.enabled);
        cut.EndFrameWorking ();
        Assert.True (own.enabled && next.enabled);
        cut.AnimSpeed = 2;
        cut.Initial ();
        Assert.False (own.enabled);
        Assert.Equal (2, own.speed);
    }

    [Fact]
    public void CrateZoneFiresWhenItHoldsTheRequiredCrates ()
    {
        GameObject zone = new GameObject ("Zone");
        DynamicObjectsZone dynamicZone = zone.AddComponent<DynamicObjectsZone> ();
        dynamicZone.crates = new List<GameObject> ();
        dynamicZone.cars = new List<GameObject> ();
        // The enter events should fire only when the zone holds two crates.
        dynamicZone.Requiredcrates = 2;
        dynamicZone.TriggerEnterEvents = new DynamicObjectsZone.TriggerEvents ();
        int fired = 0;
        dynamicZone.TriggerEnterEvents.AddListener (() => fired++);
        Collider crate = Thing ("D_Crate");

        // D_Crate counts as a crate but Barrel does not. The exit takes the crate off the list, so
        // it is empty again.
        zone.SendMessage ("OnTriggerEnter", crate);
        zone.SendMessage ("OnTriggerEnter", Thing ("Barrel"));
        zone.SendMessage ("OnTriggerExit", crate);
        Assert.Empty (dynamicZone.crates);

        // One crate back in the zone is still below Requiredcrates; D_Crate2 brings the count to 2
        // and fires the events once.
        zone.SendMessage ("OnTriggerEnter", crate);
        Assert.Equal (0, fired);
        zone.SendMessage ("OnTriggerEnter", Thing ("D_Crate2"));
        Assert.Equal (1, fired);
    }

    [Fact]
    public void StoryPanelTypesEachMessageThenShowsTheObjective ()
    {
        // The panel sits two levels under Canvas and starts inactive, so activating it later runs
        // the panel's setup.
        GameObject canvas = new GameObject ("Canvas");
        GameObject holder = new GameObject ("Holder");
        holder.transform.parent = canvas.transform;
        GameObject panel = new GameObject ("Panel");
        panel.SetActive (false);
        panel.transform.parent = holder.transform;
        In_Game_Instructions story = panel.AddComponent<In_Game_Instructions> ();
        story.Story = new[] { "Hi", "Go" };
        story.txt = new GameObject ("Text").AddComponent<Text> ();
        story.NextBtn = new GameObject ("Next");
        story.NextBtn.SetActive (false);
        story.Current_Text = new GameObject ("Objective").AddComponent<Text> ();
        story.Current_Text.text = "Old objective";
        story.Objective = "Find the cash";
        GameObject reward = new GameObject ("Reward");
        GameObject hint = new GameObject ("Hint");
        story.ObjectToActivate = new[] { reward };
        story.ObjectToDeActivate = new[] { hint };

        // Activation clears the objective text and leaves the reward inactive before any message
        // is typed.
        panel.SetActive (true);
        Assert.Equal ("", story.Current_Text.text);
        Assert.False (reward.activeSelf);
        // After 0.06 s the first message, Hi, is shown but Next is still hidden. After another
        // 0.06 s Next appears.
        Host.Frame (0.06f);
        Assert.Equal ("Hi", story.txt.text);
        Assert.False (story.NextBtn.activeSelf);
        Host.Frame (0.06f);
        Assert.True (story.NextBtn.activeSelf);

        // Btn_Next, then a Return press during a frame, end the story: the reward turns on, the
        // hint off, the objective text is set and the panel hides.
        story.Btn_Next ();
        Host.Frame (0.06f, KeyCode.Return);
        Assert.True (reward.activeSelf);
        Assert.False (hint.activeSelf);
        Assert.Equal ("Find the cash", story.Current_Text.text);
        Assert.False (panel.activeSelf);
    }

    [Fact]
    public void DetachAndDropDoesWhatItsFlagsSay ()
    {
        GameObject parent = new GameObject ("Parent");
        GameObject piece = new GameObject ("Piece");
        piece.SetActive (false);
        piece.transform.parent = parent.transform;
        piece.transform.position = new Vector3 (4, 5, 6);
        // The four flags are set while the piece is inactive, so the work happens when it becomes
        // active. It leaves its parent while keeping its world position (4, 5, 6), gains a
        // Rigidbody and a BoxCollider, and the script then disables itself.
        MeBaghiHu drop = piece.AddComponent<MeBaghiHu> ();
        drop._b_MakeMeFather = drop._b_AddRb = drop._b_EnableCollider = drop._b_MakeMeActiveTrue = true;
        piece.SetActive (true);

        Assert.Null (piece.transform.parent);
        Assert.Equal (new Vector3 (4, 5, 6), piece.transform.position);
        Assert.NotNull (piece.GetComponent<Rigidbody> ());
        Assert.NotNull (piece.GetComponent<BoxCollider> ());
        Assert.False (drop.enabled);
    }

    [Fact]
    public void DoorUnlocksForThePlayerOnly ()
    {
        GameObject trigger = new GameObject ("Lock");
        Open_Lock_Trigger lockTrigger = trigger.AddComponent<Open_Lock_Trigger> ();
        lockTrigger.OnEnterEvenst = new Open_Lock_Trigger.LPTriggers ();
        int fired = 0;
        lockTrigger.OnEnterEvenst.AddListener (() => fired++);
        lockTrigger.DoorObj = new GameObject ("Door").AddComponent<LHContainer> ();

        // An Enemy-tagged collider leaves the trigger active. The Player tag fires the events
        // once, opens the LHContainer door and deactivates the trigger object.
        trigger.SendMessage ("OnTriggerEnter", Thing ("Guard", "Enemy"));
        Assert.True (trigger.activeSelf);
        trigger.SendMessage ("OnTriggerEnter", Thing ("Player", "Player"));
        Assert.Equal (1, fired);
        Assert.True (lockTrigger.DoorObj.isOpen);
        Assert.False (trigger.activeSelf);
    }

    [Fact]
    public void HoldingVOrCShowsOrHidesTheHud ()
    {
        Canvas canvas = new GameObject ("Canvas").AddComponent<Canvas> ();
        TouchController controls = new GameObject ("Controls").AddComponent<TouchController> ();
        controls.sticks = new[] { new TouchStick { disableGui = true } };
        ShowHideMouse hud = new GameObject ("Hud").AddComponent<ShowHideMouse> ();
        hud._Canvas = canvas;
        hud.ControlFreak = controls;
        // After the first frame the canvas carries a CanvasGroup and the stick's disableGui has
        // been cleared.
        Host.Frame (0.1f);
        CanvasGroup group = canvas.GetComponent<CanvasGroup> ();
        Assert.False (controls.sticks [0].disableGui);

        // C hides the HUD: group alpha becomes 0.001, the cursor is hidden and the stick GUI is
        // disabled. V restores alpha to 1, shows the cursor and re-enables the stick GUI.
        Host.Frame (0.1f, KeyCode.C);
        Assert.Equal (0.001f, group.alpha);
        Assert.False (Cursor.visible);
        Assert.True (controls.sticks [0].disableGui);

        Host.Frame (0.1f, KeyCode.V);
        Assert.Equal (1, group.alpha);
        Assert.True (Cursor.visible);
        Assert.False (controls.sticks [0].disableGui);
    }
}
