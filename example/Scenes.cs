// Builds each scene as its scene file would hold it: Unity's part, for the stand-in in stubs/.
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Animations;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

/// <summary>
/// Each builder runs inside Engine.LoadScene after the old scene's objects are destroyed. Objects
/// join Engine.all as they are made, and Awake reaches them only after the builder returns, so
/// every field can be wired first. Printing is off while a builder runs, so SetActive and text
/// changes made here write no lines.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Must run before the first SceneManager.LoadScene takes effect, because the engine looks the
    /// builder up by name at the next Step, and a name never added throws there.
    /// </summary>
    public static void Register()
    {
        Engine.AddScene("TransitionScene", TransitionScene);
        Engine.AddScene("FootstepMinigame", FootstepMinigame);
        Engine.AddScene("LightMinigame", LightMinigame);
        // Both policeman scenes share one builder and differ only in the policeman's starting
        // state.
        Engine.AddScene("PolicemanWin", () => PolicemanScene(PolicemanState.Idle));
        Engine.AddScene("PolicemanLose", () => PolicemanScene(PolicemanState.Angry));
    }

    private static void TransitionScene()
    {
        // ScoreKeepers is the root of the objects meant to outlive a load. The loader keeps a
        // transform only when its root GameObject is marked persistent, so the screens, meter,
        // texts and volume are made as its children. The tests count this tag to check that only
        // one copy survives a reload.
        var keepers = Make("ScoreKeepers");
        keepers.tag = "ScoreKeepers";
        var blackScreen = Make("BlackScreen", keepers).AddComponent<Animator>();
        var drunkBlackScreen = Make("DrunkBlackScreen", keepers).AddComponent<Animator>();
        var pressSpace = Make("PressSpace", keepers).AddComponent<Animator>();
        var meter = Make("SuspiciousMeter", keepers);
        // Hidden from the start without a hide line, since printing is off during the build; the
        // first show of the meter is therefore printed when a batch starts.
        meter.SetActive(false);
        var meterText = Make("SuspiciousText", meter, ui: true).AddComponent<TMP_Text>();
        // The starting value the tests read back as 20/100.
        meterText.text = "20/100";
        var minigamesText = Make("MinigamesText", keepers, ui: true).AddComponent<TMP_Text>();
        var distanceText = Make("DistanceText", keepers, ui: true).AddComponent<TMP_Text>();
        var globalVolume = Make("GlobalVolume", keepers).AddComponent<Volume>();

        var policeman = Make("Policeman");
        policeman.SetActive(false);
        // Set returns the component, so private fields can be set in one chain.
        var sequence = Make("Sequence").AddComponent<TransitionSceneSequence>().Set("policeMan", policeman).Set("timeForPolice", 3f);
        // Euler(-10, -20, 0) is stored as given; localEulerAngles wraps it to (350, 340, 0), the
        // rotation the camera test starts from.
        Make("Camera").AddComponent<CameraLookAround>().transform.localRotation = Quaternion.Euler(-10, -20, 0);
        var radio = Make("Radio");
        // The RandomSound and its AudioSource sit on one object, and GetComponent on the next line
        // finds that same RandomSound.
        radio.AddComponent<RandomSound>().AS = radio.AddComponent<AudioSource>();
        radio.GetComponent<RandomSound>().clips = new[] { Clip("radio1"), Clip("radio2") };
        var driver = Make("Driver").AddComponent<DriverSoundManager>();
        (driver.driver_drinks, driver.driver_filler, driver.driverVolume) = (Clip("drink"), new[] { Clip("mlask1"), Clip("mlask2") }, 1);
        Make("Referencer").AddComponent<MinigameManagerReferencer>();

        // Made with new GameObject, so it has no parent. Its components enter Engine.all at once,
        // and Prefab in the SoundObjSpawner line takes them out again. Both components must
        // therefore be added before that call, or the later ones would stay in the scene as live
        // objects.
        var soundObj = new GameObject("SoundObj");
        soundObj.AddComponent<SoundObj>().AS = soundObj.AddComponent<AudioSource>();
        // The engine calls Awake, Start and Update in the order components entered Engine.all, so
        // reordering these AddComponent lines reorders those calls.
        keepers.AddComponent<ScoreKeepers>();
        keepers.AddComponent<SceneChanger>().Set("blackScreenAnimator", blackScreen);
        keepers.AddComponent<SoundObjSpawner>().obj = Engine.Prefab(soundObj);
        // The three stage objects are children of the meter, so while the meter is inactive they
        // are inactive in the hierarchy too.
        var meterManager = keepers.AddComponent<SuspiciousMeterManager>().Set("suspiciousMeterParent", meter).Set("suspiciousTMP", meterText)
            .Set("stage0", Make("Stage0", meter)).Set("stage1", Make("Stage1", meter)).Set("stage2", Make("Stage2", meter));
        (meterManager.nene, meterManager.volume) = (Clip("nene"), 1);
        // transitionSceneName and minigameScenes must name builders added in Register. Two
        // minigames make a batch, which the tests read as 0/2.
        keepers.AddComponent<MinigameManager>().Set("transitionSceneName", "TransitionScene").Set("minigamesCompletedText", minigamesText)
            .Set("minigamesToCompleteEachInstance", 2).Set("minigameScenes", new[] { "FootstepMinigame", "LightMinigame" }).Set("volume", 1f)
            .Set("carDoor", Clip("carDoor")).Set("finishedBatchSound", Clip("batchDone")).Set("finishedMinigameSounds", new[] { Clip("ding1"), Clip("ding2") });
        // Three kilometres to win; the tests expect 3/3km before PolicemanWin.
        keepers.AddComponent<DistanceManager>().Set("distanceToWin", 3).Set("distanceTraveledText", distanceText);
        // One profile per drunkness level, each with a LensDistortion from Profile. targetX and
        // targetY set just below give (0.6, 0.4), the lens centre the tests expect it to ease
        // toward.
        var drunkness = keepers.AddComponent<DrunknessManager>().Set("globalVolumeReference", globalVolume)
            .Set("volumeProfiles", new[] { Profile("Drunk0"), Profile("Drunk1"), Profile("Drunk2") })
            .Set("drunkBlackScreenAnimator", drunkBlackScreen).Set("smoothness", 1f);
        (drunkness.targetX, drunkness.targetY) = (0.6f, 0.4f);
        // Holds the PressSpace animator, which the tests expect to get HideSpace on the first
        // space press, and the sequence that shows the policeman.
        var starter = keepers.AddComponent<GameStarter>();
        (starter.spaceAnimator, starter.sequence) = (pressSpace, sequence);
    }

    /// <summary>
    /// Both feet follow SidewaysPoint through a ParentConstraint. constraintActive starts false,
    /// and the engine snaps an active constraint's object to its source only at the end of a frame,
    /// after every Update.
    /// </summary>
    private static void FootstepMinigame()
    {
        var footL = Make("FootL").AddComponent<ParentConstraint>();
        var footR = Make("FootR").AddComponent<ParentConstraint>();
        var forwardPoint = Make("ForwardPoint");
        forwardPoint.AddComponent<Animator>();
        var sidewaysPoint = Make("SidewaysPoint", forwardPoint).transform;
        var cameraPoint = Make("CameraPoint", forwardPoint).transform;
        // Parents neither rotate nor scale, so the point stays 1.5 up and 2 behind ForwardPoint
        // wherever it moves; for example, ForwardPoint at z 3 puts it at z 1.
        cameraPoint.localPosition = new Vector3(0, 1.5f, -2);
        footL.source = footR.source = sidewaysPoint;
        Make("Camera").AddComponent<FootstepMinigameCameraManager>().Set("cameraPoint", cameraPoint);
        var scoreText = Make("ScoreText", ui: true).AddComponent<TMP_Text>();
        // scoreCurve is linear between its keys: 15 at -1 and at 1, and 1 at 0. For example, 0.5
        // gives 1 + (15 - 1) * 0.5 = 8. Past either end it holds 15.
        Make("FootstepMinigame").AddComponent<FootstepMinigameManager>().Set("footL", footL).Set("footR", footR)
            .Set("sidewaysMovingPoint", sidewaysPoint).Set("forwardMovingPoint", forwardPoint.transform).Set("scoreText", scoreText)
            .Set("speedMultiplier", new Vector2(0.8f, 1.2f)).Set("movingPointZIncrement", 0.5f)
            .Set("scoreCurve", new AnimationCurve(new Keyframe(-1, 15), new Keyframe(0, 1), new Keyframe(1, 15)))
            .Set("volume", 1f).Set("stepClips", new[] { Clip("step1"), Clip("step2") });
    }

    /// <summary>
    /// susCurve rises slowly, then steeply: 2.5 gives 4, and 5 gives 4 + 56 * 2.5 / 4.5, about
    /// 35.1. Beyond 7 it holds 60.
    /// </summary>
    private static void LightMinigame()
    {
        var timer = Make("Timer");
        var timerText = Make("TimerText", timer, ui: true).AddComponent<TMP_Text>();
        var countdown = timer.AddComponent<CountdownTimer>().Set("timerText", timerText);
        // Only this object gets a RectTransform, through Make's ui flag; Light, LightTarget and
        // Hand under it get plain transforms.
        var lightCanvas = Make("LightCanvas", ui: true);
        var light = Make("Light", lightCanvas).transform;
        var lightTarget = Make("LightTarget", lightCanvas).transform;
        var hand = Make("Hand", lightCanvas).transform;
        // MovingHand sits on its own object and holds the hand only as its target.
        Make("HandControl").AddComponent<MovingHand>().Set("target", hand);
        Make("LightMinigame").AddComponent<LightMinigameManager>().Set("timer", countdown).Set("lightCanvas", lightCanvas.transform)
            .Set("lightMovingParent", light).Set("lightMovingTargetPoint", lightTarget).Set("movingHand", hand)
            .Set("timerSettings", new Vector2(1, 2)).Set("movingSpeed", 2f).Set("smoothing", 5f)
            .Set("xBounds", new Vector2(-4, 4)).Set("yBounds", new Vector2(-3, 3)).Set("suspiciousMultipllier", 1f)
            .Set("susCurve", new AnimationCurve(new Keyframe(0, 0), new Keyframe(2.5f, 4), new Keyframe(7, 60)));
    }

    private static void PolicemanScene(PolicemanState state)
    {
        Make("End").AddComponent<EndSequence>();
        var policeman = Make("Policeman");
        // The four children start inactive without hide lines, since printing is off during the
        // build; the show Angry line in the tests comes from activating one of them later.
        var background = Make("Background", policeman, active: false);
        background.AddComponent<SpriteRenderer>();
        policeman.AddComponent<PolicemanManager>().Set("currentPolicemanState", state)
            .Set("policemanToggler", Make("Toggler", policeman, active: false)).Set("policemanBG", background)
            .Set("policemanIdle", Make("Idle", policeman, active: false)).Set("policemanAngry", Make("Angry", policeman, active: false))
            .Set("backgrounds", new[] { new Sprite { name = "street" }, new Sprite { name = "forest" } });
    }

    /// <summary>
    /// Makes a named object, a UI one with a RectTransform when asked, under parent when one is
    /// given. SetActive writes nothing when the value already matches, and nothing at all while a
    /// scene is being built.
    /// </summary>
    private static GameObject Make(string name, GameObject parent = null, bool ui = false, bool active = true)
    {
        var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        go.transform.parent = parent?.transform;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Only the name is set, which is all AudioSource.Play prints.
    /// </summary>
    private static AudioClip Clip(string name) => new() { name = name };

    /// <summary>
    /// Each profile gets one LensDistortion, centred at (0.5, 0.5), so TryGet&lt;LensDistortion&gt;
    /// finds it.
    /// </summary>
    private static VolumeProfile Profile(string name)
    {
        var profile = new VolumeProfile { name = name };
        profile.components.Add(new LensDistortion());
        return profile;
    }

    /// <summary>Sets a serialized field by name, as loading a scene does.</summary>
    private static T Set<T>(this T component, string field, object value)
    {
        // GetField searches the runtime type, which finds that class's own private fields but not
        // private ones declared in a base class. A name that is not found gives null, and SetValue
        // then throws NullReferenceException; a value that does not fit the field's type throws as
        // well.
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
        return component;
    }
}
