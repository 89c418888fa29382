using UnityEngine;
using UnityEngine.Animations;
using Xunit;

public class JobTests : Play
{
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
        Assert.Equal(new[] { "show SuspiciousMeter", "sound nene 1", "hide Stage1", "hide Stage2", "sound ding1 2", "animator BlackScreen State=True" }, Lines());
        Assert.Equal("20/100", GameObject.Find("SuspiciousText").GetComponent<TMPro.TMP_Text>().text);
        Assert.Equal("Minigames Completed: 0/2", GameObject.Find("MinigamesText").GetComponent<TMPro.TMP_Text>().text);
        Wait(2.05f);
        Assert.Contains("scene FootstepMinigame", Lines());
    }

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

        GameObject.Find("SidewaysPoint").transform.localPosition = new Vector3(0.5f, 0, 0);
        Engine.Step();
        Engine.Step(space: true);
        Assert.Contains("text SuspiciousText: 29/100", Lines());
        GameObject.Find("SidewaysPoint").transform.localPosition = new Vector3(0, 0, 0);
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
        Assert.Equal(new Vector3(350, 340, 0), camera.localEulerAngles);
        Engine.Step(mouseX: 1, mouseY: 1);
        Assert.Equal(new Vector3(340, 350, 0), camera.localEulerAngles);
        Engine.Step(mouseX: -100, mouseY: -100);
        Assert.Equal(new Vector3(60, 300, 0), camera.localEulerAngles);
    }
}
