/*
 * Checks game rules by stepping the engine frame by frame from the TransitionScene the base class
 * loads, and comparing the exact printed lines with expected sequences. Each test first calls
 * Lines() to drop earlier output, so later assertions see only what its own calls printed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class RuleTests : Play
{
    [Fact]
    public void TheMeterIsClampedRoundedUpAndShowsOneStageWithOneWarningPerBandAndBatch()
    {
        // One Space press leaves the title; Until then steps until the minigame scene load is
        // printed, failing after 3000 frames.
        Engine.Step(space: true);
        Until("scene FootstepMinigame");
        Lines();
        SuspiciousMeterManager meter = SuspiciousMeterManager.Instance;
        meter.AddMeterValue(12.5f);
        Assert.Equal(new[] { "text SuspiciousText: 33/100" }, Lines());
        // Reaching 34 crosses into the next band: one warning sound plays and Stage1 replaces
        // Stage0.
        meter.AddMeterValue(1);
        Assert.Equal(new[] { "text SuspiciousText: 34/100", "sound nene 1", "hide Stage0", "show Stage1" }, Lines());
        // The drop is clamped at 0 rather than going negative, and the band returns to Stage0.
        meter.AddMeterValue(-100);
        Assert.Equal(new[] { "text SuspiciousText: 0/100", "show Stage0", "hide Stage1" }, Lines());
        meter.AddMeterValue(50);
        Assert.Equal(new[] { "text SuspiciousText: 50/100", "hide Stage0", "show Stage1" }, Lines());
        meter.AddMeterValue(30);
        Assert.Equal(new[] { "text SuspiciousText: 80/100", "hide Stage1", "show Stage2" }, Lines());
        meter.ChangeMeterState(true);
        Assert.Equal(new[] { "text SuspiciousText: 20/100", "sound nene 1", "show Stage0", "hide Stage2" }, Lines());
        // Adding 500 is clamped at 100.
        meter.AddMeterValue(500);
        Assert.Equal(new[] { "text SuspiciousText: 100/100", "hide Stage0", "show Stage2" }, Lines());
    }

    [Fact]
    public void ABatchNeverDrawsTheSameMinigameTwiceInARow()
    {
        var manager = Object.FindFirstObjectByType<MinigameManager>();
        for (int seed = 1; seed <= 6; seed++)
        {
            UnityEngine.Random.InitState(seed);
            Lines();
            manager.StartNewMinigameBatch();
            // Wait turns 2.1 seconds into a frame count via Time.deltaTime, giving the transition
            // time to load the drawn scene.
            Wait(2.1f);
            manager.OnMinigameCompleted();
            Wait(2.1f);
            string[] scenes = Lines().Where(l => l.StartsWith("scene")).ToArray();
            // The two scene lines of one batch must differ, for each of six seeds.
            Assert.Equal(2, scenes.Distinct().Count());
        }
    }

    [Fact]
    public void NoSceneChangeIsTakenWhileAFadeRuns()
    {
        Lines();
        SceneChanger.Instance.ChangeSceneWithTransition("LightMinigame");
        // Both later requests arrive while the first fade runs, so only LightMinigame is expected.
        SceneChanger.Instance.ChangeSceneWithTransition("FootstepMinigame");
        SceneChanger.Instance.ChangeSceneWithoutTransition("PolicemanLose");
        Wait(2.1f);
        Assert.Equal(new[] { "scene LightMinigame" }, Lines().Where(l => l.StartsWith("scene")));
        SceneChanger.Instance.ChangeSceneWithoutTransition("PolicemanLose");
        Engine.Step();
        Assert.Contains("scene PolicemanLose", Lines());
    }

    [Fact]
    public void ThePolicemanShowsOnlyTheObjectsOfItsState()
    {
        SceneManager.LoadScene("PolicemanWin");
        Engine.Step();
        // Skips everything up to and including the scene load line.
        Assert.Equal(new[] { "show Toggler", "show Background", "show Idle" }, Lines().SkipWhile(l => l != "scene PolicemanWin").Skip(1));
        var policeman = Object.FindFirstObjectByType<PolicemanManager>();
        policeman.ChangePolicemanState(PolicemanState.Angry, false);
        Assert.Equal(new[] { "hide Idle", "show Angry" }, Lines());
        policeman.ChangePolicemanState(PolicemanState.Hidden, false);
        Assert.Equal(new[] { "hide Toggler", "hide Background", "hide Angry" }, Lines());
    }
}
