using UnityEngine;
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
}
