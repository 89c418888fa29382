/*
 * Drives the game frame by frame through Engine.Step, which sets Input from its arguments and adds
 * 0.05 seconds of game time per call. The tests check the show, hide, sound, text, animator, scene
 * and profile lines the stub engine writes, or the state of objects found by name, tag or type.
 * They expect to begin at the TransitionScene prompt. From there they follow the space presses,
 * the two minigames of a batch, the distance count, the drunk fades between profiles, and both
 * policeman endings.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Animations;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;
using Xunit;

public class JobTests : Play
{
    /// <summary>
    /// Waiting 2.95 seconds and then pressing space in one more 0.05 second step comes to the 3
    /// seconds set as timeForPolice, which is when the policeman is expected to show.
    /// </summary>
    [Fact]
    public void SpaceStartsTheSequenceAndTheFirstBatchLoadsAMinigame()
    {
        Lines();
        Engine.Step(space: true);
        Assert.Equal(new[] { "animator PressSpace HideSpace" }, Lines());
        Wait(2.95f);
        Assert.Empty(Lines());
        Engine.Step(space: true);
        Assert.Equal(new[] { "show Policeman" }, Lines());
        Wait(5);
        // The meter's show line appears here rather than at the build, because the builder hid it
        // silently.
        Assert.Equal(new[] { "show SuspiciousMeter", "sound nene 1", "hide Stage1", "hide Stage2", "sound ding1 2", "animator BlackScreen State=True" }, Lines());
        Assert.Equal("20/100", Text("SuspiciousText"));
        Assert.Equal("Minigames Completed: 0/2", Text("MinigamesText"));
        // SceneManager.LoadScene takes effect only at the start of the next frame, so the scene
        // line is looked for some frames after the BlackScreen fade begins.
        Wait(2.05f);
        Assert.Contains("scene FootstepMinigame", Lines());
    }

    /// <summary>
    /// Each press is expected to move ForwardPoint on by the movingPointZIncrement of 0.5 and to
    /// swap which foot's constraint is active.
    /// </summary>
    [Fact]
    public void EachSpacePlacesAFootAndTheTenthStepCompletesTheWalkOnce()
    {
        Engine.Step(space: true);
        Until("scene FootstepMinigame");
        Transform forwardPoint = GameObject.Find("ForwardPoint").transform, scoreText = GameObject.Find("ScoreText").transform;
        float z = forwardPoint.position.z;
        Engine.Step(space: true);
        Assert.Contains("text ScoreText: 0/10", Lines());
        Assert.True(scoreText.localScale.x > 1.4f);
        Assert.Equal(z + 0.5f, forwardPoint.position.z);
        Assert.False(GameObject.Find("FootL").GetComponent<ParentConstraint>().constraintActive);
        Assert.True(GameObject.Find("FootR").GetComponent<ParentConstraint>().constraintActive);

        // The empty step lets the change settle: the active foot moves to its source only at the
        // end of a frame, so the press in the next frame sees it 0.5 off centre.
        GameObject.Find("SidewaysPoint").transform.localPosition = new Vector3(0.5f, 0, 0);
        Engine.Step();
        Engine.Step(space: true);
        Assert.Contains("text SuspiciousText: 29/100", Lines());
        GameObject.Find("SidewaysPoint").transform.localPosition = new Vector3(0, 0, 0);
        // Eleven more presses go past ten steps, so the test can check that the score stops at
        // 10/10 and that the minigame count changes only once.
        for (int step = 2; step <= 12; step++)
            Engine.Step(space: true);
        Wait(2.05f);
        string[] lines = Lines();
        Assert.Contains("text ScoreText: 10/10", lines);
        Assert.DoesNotContain("text ScoreText: 11/10", lines);
        Assert.Single(lines, l => l.StartsWith("text MinigamesText"));
        Assert.Contains("scene LightMinigame", lines);
    }

    [Fact]
    public void TheMouseTurnsTheCameraFromItsOwnRotationWithinItsLimits()
    {
        Transform camera = GameObject.Find("Camera").transform;
        // One unit of mouse turns the camera 10 degrees, and a push of 100 stops at 60 and 300,
        // which is 60 degrees either way of zero.
        Assert.Equal(new Vector3(350, 340, 0), camera.localEulerAngles);
        Engine.Step(mouseX: 1, mouseY: 1);
        Assert.Equal(new Vector3(340, 350, 0), camera.localEulerAngles);
        Engine.Step(mouseX: -100, mouseY: -100);
        Assert.Equal(new Vector3(60, 300, 0), camera.localEulerAngles);
    }

    [Fact]
    public void TheCountdownRunsTheLightWandersAndTheMeterRisesWithTheHandsDistance()
    {
        Until("scene LightMinigame", space: true);
        float start = Time.time;
        Wait(2.9f);
        string[] lines = Lines().SkipWhile(l => l != "scene LightMinigame").ToArray();
        // l[16..] cuts the 16-character prefix made of text, TimerText and a colon with spaces,
        // leaving only the seconds.
        Assert.Equal(new[] { "10", "9", "8" }, lines.Where(l => l.StartsWith("text TimerText")).Select(l => l[16..]));
        Assert.DoesNotContain(lines, l => l.StartsWith("text SuspiciousText"));
        Transform hand = GameObject.Find("Hand").transform, target = GameObject.Find("LightTarget").transform;
        Engine.Step(mouseX: 1000, mouseY: -100);
        Assert.Equal(new Vector3(5, -1, 0), hand.localPosition);
        Engine.Step(mouseX: -500, mouseY: 100);
        int meter = int.Parse(Text("SuspiciousText").Split('/')[0]);
        Wait(2);
        // Within 2.5 of the light the curve gives at most 4 a second.
        Assert.InRange(int.Parse(Text("SuspiciousText").Split('/')[0]) - meter, 1, 9);
        // The light's target is expected within 2 and 1.5 of centre, well inside the xBounds of ±4
        // and yBounds of ±3 set in Scenes.
        Assert.NotEqual(0, target.localPosition.x);
        Assert.InRange(target.localPosition.x, -2, 2);
        Assert.InRange(target.localPosition.y, -1.5f, 1.5f);
        Until("text MinigamesText: Minigames Completed: 2/2");
        // The minigame is expected to end 10 seconds after it began, to within a little more than
        // one 0.05 second frame.
        Assert.Equal(start + 10, Time.time, 0.06f);
    }

    [Fact]
    public void ABatchPlaysTwoMinigamesThenAddsAKilometreAndTheSequenceReplaysWithoutSpace()
    {
        Lines();
        Until("scene TransitionScene", space: true);
        string[] lines = Lines();
        // l[^3..] keeps the last three characters, such as 1/2; later, l[^5..] keeps five, such as
        // 3/3km.
        Assert.Equal(new[] { "scene FootstepMinigame", "scene LightMinigame", "scene TransitionScene" }, lines.Where(l => l.StartsWith("scene")));
        Assert.Equal(new[] { "1/2", "2/2" }, lines.Where(l => l.StartsWith("text MinigamesText")).Select(l => l[^3..]));
        Assert.Contains("sound batchDone 2", lines);
        Assert.Contains("text DistanceText: Distance traveled: 1/3km", lines);
        Assert.Contains("hide SuspiciousMeter", lines);
        // With no space pressed, the sequence must show the policeman again and start the next
        // batch within 8 seconds.
        Wait(8);
        lines = Lines();
        Assert.Contains("show Policeman", lines);
        Assert.Contains("show SuspiciousMeter", lines);
        Assert.Contains("text MinigamesText: Minigames Completed: 0/2", lines);
    }

    /// <summary>
    /// A hand pushed 500 units each way fills the meter. The lose scene must then load without the
    /// BlackScreen fade seen before the other scene changes.
    /// </summary>
    [Fact]
    public void AHandInTheCornerFillsTheMeterAndLosesAtOnce()
    {
        Until("scene LightMinigame", space: true);
        Wait(3);
        Engine.Step(mouseX: 500, mouseY: 500);
        Until("text SuspiciousText: 100/100");
        Engine.Step();
        string[] lines = Lines();
        Assert.Contains("scene PolicemanLose", lines);
        Assert.DoesNotContain("animator BlackScreen State=True", lines.SkipWhile(l => l != "scene LightMinigame"));
    }

    [Fact]
    public void TheThirdKilometreLoadsPolicemanWinThroughTheFade()
    {
        Until("scene PolicemanWin", space: true);
        string[] lines = Lines();
        // The distance text is expected to pass through each value from 0 to 3 once. After 3/3km
        // the game fades to black and loads PolicemanWin instead of TransitionScene, and no drunk
        // fade follows within 9 seconds.
        Assert.Equal(new[] { "0/3km", "1/3km", "2/3km", "3/3km" }, lines.Where(l => l.StartsWith("text DistanceText")).Select(l => l[^5..]));
        string[] end = lines.SkipWhile(l => !l.EndsWith("3/3km")).ToArray();
        Assert.Contains("animator BlackScreen State=True", end);
        Assert.DoesNotContain("scene TransitionScene", end);
        Wait(9);
        Assert.DoesNotContain("animator DrunkBlackScreen State=True", Lines());
    }

    [Fact]
    public void EightSecondsAfterABatchTheScreenFadesToTheNextProfileAndTheLensEases()
    {
        Until("text DistanceText: Distance traveled: 1/3km", space: true);
        // 7.95 seconds stays quiet, and the next 0.05 second step, reaching 8 seconds after the
        // batch, is expected to start the drunk fade. The profile then switches to Drunk1 1.5
        // seconds in, and the fade ends at 2 seconds.
        Wait(7.95f);
        Assert.DoesNotContain("animator DrunkBlackScreen State=True", Lines());
        Engine.Step();
        Assert.Equal(new[] { "animator DrunkBlackScreen State=True" }, Lines());
        Wait(1.5f);
        Assert.Contains("profile Drunk1", Lines());
        Wait(0.5f);
        Assert.Contains("animator DrunkBlackScreen State=False", Lines());
        // TryGet reads the LensDistortion of the profile now in place. With smoothness 1, its
        // centre should close between 10% and 90% of its gap to (0.6, 0.4) in one second.
        Object.FindFirstObjectByType<Volume>().profile.TryGet(out LensDistortion lens);
        float gap = Vector2.Distance(lens.center.value, new Vector2(0.6f, 0.4f));
        Wait(1);
        Assert.InRange(Vector2.Distance(lens.center.value, new Vector2(0.6f, 0.4f)), 0.1f * gap, 0.9f * gap);
    }

    [Fact]
    public void TwentySecondsAfterTheEndANewGameStartsFromThePrompt()
    {
        Engine.Step(space: true);
        Until("scene FootstepMinigame");
        // Adding 100 to the starting 20 goes past the maximum, and the angry policeman shows one
        // step later. Then 19.95 seconds plus one step makes 20: in that frame the ScoreKeepers
        // are destroyed, and in the next a fresh TransitionScene is built at 0/3km.
        SuspiciousMeterManager.Instance.AddMeterValue(100);
        Engine.Step();
        Assert.Contains("show Angry", Lines());
        Assert.Contains(Object.FindFirstObjectByType<SpriteRenderer>().sprite.name, new[] { "street", "forest" });
        Wait(19.95f);
        Assert.Single(GameObject.FindGameObjectsWithTag("ScoreKeepers"));
        Engine.Step();
        Assert.Empty(GameObject.FindGameObjectsWithTag("ScoreKeepers"));
        Engine.Step();
        Assert.Contains("text DistanceText: Distance traveled: 0/3km", Lines());
        Assert.Single(GameObject.FindGameObjectsWithTag("ScoreKeepers"));
        Engine.Step(space: true);
        Assert.Equal(new[] { "animator PressSpace HideSpace" }, Lines());
    }

    [Fact]
    public void TheFootstepCameraEasesTowardItsPointAsTheWalkMovesOn()
    {
        Engine.Step(space: true);
        Until("scene FootstepMinigame");
        Transform camera = GameObject.Find("Camera").transform, point = GameObject.Find("CameraPoint").transform;
        Wait(3);
        Assert.Equal(point.position.y, camera.position.y, 0.01f);
        Assert.Equal(point.position.z, camera.position.z, 0.01f);
        for (int step = 0; step < 4; step++)
            Engine.Step(space: true);
        Assert.InRange(point.position.z - camera.position.z, 0.1f, 1.9f);
        Wait(3);
        Assert.Equal(point.position.z, camera.position.z, 0.01f);
    }

    [Fact]
    public void EachSoundPlaysOnItsOwnObjectForEightSeconds()
    {
        // Each driver sound is expected on a new child of the spawner that is removed after 8
        // seconds: still there at 7.9, gone by 8.05.
        Assert.Contains(Lines(), l => l is "sound radio1 1" or "sound radio2 1");
        Transform spawner = SoundObjSpawner.Instance.transform;
        int children = spawner.childCount;
        var driver = Object.FindFirstObjectByType<DriverSoundManager>();
        driver.PlayDriverDrink();
        driver.PlayDriverMlask();
        Assert.Equal("sound drink 1", Lines()[0]);
        Assert.Equal(children + 2, spawner.childCount);
        Wait(7.9f);
        Assert.Equal(children + 2, spawner.childCount);
        Wait(0.15f);
        Assert.Equal(children, spawner.childCount);
    }

    [Fact]
    public void OneScoreKeepersLivesAcrossLoadsAndTheReloadedCopyIsRemoved()
    {
        GameObject keepers = GameObject.FindWithTag("ScoreKeepers");
        Engine.Step(space: true);
        // Reloading TransitionScene runs its builder again, which makes a second tagged
        // ScoreKeepers. One step later only the original may remain, and DistanceManager.Instance
        // must still be on it.
        SceneManager.LoadScene("TransitionScene");
        Engine.Step();
        Assert.Same(keepers, Assert.Single(GameObject.FindGameObjectsWithTag("ScoreKeepers")));
        Assert.Same(keepers, DistanceManager.Instance.gameObject);
        Until("scene FootstepMinigame");
    }

    [Fact]
    public void TheReferencerReachesThePersistentMinigameManager()
    {
        // The referencer built by this reload must pass its calls on to the MinigameManager on the
        // ScoreKeepers that survived.
        SceneManager.LoadScene("TransitionScene");
        Engine.Step();
        var referencer = Object.FindFirstObjectByType<MinigameManagerReferencer>();
        Lines();
        referencer.StartNewMinigameBatch();
        Assert.Contains("show SuspiciousMeter", Lines());
        referencer.OnMinigameCompleted();
        Assert.Contains("text MinigamesText: Minigames Completed: 1/2", Lines());
    }
}
